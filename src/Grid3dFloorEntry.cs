/*
 * Records a generated floor transform, the variation it used and its definition index, which
 * starts at -1.
 */
using System;
using UnityEngine;

[Serializable]
public class Grid3dFloorEntry
{
    [SerializeField]
    public Transform generatedObject;


    [SerializeField]
    public  int variation;

    [SerializeField]
    public  int definitionIndex=-1;
}
