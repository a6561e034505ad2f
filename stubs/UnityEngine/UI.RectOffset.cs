// Stand-in for the Unity engine (UnityEngine.RectOffset): edge offsets used by layout groups.
namespace UnityEngine
{
    public partial class RectOffset
    {
        public int top { get; set; }
        public int bottom { get; set; }

        public RectOffset() { }
    }
}
