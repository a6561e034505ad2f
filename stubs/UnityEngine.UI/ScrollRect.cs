// Stand-in for Unity UI (UnityEngine.UI.ScrollRect): content and scroll positions as stored values.
// Written from its callers in src/.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
    }
}
