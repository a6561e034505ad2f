// Stand-in for the Unity engine (UnityEngine.Canvas): the UI root; renders nothing.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public partial class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }
}
