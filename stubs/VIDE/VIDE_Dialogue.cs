// Stand-in for VIDE Dialogues' dialogue data: a dialogue read from a JSON file of this project's
// own form, Application.dataPath + "/Resources/Dialogues/<name>.json" (see VD.cs for the form).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public class VIDE_Comment
{
    public string text = "";
    // Node a player choice leads to; -1 ends the dialogue.
    public int next = -1;
}

public class VIDE_Node
{
    public int id;
    public bool isPlayer;
    public string tag = "";
    public List<VIDE_Comment> comments = new List<VIDE_Comment>();
    // Node an NPC node leads to after its last comment; -1 ends the dialogue.
    public int next = -1;
    public bool pause;
    public Dictionary<string, object> extraVars = new Dictionary<string, object>();
}

public class VIDE_Dialogue
{
    public string loadTag = "";
    public int startNode;
    public List<VIDE_Node> nodes = new List<VIDE_Node>();

    static readonly Dictionary<string, VIDE_Dialogue> cache = new Dictionary<string, VIDE_Dialogue>();

    public static string Folder
    {
        get { return Path.Combine(Application.dataPath, "Resources", "Dialogues"); }
    }

    public VIDE_Node GetNode(int id)
    {
        foreach (var node in nodes)
            if (node.id == id)
                return node;
        return null;
    }

    // Reads (once per file path) the named dialogue; null with an error log when the file is missing.
    public static VIDE_Dialogue Load(string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        string path = Path.Combine(Folder, name + ".json");
        VIDE_Dialogue dialogue;
        if (cache.TryGetValue(path, out dialogue))
            return dialogue;
        if (!File.Exists(path))
        {
            Debug.LogError("VIDE: dialogue file not found: " + path);
            return null;
        }
        dialogue = FromJson(File.ReadAllText(path));
        cache[path] = dialogue;
        return dialogue;
    }

    // Reads and keeps every dialogue in the folder whose loadTag equals tag.
    public static void LoadTagged(string tag)
    {
        if (!Directory.Exists(Folder))
            return;
        foreach (var file in Directory.GetFiles(Folder, "*.json"))
        {
            if (cache.ContainsKey(file))
                continue;
            var dialogue = FromJson(File.ReadAllText(file));
            if (dialogue.loadTag == tag)
                cache[file] = dialogue;
        }
    }

    static VIDE_Dialogue FromJson(string json)
    {
        JsonNode root = JsonNode.Parse(json);
        var dialogue = new VIDE_Dialogue();
        dialogue.loadTag = Str(root["loadTag"]);
        dialogue.startNode = Int(root["startNode"], 0);

        if (!(root["nodes"] is JsonArray nodes))
            return dialogue;
        foreach (JsonNode n in nodes)
        {
            var node = new VIDE_Node();
            node.id = Int(n["id"], dialogue.nodes.Count);
            node.isPlayer = n["isPlayer"]?.GetValueKind() == JsonValueKind.True;
            node.tag = Str(n["tag"]);
            node.next = Int(n["next"], -1);
            node.pause = n["pause"]?.GetValueKind() == JsonValueKind.True;

            if (n["comments"] is JsonArray comments)
            {
                foreach (JsonNode c in comments)
                {
                    var comment = new VIDE_Comment();
                    if (c is JsonObject)
                    {
                        comment.text = Str(c["text"]);
                        comment.next = Int(c["next"], -1);
                    }
                    else
                    {
                        comment.text = Str(c);
                    }
                    node.comments.Add(comment);
                }
            }

            if (n["extraVars"] is JsonObject vars)
            {
                foreach (var pair in vars)
                {
                    JsonValueKind? kind = pair.Value?.GetValueKind();
                    if (kind == JsonValueKind.Number) node.extraVars[pair.Key] = pair.Value.GetValue<float>();
                    else if (kind == JsonValueKind.True || kind == JsonValueKind.False) node.extraVars[pair.Key] = kind == JsonValueKind.True;
                    else node.extraVars[pair.Key] = Str(pair.Value);
                }
            }
            dialogue.nodes.Add(node);
        }
        return dialogue;
    }

    static string Str(JsonNode node)
    {
        return node == null ? "" : node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
    }

    static int Int(JsonNode node, int fallback)
    {
        return node?.GetValueKind() == JsonValueKind.Number ? (int)node.GetValue<double>() : fallback;
    }
}
