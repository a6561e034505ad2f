// Stand-in for Unity UI (UnityEngine.UI.ScrollRect): the component only; nothing scrolls.
// Written from its callers in src/.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
    }
}
