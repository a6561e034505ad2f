/*
 * Records a generated wall object and its shape, plus four parallel slots, each holding a
 * sub-object, its chosen variation and the definition applied to it.
 */
using System;
using UnityEngine;

[Serializable]
public class Grid3dWallEntry
{
    [SerializeField]
    public Transform generatedObject;

    [SerializeField]
    public Grid3dWallShape shape;

    [SerializeField]
    public Transform[] generatedSubObjects=new Transform[4];

    [SerializeField]
    public int[] variations= new int[4];

    [SerializeField]
    public int[] appliedDefinitions= new int[4];
}
