using UnityEngine;

//A collection of cutsceneArrays used for the dialogue.
[CreateAssetMenu]
public class DialogueCutsceneSet : ScriptableObject
{
    /// <summary>
    /// Three pools of dialogue cutscenes, grouped as short, medium and long.
    /// </summary>
    public CutsceneArray shortCutscenes;
    public CutsceneArray mediumCutscenes;
    public CutsceneArray longCutscenes;
}
