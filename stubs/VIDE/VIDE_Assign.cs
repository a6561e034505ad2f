// Stand-in for VIDE Dialogues' VIDE_Assign: the component that names the dialogue a character
// starts. Written from its callers in src/ (SubActionSpeakEasyDialogue); the runner is VD.
using UnityEngine;

public class VIDE_Assign : MonoBehaviour
{
    // File name (without .json) under Resources/Dialogues/.
    public string assignedDialogue = "";
    // Stored only; loading goes by assignedDialogue.
    public int assignedID = -1;
    // Display name of the character; may be empty.
    public string alias = "";
    // Negative: start at the dialogue's own startNode.
    public int overrideStartNode = -1;
    // Counted up by VD.BeginDialogue.
    public int interactionCount;

    public string GetAssigned()
    {
        return assignedDialogue;
    }
}
