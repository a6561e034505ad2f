/*
 * Runs the knobs minigame as a conditional whose result is the minigame's success flag. OnStart
 * copies this sub-action's three answers, three questions and four offsets into the shared window.
 * It then shows and restarts the window and waits for its OnEnd event.
 */
using UnityEngine;
using SelveFen;

/// <summary>
/// If the conditional is true, then subactions inside it are being executed.
/// </summary>
[System.Serializable]
[SubActionGroup(SubActionGroup.Conditionals)]
public class SubActionMinigameKnobs : SubActionIf
{
    private bool result;
    public GUIManager GM;
    public GUI_Window_Minigame_Knob Knob;
    public int Answer1;
    public int Answer2;
    public int Answer3;
    public int Question1;
    public int Question2;
    public int Question3;
    public int Offset1;
    public int Offset2;
    public int Offset3;
    public int Offset4;
    public override string GetName()
    {
        return "If minigame " + (Knob != null ? "KNOBS" : "NULL") + " ...";
    }

    public override bool GetResult()
    {
        return result;
    }

    protected override void OnStart()
    {
        // The window is shared, so every start overwrites whatever values an earlier knobs
        // sub-action left in it.
        Knob.Answer1 = Answer1;
        Knob.Answer2 = Answer2;
        Knob.Answer3 = Answer3;
        Knob.Question1 = Question1;
        Knob.Question2 = Question2;
        Knob.Question3 = Question3;
        Knob.Offset1 = Offset1;
        Knob.Offset2 = Offset2;
        Knob.Offset3 = Offset3;
        Knob.Offset4 = Offset4;

        GM.ShowMinigameKnob();
        Knob.Restart();
        Knob.OnEnd += OnKnobsEnd;

    }

    /// <summary>
    /// One-shot handler: it unsubscribes, ends the sub-action and records whether the puzzle was
    /// solved.
    /// </summary>
    public void OnKnobsEnd(bool success)
    {   
        Knob.OnEnd -= OnKnobsEnd;
        isEnded = true;
        result = success;
    }

    protected override void OnUpdate() { }
}
