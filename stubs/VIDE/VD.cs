// Stand-in for VIDE Dialogues' runner (VD): walks one dialogue at a time, node by node.
// Dialogue file form (Resources/Dialogues/<name>.json):
//   { "name": "intro", "loadTag": "chapter1", "startNode": 0,
//     "nodes": [ { "id": 0, "tag": "Anna", "comments": ["KEY_1", "KEY_2"], "next": 1,
//                  "extraVars": { "emotion": "Happy" }, "pause": false },
//                { "id": 1, "isPlayer": true, "tag": "Player",
//                  "comments": [ { "text": "CHOICE_A", "next": 2 }, { "text": "CHOICE_B", "next": -1 } ] },
//                { "id": 2, "tag": "Anna", "comments": ["KEY_3"] } ] }
// A missing or negative "next" ends the dialogue.
using System.Collections.Generic;

public static class VD
{
    public class NodeData
    {
        public int nodeID;
        public bool isPlayer;
        public string tag;
        public string[] comments;
        // NPC node: the comment shown now. Player node: the choice Next() follows.
        public int commentIndex;
        public Dictionary<string, object> extraVars;
        public bool pausedAction;
    }

    public static bool isActive { get; private set; }
    public static NodeData nodeData { get; private set; }

    static VIDE_Dialogue dialogue;

    public static void LoadDialogues(string tag)
    {
        VIDE_Dialogue.LoadTagged(tag);
    }

    // startNode < 0: the assign's overrideStartNode when >= 0, else the dialogue's startNode.
    // Returns null (and starts nothing) when the dialogue file is missing.
    public static NodeData BeginDialogue(VIDE_Assign assign, int startNode)
    {
        if (assign == null)
            return null;
        var loaded = VIDE_Dialogue.Load(assign.assignedDialogue);
        if (loaded == null)
            return null;
        EndDialogue();
        dialogue = loaded;
        isActive = true;
        if (startNode < 0)
            startNode = assign.overrideStartNode;
        return SetNode(startNode >= 0 ? startNode : loaded.startNode);
    }

    // Jumps to a node; a missing node ends the dialogue and returns null.
    static NodeData SetNode(int id)
    {
        var node = dialogue.GetNode(id);
        if (node == null)
        {
            EndDialogue();
            return null;
        }
        var comments = new string[node.comments.Count];
        for (int i = 0; i < comments.Length; i++)
            comments[i] = node.comments[i].text;
        nodeData = new NodeData
        {
            nodeID = node.id,
            isPlayer = node.isPlayer,
            tag = node.tag,
            comments = comments,
            commentIndex = 0,
            extraVars = new Dictionary<string, object>(node.extraVars),
            pausedAction = node.pause,
        };
        return nodeData;
    }

    // Player node: follows the chosen comment (nodeData.commentIndex).
    // NPC node: shows its next comment, then goes to the node's next.
    // Returns the new node data, or null when the dialogue ended.
    public static NodeData Next()
    {
        if (!isActive || nodeData == null)
            return null;
        var node = dialogue.GetNode(nodeData.nodeID);
        int target;
        if (nodeData.isPlayer)
        {
            int i = nodeData.commentIndex;
            target = i >= 0 && i < node.comments.Count ? node.comments[i].next : -1;
        }
        else
        {
            if (nodeData.commentIndex < nodeData.comments.Length - 1)
            {
                nodeData.commentIndex++;
                return nodeData;
            }
            target = node.next;
        }
        if (target < 0)
        {
            EndDialogue();
            return null;
        }
        return SetNode(target);
    }

    public static NodeData Next(int choice)
    {
        if (!isActive || nodeData == null)
            return null;
        nodeData.commentIndex = choice;
        return Next();
    }

    public static void EndDialogue()
    {
        isActive = false;
        nodeData = null;
        dialogue = null;
    }
}
