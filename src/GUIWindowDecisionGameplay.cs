/*
 * Three-option version of the decision window that adds a down choice on QTEDown. Options are
 * fetched from DecisionSystem on each show and their localized texts refreshed each frame. The
 * first pressed direction among left, right and down is then reported before returning to
 * gameplay.
 */
using UnityEngine;
using UnityEngine.UI;

// Copy of GUIWindowDecision to fool around and test things.
public class GUIWindowDecisionGameplay : GUIWindow {
    public Text leftOption;
    public Text rightOption;
    public Text downOption;

    private string[] options = new string[] { "Left", "Right", "Down" };

    public override void Hide() {
        
    }
    public override void Show() {
        
    }

    public override void ShowImmediate() {
        base.ShowImmediate();
        Reset();
    }

    public override void HideImmediate() {
        base.HideImmediate();
    }

    private void Reset() {

        options = DecisionSystem.Instance.GetOptions();
        leftOption.text = options.Length >= 1 ? Language.Get(options[0], "Decisions") : "!!! NO DECISIONS ERROR !!!";
        rightOption.text = options.Length >= 2 ? Language.Get(options[1], "Decisions") : string.Empty;
        downOption.text = options.Length >= 3 ? Language.Get(options[2], "Decisions") : string.Empty;
    }

    public void Update() {
        // Update writes an empty left label when there are no options, so the error text set in
        // Reset is replaced on the first frame.
        leftOption.text = options.Length >= 1 ? Language.Get(options[0], "Decisions") : string.Empty;
        rightOption.text = options.Length >= 2 ? Language.Get(options[1], "Decisions") : string.Empty;
        downOption.text = options.Length >= 3 ? Language.Get(options[2], "Decisions") : string.Empty;

        if (input.QTELeft.WasPressed) {
            DecisionSystem.Instance.ChooseOption(options[0]);
            manager.BackToGameplay();
        }
        else if (input.QTERight.WasPressed&& rightOption.text != string.Empty)
        {
            DecisionSystem.Instance.ChooseOption(options[1]);
            manager.BackToGameplay();
        } else if (input.QTEDown.WasPressed && downOption.text != string.Empty) {
            DecisionSystem.Instance.ChooseOption(options[2]);
            manager.BackToGameplay();
        }
    }
}
