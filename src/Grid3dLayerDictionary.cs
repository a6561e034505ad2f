/*
 * Concrete, non-generic subclasses of SerializableDictionary marked Serializable: one maps an int
 * to a Grid3dLayer, and the others map an Index2D cell to each entry type.
 */
using System;
using UnityEngine;
[Serializable]
public class Grid3dLayerDictionary : SerializableDictionary<int, Grid3dLayer> { }
/// <summary>
/// Lookups go through List.IndexOf, which calls Index2D.Equals, so two different Index2D instances
/// with the same coordinates find the same entry.
/// </summary>
[Serializable]
public class Grid3dFloorEntryDictionary : SerializableDictionary<Index2D, Grid3dFloorEntry> { }
[Serializable]
public class Grid3dWallEntryDictionary : SerializableDictionary<Index2D, Grid3dWallEntry> { }
[Serializable]
public class Grid3dCeilingEntryDictionary : SerializableDictionary<Index2D, Grid3dCeilingEntry> { }
[Serializable]
public class Grid3dSpecialEntryDictionary : SerializableDictionary<Index2D, Grid3dSpecialEntry> { }
[Serializable]
public class Grid3dDecorationEntryDictionary : SerializableDictionary<Index2D, Grid3dDecorationEntry> { }
