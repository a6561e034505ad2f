// Stand-in for VIDE Dialogues' runner (VD): walks one dialogue at a time, node by node.
// Dialogue file form (Resources/Dialogues/<name>.json):
//   { "name": "intro", "loadTag": "chapter1", "startNode": 0,
//     "nodes": [ { "id": 0, "tag": "Anna", "comments": ["KEY_1", "KEY_2"], "next": 1,
//                  "extraVars": { "emotion": "Happy" }, "pause": false, "action": "" },
//                { "id": 1, "isPlayer": true, "tag": "Player",
//                  "comments": [ { "text": "CHOICE_A", "next": 2 }, { "text": "CHOICE_B", "next": -1 } ] },
//                { "id": 2, "tag": "Anna", "comments": ["KEY_3"], "end": true } ] }
using System;
using System.Collections.Generic;

public static class VD
{
    public class NodeData
    {
        public string dialogueName;
        public int nodeID;
        public bool isPlayer;
        public string tag;
        public string[] comments;
        // NPC node: the comment shown now. Player node: the choice Next() follows.
        public int commentIndex;
        public Dictionary<string, object> extraVars;
        public bool pausedAction;
        public string action;
        public bool isEnd;
    }

    public static bool isActive { get; private set; }
    public static NodeData nodeData { get; private set; }
    public static VIDE_Assign assigned { get; private set; }
    public static VIDE_Dialogue dialogue { get; private set; }

    // Raised whenever nodeData changes (new node, or the next comment of an NPC node).
    public static event Action<NodeData> OnNodeChange;
    // Raised by EndDialogue while a dialogue was active.
    public static event Action<NodeData> OnEnd;

    public static List<VIDE_Dialogue> LoadDialogues(string tag)
    {
        return VIDE_Dialogue.LoadTagged(tag);
    }

    // startNode < 0: the assign's overrideStartNode when >= 0, else the dialogue's startNode.
    // Returns null (and starts nothing) when the dialogue file is missing.
    public static NodeData BeginDialogue(VIDE_Assign assign, int startNode = -1)
    {
        if (assign == null)
            return null;
        assign.interactionCount++;
        return Begin(assign.assignedDialogue, assign, startNode >= 0 ? startNode : assign.overrideStartNode);
    }

    public static NodeData BeginDialogue(string dialogueName, int startNode = -1)
    {
        return Begin(dialogueName, null, startNode);
    }

    static NodeData Begin(string dialogueName, VIDE_Assign assign, int startNode)
    {
        var loaded = VIDE_Dialogue.Load(dialogueName);
        if (loaded == null)
            return null;
        if (isActive)
            EndDialogue();
        dialogue = loaded;
        assigned = assign;
        isActive = true;
        return SetNode(startNode >= 0 ? startNode : loaded.startNode);
    }

    // Jumps to a node; a missing node ends the dialogue and returns null.
    public static NodeData SetNode(int id)
    {
        if (!isActive)
            return null;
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
            dialogueName = dialogue.name,
            nodeID = node.id,
            isPlayer = node.isPlayer,
            tag = node.tag,
            comments = comments,
            commentIndex = 0,
            extraVars = new Dictionary<string, object>(node.extraVars),
            pausedAction = node.pause,
            action = node.action,
            isEnd = node.isEnd,
        };
        if (OnNodeChange != null)
            OnNodeChange(nodeData);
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
                if (OnNodeChange != null)
                    OnNodeChange(nodeData);
                return nodeData;
            }
            target = node.next;
        }
        if (node.isEnd || target < 0)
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
        if (!isActive)
            return;
        var last = nodeData;
        isActive = false;
        nodeData = null;
        dialogue = null;
        assigned = null;
        if (OnEnd != null)
            OnEnd(last);
    }
}
