// Stand-in for the localization library "Language": one sheet per file in the shipped data
// (Resources/Languages/<sheet>.tsv, a column per language). Written from its callers in src/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public enum LanguageCode { PL, EN, FR, RU, TR, IT, DE, JA, ES, ZH_CN }

public static class Language
{
    const string PrefsKey = "Language.current";
    const string FirstSheet = "GUI";

    // Parsed sheets by file path: key -> texts, and the header's language columns.
    static readonly Dictionary<string, Dictionary<string, string[]>> sheets = new Dictionary<string, Dictionary<string, string[]>>();
    static readonly Dictionary<string, string[]> headers = new Dictionary<string, string[]>();

    // The last language switched to (kept in PlayerPrefs), EN when none was.
    public static LanguageCode CurrentLanguage()
    {
        LanguageCode code;
        return Enum.TryParse(PlayerPrefs.GetString(PrefsKey, "EN"), true, out code) ? code : LanguageCode.EN;
    }

    public static string Get(string key)
    {
        return Get(key, FirstSheet);
    }

    // An empty key gives an empty text; a key missing from the sheet gives the key itself.
    public static string Get(string key, string sheet)
    {
        if (string.IsNullOrEmpty(key)) return string.Empty;
        string path = Path.Combine(Application.dataPath, "Resources", "Languages", sheet + ".tsv");
        string[] texts;
        if (!Load(path).TryGetValue(key, out texts)) return key;
        int column = Array.IndexOf(headers[path], CurrentLanguage().ToString());
        if (column < 0 || column >= texts.Length || texts[column] == string.Empty) return key;
        return texts[column];
    }

    public static void SwitchLanguage(string code)
    {
        LanguageCode parsed;
        SwitchLanguage(Enum.TryParse(code, true, out parsed) ? parsed : LanguageCode.EN);
    }

    public static void SwitchLanguage(LanguageCode code)
    {
        PlayerPrefs.SetString(PrefsKey, code.ToString());
        foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null).ToList())
            if (root != null) root.BroadcastMessage("ChangedLanguage", code, SendMessageOptions.DontRequireReceiver);
    }

    static Dictionary<string, string[]> Load(string path)
    {
        Dictionary<string, string[]> rows;
        if (sheets.TryGetValue(path, out rows)) return rows;
        rows = new Dictionary<string, string[]>();
        string[] header = new string[0];
        if (File.Exists(path))
        {
            string[] lines = File.ReadAllLines(path);
            if (lines.Length > 0) header = lines[0].Split('\t').Skip(1).ToArray();
            foreach (string line in lines.Skip(1))
            {
                if (line.Length == 0) continue;
                string[] cells = line.Split('\t');
                rows[cells[0]] = cells.Skip(1).ToArray();
            }
        }
        else
            Debug.LogWarning("Language sheet not found: " + path);
        sheets[path] = rows;
        headers[path] = header;
        return rows;
    }
}
