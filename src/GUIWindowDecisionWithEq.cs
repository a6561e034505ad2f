/*
 * Shows a two-way decision prompt. When the window opens, it reads the current options from
 * DecisionSystem and writes their localized names into the left and right texts. Each frame, a
 * left or right quick-time press becomes a ChooseOption call, followed by a return to gameplay.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GUIWindowDecisionWithEq : GUIWindow
{
	public Text leftOption;
	public Text rightOption;

    /// <summary>
    /// Placeholder pair that Reset replaces with DecisionSystem's options each time the window is
    /// shown immediately.
    /// </summary>
    private string[] options = new []{ "Left", "Right" };

	public override void Hide()
	{

	}
	public override void Show()
	{

	}
	public override void ShowImmediate()
	{
		base.ShowImmediate();

        this.Reset();
	}
	public override void HideImmediate()
	{
		base.HideImmediate();
	}

    private void Reset()
    {
        this.options = MonoBehaviourSingleton<DecisionSystem>.Instance.GetOptions();

        this.leftOption.text = (this.options.Length >= 1) ? Language.Get(this.options[0], "Decisions") : "!!! NO DECISIONS ERROR !!!";
        this.rightOption.text = (this.options.Length >= 2) ? Language.Get(this.options[1], "Decisions") : string.Empty;
    }

	public void Update()
	{
        this.leftOption.text = (this.options.Length >= 1) ? Language.Get(this.options[0], "Decisions") : string.Empty;
        this.rightOption.text = (this.options.Length >= 2) ? Language.Get(this.options[1], "Decisions") : string.Empty;

        if (this.input.QTELeft.WasPressed)
		{
            MonoBehaviourSingleton<DecisionSystem>.Instance.ChooseOption(this.options[0]);

			manager.BackToGameplay();
		}
		else
        if (this.input.QTERight.WasPressed && rightOption.text != string.Empty)
		{
            MonoBehaviourSingleton<DecisionSystem>.Instance.ChooseOption(this.options[1]);

			manager.BackToGameplay();
		}
	}
}
