/*
 * Runs the pipes minigame as a conditional: the game is restarted and shown, and its OnEnd event
 * decides the result GetResult returns.
 */
using UnityEngine;
using SelveFen;

/// <summary>
/// If the conditional is true, then subactions inside it are being executed.
/// </summary>
[System.Serializable]
[SubActionGroup(SubActionGroup.Conditionals)]
public class SubActionMinigamePipes : SubActionIf
{
    public GUI_Window_Minigame_Pipes minigame;
    private bool result;
    public GUIManager GM;

    public override string GetName()
    {
        return "If minigame " + (minigame != null ? "PIPES" : "NULL") + " ...";
    }

    protected override void OnStart()
    {
        minigame.Restart();
        GM.ShowMinigamePipes();
        minigame.OnEnd += OnEndPipes;
    }

    protected override void OnUpdate() { }

    /// <summary>
    /// Unsubscribes so only this round's outcome is kept, then marks the sub-action ended with that
    /// outcome.
    /// </summary>
    public void OnEndPipes(bool isSuccess)
    {
        minigame.OnEnd -= OnEndPipes;
        isEnded = true;
        result = isSuccess;
    }

    public override bool GetResult()
    {
        return result;
    }
}
