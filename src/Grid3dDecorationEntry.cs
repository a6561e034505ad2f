/*
 * Holds the list of decoration transforms generated at one grid cell.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class Grid3dDecorationEntry
{
    [SerializeField]
    public List<Transform> generatedObjects = new  List<Transform>();
}
