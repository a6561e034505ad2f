/*
 * On Start, has the DialogueSystem singleton preload dialogues for tagToLoad.
 */
using UnityEngine;

public class DialoguePreloader : MonoBehaviour 
{
    public string tagToLoad;

	void Start () 
    {
        MonoBehaviourSingleton<DialogueSystem>.Instance.PreloadDialogues(tagToLoad);
	}
}
