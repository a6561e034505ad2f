/*
 * Serializable floor type with a name, a unique id and an array of prefab variations; hashing uses
 * the id, while sorting compares names.
 */
using System;
using UnityEngine;
using SimpleJSON;



[Serializable]
public class Grid3dFloorDefinition : IComparable<Grid3dFloorDefinition>
{
    public string name;
    [UniqueIdentifier]
    [HideInInspector]
    public  string uniqueId;
    public Grid3dVariation[] variations;

    public override int GetHashCode()
    {
        return uniqueId.GetHashCode();
    }
    public int CompareTo(Grid3dFloorDefinition other)
    {
        return name.CompareTo(other.name);
    }
}
