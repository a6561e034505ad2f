// Stand-in for VIDE Dialogues' VIDE_Assign: the component that names the dialogue a character
// starts. Written from its callers in src/ (SubActionSpeakEasyDialogue, DialogueSystem); the runner is VD.
using UnityEngine;

public class VIDE_Assign : MonoBehaviour
{
    // File name (without .json) under Resources/Dialogues/.
    public string assignedDialogue = "";
    // Negative: start at the dialogue's own startNode.
    public int overrideStartNode = -1;
}
