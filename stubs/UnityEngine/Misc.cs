// Stand-in for the Unity engine's Profiler (no-op) and AudioMixer (exposed parameters kept).
// Written from their callers in src/ (which only import these namespaces).
using System.Collections.Generic;

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }
}

namespace UnityEngine.Audio
{
    public partial class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
