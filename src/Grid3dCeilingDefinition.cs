/*
 * Serializable ceiling type holding a display name, a unique id and a prefab; hashing uses the id,
 * while sorting compares names.
 */
using System;
using UnityEngine;

[Serializable]
public class Grid3dCeilingDefinition : IComparable<Grid3dCeilingDefinition>
{
    public string name;
    [UniqueIdentifier]
    [HideInInspector]
    public string uniqueId;


    public GameObject ceilingPrefab;

    public override int GetHashCode()
    {
        return uniqueId.GetHashCode();
    }
    public int CompareTo(Grid3dCeilingDefinition other)
    {
        return name.CompareTo(other.name);
    }
}
