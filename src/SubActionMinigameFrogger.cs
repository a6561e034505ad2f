/*
 * Runs the frogger minigame as a conditional: OnStart shows and restarts the game and listens for
 * its end, and the success flag it reports becomes the result GetResult returns.
 */
using UnityEngine;
using SelveFen;

/// <summary>
/// If the conditional is true, then subactions inside it are being executed.
/// </summary>
[System.Serializable]
[SubActionGroup(SubActionGroup.Conditionals)]
public class SubActionMinigameFrogger : SubActionIf
{
    private bool result;
    public GUIManager GM;
    public GUI_Window_Minigame_Frogger frog;
    public override string GetName()
    {
        return "If minigame " + (frog != null ? "FROG" : "NULL") + " ...";
    }

    public override bool GetResult()
    {
        return result;
    }

    protected override void OnStart()
    {

        GM.ShowMinigameFrogger();
        frog.Restart();
        frog.OnEnd += OnFrogEnd;

    }

    /// <summary>
    /// Unsubscribes first so a later round cannot end this sub-action again, then stores the
    /// outcome.
    /// </summary>
    public void OnFrogEnd(bool success)
    {
        frog.OnEnd -= OnFrogEnd;
        isEnded = true;
        result = success;
    }

    protected override void OnUpdate() { }
}
