/*
 * Shows a fate change of the set size on the first GUIPanelFate found in the scene, then ends at
 * once, even when no panel exists.
 */
using System;
using UnityEngine;
using SelveFen;

[Serializable]
[SubActionGroup(SubActionGroup.Effects)]
public class SubActionShowDecisionEffect : SubAction
{
    public GUIPanelFate.ChangeSize fateChangeSize;

    public override string GetName()
    {
        return "Fate change: " + fateChangeSize.ToString();
    }

    protected override void OnStart()
    {
        var panel = GameObject.FindObjectOfType<GUIPanelFate>();
        if (panel != null)
        {
            panel.ShowFate(fateChangeSize);
        }
        isEnded = true;
    }

    protected override void OnUpdate()
    {

    }
}
