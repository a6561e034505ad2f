// Stand-in for Easy Save 2 (ES2Writer / ES2Reader): tagged values written as JSON to a real file under
// Application.persistentDataPath and read back. A Transform is stored by value (local position,
// rotation, scale); any other UnityEngine.Object is stored as a reference (type and name) and read
// back as the live object of that type and name. Written from its callers in src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using UnityEngine;

public class ES2Writer : IDisposable
{
    private readonly string path;
    private readonly JsonObject data = new JsonObject();

    private ES2Writer(string path)
    {
        this.path = path;
    }

    public static ES2Writer Create(string path)
    {
        return new ES2Writer(ES2Data.FullPath(path));
    }

    public void Write<T>(T value, string tag)
    {
        data[tag] = value is Transform t ? ES2Data.TransformToNode(t) : ES2Data.ToNode(value);
    }

    // Writes the tags to the file; tags already in the file and not written here are kept.
    public void Save()
    {
        JsonObject file = File.Exists(path) ? (JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject()) : new JsonObject();
        foreach (KeyValuePair<string, JsonNode> pair in data)
            file[pair.Key] = pair.Value?.DeepClone();
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir))
            Directory.CreateDirectory(dir);
        // The file is indented JSON, not the binary format Easy Save 2 writes, so a file written
        // by one is not a file for the other.
        File.WriteAllText(path, file.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
    }

    /// <summary>
    /// No stream is held open here, so Dispose does nothing, while Easy Save 2's writer releases
    /// its file on Dispose.
    /// </summary>
    public void Dispose()
    {
    }
}

public class ES2Reader : IDisposable
{
    private readonly JsonObject data;

    private ES2Reader(JsonObject data)
    {
        this.data = data;
    }

    public static ES2Reader Create(string path)
    {
        string full = ES2Data.FullPath(path);
        return new ES2Reader(JsonNode.Parse(File.ReadAllText(full)) as JsonObject ?? new JsonObject());
    }

    public T Read<T>(string tag)
    {
        return (T)ES2Data.FromNode(Get(tag), typeof(T));
    }

    // Reads the tag into an existing object (a Transform gets its stored position, rotation, scale).
    public void Read<T>(string tag, T c) where T : class
    {
        JsonNode node = Get(tag);
        if (c is Transform t)
            ES2Data.NodeToTransform(node, t);
        else
            ES2Data.FillFields(node as JsonObject, c, c.GetType());
    }

    private JsonNode Get(string tag)
    {
        if (!data.TryGetPropertyValue(tag, out JsonNode node))
            throw new Exception("Tag '" + tag + "' does not exist in the save file.");
        return node;
    }

    public void Dispose()
    {
    }
}

internal static class ES2Data
{
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
    };

    internal static string FullPath(string path)
    {
        return Path.IsPathRooted(path) ? path : Path.Combine(Application.persistentDataPath, path);
    }

    internal static JsonNode TransformToNode(Transform t)
    {
        return new JsonObject
        {
            ["localPosition"] = ToNode(t.localPosition),
            ["localRotation"] = ToNode(t.localRotation),
            ["localScale"] = ToNode(t.localScale)
        };
    }

    internal static void NodeToTransform(JsonNode node, Transform t)
    {
        t.localPosition = (Vector3)FromNode(node["localPosition"], typeof(Vector3));
        t.localRotation = (Quaternion)FromNode(node["localRotation"], typeof(Quaternion));
        t.localScale = (Vector3)FromNode(node["localScale"], typeof(Vector3));
    }

    private static bool IsPlain(Type type)
    {
        return type.IsPrimitive || type == typeof(string) || type == typeof(decimal);
    }

    // Unity's serialization rule: public fields and [SerializeField] ones, not [NonSerialized].
    private static IEnumerable<FieldInfo> Fields(Type type)
    {
        for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsNotSerialized || f.IsInitOnly)
                    continue;
                if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    yield return f;
            }
        }
    }

    internal static JsonNode ToNode(object value)
    {
        if (value == null)
            return null;
        Type type = value.GetType();
        if (IsPlain(type))
            return JsonSerializer.SerializeToNode(value, type, options);
        if (type.IsEnum)
            return JsonValue.Create(Convert.ToInt64(value));
        if (value is UnityEngine.Object obj)
        {
            if (obj == null)
                return null;
            return new JsonObject { ["$type"] = type.FullName, ["$name"] = obj.name };
        }
        if (value is IList list)
        {
            JsonArray array = new JsonArray();
            foreach (object item in list)
                array.Add(ToNode(item));
            return array;
        }
        JsonObject o = new JsonObject();
        foreach (FieldInfo f in Fields(type))
            o[f.Name] = ToNode(f.GetValue(value));
        return o;
    }

    internal static object FromNode(JsonNode node, Type type)
    {
        if (node == null)
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (IsPlain(type))
            return node.Deserialize(type, options);
        if (type.IsEnum)
            return Enum.ToObject(type, node.GetValue<long>());
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            return FindLive(node as JsonObject, type);
        if (type.IsArray)
        {
            JsonArray array = node.AsArray();
            Array result = Array.CreateInstance(type.GetElementType(), array.Count);
            for (int i = 0; i < array.Count; i++)
                result.SetValue(FromNode(array[i], type.GetElementType()), i);
            return result;
        }
        if (typeof(IList).IsAssignableFrom(type))
        {
            IList list = (IList)Activator.CreateInstance(type);
            Type element = ElementType(type);
            foreach (JsonNode item in node.AsArray())
                list.Add(FromNode(item, element));
            return list;
        }
        object instance = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(type, true)
            : RuntimeHelpers.GetUninitializedObject(type);
        FillFields(node as JsonObject, instance, type);
        return instance;
    }

    internal static void FillFields(JsonObject node, object target, Type type)
    {
        if (node == null)
            return;
        foreach (FieldInfo f in Fields(type))
        {
            if (node.TryGetPropertyValue(f.Name, out JsonNode value))
                f.SetValue(target, FromNode(value, f.FieldType));
        }
    }

    private static Type ElementType(Type listType)
    {
        foreach (Type i in listType.GetInterfaces())
        {
            if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))
                return i.GetGenericArguments()[0];
        }
        return typeof(object);
    }

    private static object FindLive(JsonObject node, Type declared)
    {
        if (node == null)
            return null;
        string typeName = (string)node["$type"];
        string name = (string)node["$name"];
        Type type = FindType(typeName) ?? declared;
        foreach (UnityEngine.Object candidate in UnityEngine.Object.FindObjectsOfType(type))
        {
            if (candidate.name == name)
                return candidate;
        }
        Debug.LogWarning("ES2: no live " + typeName + " named '" + name + "'");
        return null;
    }

    private static Type FindType(string fullName)
    {
        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type t = a.GetType(fullName);
            if (t != null)
                return t;
        }
        return null;
    }
}
