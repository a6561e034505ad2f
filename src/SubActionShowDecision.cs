/*
 * Shows a choice between the given options through DecisionSystem and ends when any option is
 * chosen.
 */
using System;
using UnityEngine;
using SelveFen;

[Serializable]
[SubActionGroup(SubActionGroup.Conditionals)]
public class SubActionShowDecision : SubAction
{
    public string[] options;

    public override string GetName()
    {
        string optionsString = string.Empty;
        if (options == null || options.Length == 0)
        {
            optionsString = "NULL";
        }
        else
        {
            foreach (var option in options)
            {
                optionsString += option + " ";
            }
        }

        return "Show Decision ( " + optionsString + ")";
    }

    protected override void OnStart()
    {
        // Subscribes before showing the options, so the handler is in place for the choice.
        MonoBehaviourSingleton<DecisionSystem>.Instance.OnOptionChosen += OnChosen;
        MonoBehaviourSingleton<DecisionSystem>.Instance.SetOptions(options);
    }

    protected void OnChosen(string s)
    {
        // Unsubscribes on the first choice, so one choice ends only this step. The chosen text is
        // not used here.
        MonoBehaviourSingleton<DecisionSystem>.Instance.OnOptionChosen -= OnChosen;
        isEnded = true;
    }

    protected override void OnUpdate()
    {

    }
}
