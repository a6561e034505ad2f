/*
 * Two-option decision window. On each show it fetches option keys from DecisionSystem. Every frame
 * it displays their localized texts from the Decisions table, and on QTELeft or QTERight it
 * reports the chosen key and returns to gameplay.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIWindowDecision : GUIWindow {
    public Text leftOption;
    public Text rightOption;

    private string[] options = new string[] { "Left", "Right" };

    public override void Hide() {
        
    }
    public override void Show() {
        
    }

    public override void ShowImmediate() {
        base.ShowImmediate();
        // Options are fetched only here, so they stay fixed while the window is open; ShowWindow
        // skips this when the window is already current.
        Reset();
    }

    public override void HideImmediate() {
        base.HideImmediate();
    }

    private void Reset() {

        options = DecisionSystem.Instance.GetOptions();
        // With no options the left label shows an error text and the right label stays empty.
        leftOption.text = options.Length >= 1 ? Language.Get(options[0], "Decisions") : "!!! NO DECISIONS ERROR !!!";
        rightOption.text = options.Length >= 2 ? Language.Get(options[1], "Decisions") : string.Empty;
    }

    public void Update() {
        leftOption.text = options.Length >= 1 ? Language.Get(options[0], "Decisions") : "!!! NO DECISIONS ERROR !!!";
        rightOption.text = options.Length >= 2 ? Language.Get(options[1], "Decisions") : string.Empty;

        if (input.QTELeft.WasPressed) {
            DecisionSystem.Instance.ChooseOption(options.Length >= 1 ? options[0] : string.Empty);
            manager.BackToGameplay();
        }
        else if (input.QTERight.WasPressed && rightOption.text != string.Empty) {
            DecisionSystem.Instance.ChooseOption(options[1]);
            manager.BackToGameplay();
        }
    }
}
