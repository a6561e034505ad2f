/*
 * Serializable grid dimensions: horizontal cell size and vertical layer height, both defaulting to
 * 2.
 */
using System;
using UnityEngine;

[Serializable]
public class Grid3dDefinition
{
	public float cellSize = 2;
	public float layerHeight = 2;

}
