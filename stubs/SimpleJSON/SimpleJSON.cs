// Stand-in for SimpleJSON: a small JSON reader/writer (JSON.Parse, JSONNode with indexers and As* values).
// src's Grid3d* files only import the namespace; the VIDE stand-in reads its dialogue files with it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public enum JSONNodeType { Array, Object, String, Number, NullValue, Boolean }

    public abstract class JSONNode
    {
        public abstract JSONNodeType Tag { get; }

        public virtual JSONNode this[int index] { get { return null; } set { } }
        // A missing key gives null.
        public virtual JSONNode this[string key] { get { return null; } set { } }

        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<JSONNode> Children { get { yield break; } }
        public virtual IEnumerable<string> Keys { get { yield break; } }

        public bool IsObject { get { return Tag == JSONNodeType.Object; } }
        public bool IsNumber { get { return Tag == JSONNodeType.Number; } }
        public bool IsBoolean { get { return Tag == JSONNodeType.Boolean; } }
        public bool IsNull { get { return Tag == JSONNodeType.NullValue; } }

        public virtual double AsDouble
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
            }
        }
        public virtual int AsInt { get { return (int)AsDouble; } }
        public virtual float AsFloat { get { return (float)AsDouble; } }
        public virtual bool AsBool
        {
            get
            {
                bool v;
                return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value);
            }
        }

        public virtual void Add(JSONNode item) { }
        public virtual void Add(string key, JSONNode item) { }
        public virtual bool HasKey(string key) { return false; }
        public virtual JSONNode Remove(string key) { return null; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            WriteTo(sb);
            return sb.ToString();
        }

        internal abstract void WriteTo(StringBuilder sb);

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        public static JSONNode Parse(string json)
        {
            return new Parser(json).ParseDocument();
        }

        class Parser
        {
            readonly string s;
            int i;

            public Parser(string text) { s = text ?? ""; }

            public JSONNode ParseDocument()
            {
                SkipSpace();
                if (i >= s.Length)
                    return null;
                JSONNode node = ParseValue();
                SkipSpace();
                if (i < s.Length)
                    throw Error("unexpected text after the value");
                return node;
            }

            Exception Error(string what)
            {
                return new FormatException("JSON parse error at " + i + ": " + what);
            }

            void SkipSpace()
            {
                while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            }

            void Expect(char c)
            {
                SkipSpace();
                if (i >= s.Length || s[i] != c)
                    throw Error("expected '" + c + "'");
                i++;
            }

            JSONNode ParseValue()
            {
                SkipSpace();
                if (i >= s.Length)
                    throw Error("unexpected end");
                char c = s[i];
                if (c == '{') return ParseObject();
                if (c == '[') return ParseArray();
                if (c == '"') return new JSONString(ParseString());
                if (Match("true")) return new JSONBool(true);
                if (Match("false")) return new JSONBool(false);
                if (Match("null")) return new JSONNull();
                return ParseNumber();
            }

            bool Match(string word)
            {
                if (string.CompareOrdinal(s, i, word, 0, word.Length) != 0)
                    return false;
                i += word.Length;
                return true;
            }

            JSONObject ParseObject()
            {
                var obj = new JSONObject();
                i++;
                SkipSpace();
                if (i < s.Length && s[i] == '}') { i++; return obj; }
                while (true)
                {
                    SkipSpace();
                    if (i >= s.Length || s[i] != '"')
                        throw Error("expected a key");
                    string key = ParseString();
                    Expect(':');
                    obj.Add(key, ParseValue());
                    SkipSpace();
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    Expect('}');
                    return obj;
                }
            }

            JSONArray ParseArray()
            {
                var arr = new JSONArray();
                i++;
                SkipSpace();
                if (i < s.Length && s[i] == ']') { i++; return arr; }
                while (true)
                {
                    arr.Add(ParseValue());
                    SkipSpace();
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    Expect(']');
                    return arr;
                }
            }

            string ParseString()
            {
                var sb = new StringBuilder();
                i++;
                while (true)
                {
                    if (i >= s.Length)
                        throw Error("unterminated string");
                    char c = s[i++];
                    if (c == '"')
                        return sb.ToString();
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    if (i >= s.Length)
                        throw Error("unterminated string");
                    char e = s[i++];
                    switch (e)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u':
                            if (i + 4 > s.Length)
                                throw Error("bad \\u escape");
                            sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                            i += 4;
                            break;
                        default: sb.Append(e); break;
                    }
                }
            }

            JSONNode ParseNumber()
            {
                int start = i;
                while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
                double v;
                if (i == start || !double.TryParse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    throw Error("unexpected character");
                return new JSONNumber(v);
            }
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            return JSONNode.Parse(json);
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> list = new List<JSONNode>();

        public override JSONNodeType Tag { get { return JSONNodeType.Array; } }
        public override int Count { get { return list.Count; } }
        public override IEnumerable<JSONNode> Children { get { return list; } }

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < list.Count ? list[index] : null; }
            set
            {
                if (value == null) value = new JSONNull();
                if (index >= 0 && index < list.Count) list[index] = value;
                else list.Add(value);
            }
        }

        public override void Add(JSONNode item) { list.Add(item ?? new JSONNull()); }
        public override void Add(string key, JSONNode item) { Add(item); }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('[');
            for (int n = 0; n < list.Count; n++)
            {
                if (n > 0) sb.Append(',');
                list[n].WriteTo(sb);
            }
            sb.Append(']');
        }
    }

    public class JSONObject : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNodeType Tag { get { return JSONNodeType.Object; } }
        public override int Count { get { return items.Count; } }
        public override IEnumerable<string> Keys { get { foreach (var kv in items) yield return kv.Key; } }
        public override IEnumerable<JSONNode> Children { get { foreach (var kv in items) yield return kv.Value; } }

        int IndexOf(string key)
        {
            for (int n = 0; n < items.Count; n++)
                if (items[n].Key == key) return n;
            return -1;
        }

        public override JSONNode this[string key]
        {
            get { int n = IndexOf(key); return n < 0 ? null : items[n].Value; }
            set { Add(key, value); }
        }

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index].Value : null; }
            set { if (index >= 0 && index < items.Count) items[index] = new KeyValuePair<string, JSONNode>(items[index].Key, value ?? new JSONNull()); }
        }

        public override void Add(string key, JSONNode item)
        {
            item = item ?? new JSONNull();
            if (key == null)
                key = Guid.NewGuid().ToString();
            int n = IndexOf(key);
            if (n >= 0) items[n] = new KeyValuePair<string, JSONNode>(key, item);
            else items.Add(new KeyValuePair<string, JSONNode>(key, item));
        }

        public override void Add(JSONNode item) { Add(null, item); }
        public override bool HasKey(string key) { return IndexOf(key) >= 0; }

        public override JSONNode Remove(string key)
        {
            int n = IndexOf(key);
            if (n < 0) return null;
            JSONNode old = items[n].Value;
            items.RemoveAt(n);
            return old;
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('{');
            for (int n = 0; n < items.Count; n++)
            {
                if (n > 0) sb.Append(',');
                WriteString(sb, items[n].Key);
                sb.Append(':');
                items[n].Value.WriteTo(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONString : JSONNode
    {
        string data;

        public JSONString(string value) { data = value ?? ""; }
        public override JSONNodeType Tag { get { return JSONNodeType.String; } }
        public override string Value { get { return data; } set { data = value ?? ""; } }
        internal override void WriteTo(StringBuilder sb) { WriteString(sb, data); }
    }

    public class JSONNumber : JSONNode
    {
        double data;

        public JSONNumber(double value) { data = value; }
        public override JSONNodeType Tag { get { return JSONNodeType.Number; } }
        public override string Value
        {
            get { return data.ToString("R", CultureInfo.InvariantCulture); }
            set { double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out data); }
        }
        public override double AsDouble { get { return data; } }
        internal override void WriteTo(StringBuilder sb) { sb.Append(Value); }
    }

    public class JSONBool : JSONNode
    {
        bool data;

        public JSONBool(bool value) { data = value; }
        public override JSONNodeType Tag { get { return JSONNodeType.Boolean; } }
        public override string Value { get { return data ? "true" : "false"; } set { bool.TryParse(value, out data); } }
        public override bool AsBool { get { return data; } }
        public override double AsDouble { get { return data ? 1 : 0; } }
        internal override void WriteTo(StringBuilder sb) { sb.Append(Value); }
    }

    public class JSONNull : JSONNode
    {
        public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }
        public override string Value { get { return ""; } set { } }
        public override bool AsBool { get { return false; } }
        public override double AsDouble { get { return 0; } }
        internal override void WriteTo(StringBuilder sb) { sb.Append("null"); }
    }
}
