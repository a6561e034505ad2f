// Stand-in for VIDE Dialogues' dialogue data: a dialogue read from a JSON file of this project's
// own form, Application.dataPath + "/Resources/Dialogues/<name>.json" (see VD.cs for the form).
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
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
    public string name = "";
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
        dialogue = FromJson(name, File.ReadAllText(path));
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
            var dialogue = FromJson(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
            if (dialogue.loadTag == tag)
                cache[file] = dialogue;
        }
    }

    static VIDE_Dialogue FromJson(string name, string json)
    {
        JSONNode root = JSON.Parse(json);
        var dialogue = new VIDE_Dialogue();
        dialogue.name = root["name"] != null ? root["name"].Value : name;
        dialogue.loadTag = Str(root["loadTag"], "");
        dialogue.startNode = root["startNode"] != null ? root["startNode"].AsInt : 0;

        JSONNode nodes = root["nodes"];
        if (nodes == null)
            return dialogue;
        foreach (JSONNode n in nodes.Children)
        {
            var node = new VIDE_Node();
            node.id = n["id"] != null ? n["id"].AsInt : dialogue.nodes.Count;
            node.isPlayer = n["isPlayer"] != null && n["isPlayer"].AsBool;
            node.tag = Str(n["tag"], "");
            node.next = n["next"] != null ? n["next"].AsInt : -1;
            node.pause = n["pause"] != null && n["pause"].AsBool;

            if (n["comments"] != null)
            {
                foreach (JSONNode c in n["comments"].Children)
                {
                    var comment = new VIDE_Comment();
                    if (c.IsObject)
                    {
                        comment.text = Str(c["text"], "");
                        comment.next = c["next"] != null ? c["next"].AsInt : -1;
                    }
                    else
                    {
                        comment.text = c.Value;
                    }
                    node.comments.Add(comment);
                }
            }

            JSONNode vars = n["extraVars"];
            if (vars != null)
            {
                foreach (string key in vars.Keys)
                {
                    JSONNode v = vars[key];
                    if (v.IsNumber) node.extraVars[key] = v.AsFloat;
                    else if (v.IsBoolean) node.extraVars[key] = v.AsBool;
                    else node.extraVars[key] = v.Value;
                }
            }
            dialogue.nodes.Add(node);
        }
        return dialogue;
    }

    static string Str(JSONNode node, string fallback)
    {
        return node != null && !node.IsNull ? node.Value : fallback;
    }
}
