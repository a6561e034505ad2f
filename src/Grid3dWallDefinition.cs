/*
 * Serializable wall type. It holds a name, a unique id, prefab variations, prefabs for capped,
 * column, outer-corner and inner-corner pieces, and arrays of special inner and outer corners. It
 * also sets wall thickness, column thickness and wall height. Hashing uses the id, while sorting
 * compares names.
 */
using System;
using UnityEngine;
using SimpleJSON;

[Serializable]
public class Grid3dWallDefinition: IComparable<Grid3dWallDefinition>
{
    public string name;
    [UniqueIdentifier]
    public string uniqueId;
    public Grid3dVariation[] variations;

    public GameObject capped;
    public GameObject column;
    public GameObject cornerOut;
    public GameObject cornerIn;
    public GameObject[] specialCornersIn;
    public GameObject[] specialCornersOut;
    public float wallThickness = 0.5f;
    public float columnThickness =1f;
    public float wallHeight = 4f;


    public override int GetHashCode()
    {
        return uniqueId.GetHashCode();
    }
    public int CompareTo(Grid3dWallDefinition other)
    {
        return name.CompareTo(other.name);
    }

}
