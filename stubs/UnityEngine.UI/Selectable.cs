// Stand-in for Unity UI (UnityEngine.UI.Selectable, ColorBlock): interactable state, the normal
// tint colour as a stored value, and the select/deselect handlers. Written from its callers in src/.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = new Color32(255, 255, 255, 255)
                };
            }
        }
    }

    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler
    {
        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] bool m_Interactable = true;

        public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }

        public virtual bool IsInteractable() { return m_Interactable; }

        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }
}
