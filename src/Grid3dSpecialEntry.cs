/*
 * Records a generated special object, its definition index (which starts at -1) and its min/max X
 * and Y bounds.
 */
using System;
using UnityEngine;

[Serializable]
public class Grid3dSpecialEntry
{
    [SerializeField]
    public Transform generatedObject;

    [SerializeField]
    public int  definitionIndex=-1;
    public int minX;
    public int maxX;
    public int minY;
    public int maxY;
}
