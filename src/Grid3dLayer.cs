/*
 * Serializable state of one grid layer. It keeps separate integer min/max X and Y bounds for
 * floor, wall and ceiling cells, a transform that parents generated colliders, and dictionaries
 * keyed by Index2D. These dictionaries map each cell to the objects generated there for floors,
 * walls, ceilings, specials, floor decorations and wall decorations.
 */
using System;
using UnityEngine;
using SimpleJSON;


[Serializable]
public class Grid3dLayer
{
    [SerializeField]
    public int minFloorX;
    [SerializeField]
    public int maxFloorX;
    [SerializeField]
    public int minFloorY;
    [SerializeField]
    public int maxFloorY;
    [SerializeField]
    public int minWallX;
    [SerializeField]
    public int maxWallX;
    [SerializeField]
    public int minWallY;
    [SerializeField]
    public int maxWallY;

    [SerializeField]
    public int minCeilingX;
    [SerializeField]
    public int maxCeilingX;
    [SerializeField]
    public int minCeilingY;
    [SerializeField]
    public int maxCeilingY;



    [SerializeField]
    public Transform generatedColliders;

    [SerializeField]
    public Grid3dFloorEntryDictionary generatedFloors = new Grid3dFloorEntryDictionary();
    [SerializeField]
    public Grid3dWallEntryDictionary generatedWalls = new Grid3dWallEntryDictionary ();

    [SerializeField]
    public Grid3dCeilingEntryDictionary generatedCeilings = new Grid3dCeilingEntryDictionary ();

    [SerializeField]
    public Grid3dSpecialEntryDictionary generatedSpecials= new Grid3dSpecialEntryDictionary();
    /// <summary>
    /// Floor and wall decorations share one entry type but are stored in separate dictionaries, so
    /// the same Index2D can hold both kinds.
    /// </summary>
    [SerializeField]
    public Grid3dDecorationEntryDictionary generatedFloorDecorations = new Grid3dDecorationEntryDictionary();
    [SerializeField]
    public Grid3dDecorationEntryDictionary generatedWallDecorations= new Grid3dDecorationEntryDictionary();


}
