/*
 * A prefab option with a name and a chance, limited to 0..1 in the Inspector; the constructor
 * resets these to an empty name and a chance of 1.
 */
using System;
using UnityEngine;

[Serializable]
public class Grid3dVariation
{
    public GameObject variationPrefab;
    public string name = string.Empty;
    [Range(0, 1f)]
    public float chance = 1f;


    public Grid3dVariation()
    {
        name = string.Empty;
        chance = 1;
    }

}
