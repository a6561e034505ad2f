// Stand-in for the Unity engine's namespaces UnityEngine.Profiling and UnityEngine.Audio, which src/ only
// imports: one empty type each, so that the namespaces exist.
namespace UnityEngine.Profiling
{
    public static class Profiler { }
}

namespace UnityEngine.Audio
{
    public partial class AudioMixer : Object { }
}
