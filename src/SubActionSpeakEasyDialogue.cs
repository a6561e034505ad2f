/*
 * Starts a VIDE dialogue through DialogueSystem and ends when DialogueSystem raises OnDialogueEnd;
 * the handler then unsubscribes.
 */
using UnityEngine;
using System;
using SelveFen;

[Serializable]
[SubActionGroup(SubActionGroup.Dialogue)]
public class SubActionSpeakEasyDialogue : SubAction
{
    public override string GetName()
    {
        return "Start dialogue: '" + ((dialogue != null) ? dialogue.name : "NULL") + "'";
    }

    public VIDE_Assign dialogue;

    public int overrideStartNode = -1;

    protected override void OnStart()
    {
        
        // Subscribed before the dialogue is set, so the handler is in place from the start.
        MonoBehaviourSingleton<DialogueSystem>.Instance.OnDialogueEnd += OnDialogueEndActionNew;
        // A non-negative overrideStartNode wins. The default -1 uses the dialogue asset's own
        // overrideStartNode, so dialogue must be set in that case.
        if (overrideStartNode >= 0)
        {
            MonoBehaviourSingleton<DialogueSystem>.Instance.SetDialogue(dialogue, overrideStartNode);
        }
        else
        {
            MonoBehaviourSingleton<DialogueSystem>.Instance.SetDialogue(dialogue, dialogue.overrideStartNode);
        }
        
    }
    private void OnDialogueEndActionNew()
    {
        isEnded = true;
        Debug.Log("Dialogue end on new");
        MonoBehaviourSingleton<DialogueSystem>.Instance.OnDialogueEnd -= OnDialogueEndActionNew;
    }

    protected override void OnUpdate()
    {

    }
}
