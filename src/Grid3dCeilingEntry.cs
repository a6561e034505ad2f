/*
 * Records one generated ceiling transform and the index of its definition, which starts at -1.
 */
using System;
using UnityEngine;

[Serializable]
public class Grid3dCeilingEntry
{
    [SerializeField]
    public Transform generatedObject;




    [SerializeField]
    public  int definitionIndex=-1;
}
