/*
 * Asks DialogueSystem to resume the current dialogue and ends when OnDialogueEnd is raised,
 * unsubscribing its handler then.
 */
using UnityEngine;
using System;
using SelveFen;

[Serializable]
[SubActionGroup(SubActionGroup.Dialogue)]
public class SubActionSpeakEasyResumeDialogue : SubAction
{
    public override string GetName()
    {
        return "Resume dialogue";
    }

    protected override void OnStart()
    {
        Debug.Log("resume dialogue");
        // Subscribed before resuming, so the handler is in place for an end raised during the
        // resume.
        MonoBehaviourSingleton<DialogueSystem>.Instance.OnDialogueEnd += OnDialogueEndActionResume;
        MonoBehaviourSingleton<DialogueSystem>.Instance.ResumeDialogue();
    }

    private void OnDialogueEndActionResume()
    {
        isEnded = true;
        MonoBehaviourSingleton<DialogueSystem>.Instance.OnDialogueEnd -= OnDialogueEndActionResume;
    }

    protected override void OnUpdate()
    {

    }
}
