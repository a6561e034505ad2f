using UnityEngine;

//a reference to a specific cutscene
[System.Serializable]
public class CutsceneReference
{
    /// <summary>
    /// The group ID and animation ID together pick one cutscene. Overlay is on by default.
    /// </summary>
    public int cutsceneGroupID;
    public int cutsceneAnimationID;

    public bool overrideCutscenes;

    public bool isOverlay = true;
}
