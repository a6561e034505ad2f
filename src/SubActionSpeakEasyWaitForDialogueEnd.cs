/*
 * Waits until DialogueSystem raises OnDialogueEnd, or ends at once when no dialogue is running.
 */
using UnityEngine;
using System;
using SelveFen;

[Serializable]
[SubActionGroup(SubActionGroup.Dialogue)]
public class SubActionSpeakEasyWaitForDialogueEnd : SubAction
{
    public override string GetName()
    {
        return "Wait for dialogue end";
    }

    protected override void OnStart()
    {
        // Subscribes only while a dialogue runs; with none running, the step ends immediately.
        if (MonoBehaviourSingleton<DialogueSystem>.Instance.IsDialogue())
        {
            MonoBehaviourSingleton<DialogueSystem>.Instance.OnDialogueEnd += OnDialogueEndActionWait;
        }
        else
        {
            Debug.Log("Instant end!");
            isEnded = true;
        }
    }
    private void OnDialogueEndActionWait()
    {
        // Unsubscribes on the first end, so a later dialogue end no longer reaches this step.
        isEnded = true;
        Debug.Log("Dialogue end on wait");
        MonoBehaviourSingleton<DialogueSystem>.Instance.OnDialogueEnd -= OnDialogueEndActionWait;
    }

    protected override void OnUpdate()
    {

    }
}
