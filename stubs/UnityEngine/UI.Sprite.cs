// Stand-in for the Unity engine (UnityEngine.Sprite): a named 2D image asset with no pixels.
namespace UnityEngine
{
    public partial class Sprite : Object
    {
    }
}
