/*
 * Serializable special-object type with a name, a unique id, a prefab, and an integer width and
 * height that default to 1; hashing uses the id, while sorting compares names.
 */
using System;
using UnityEngine;

[Serializable]
public class Grid3dSpecialDefinition : IComparable<Grid3dSpecialDefinition>
{
    public string name;
    [UniqueIdentifier]
    [HideInInspector]
    public  string uniqueId;
    public GameObject specialPrefab;

    public int width=1;
    public int height=1;
    public override int GetHashCode()
    {
        return uniqueId.GetHashCode();
    }
    public int CompareTo(Grid3dSpecialDefinition other)
    {
        return name.CompareTo(other.name);
    }
}
