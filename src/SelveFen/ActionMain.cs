/*
 * Abstract base for action assets: holds a display name, an ordered list of sub-actions and two
 * flags, and offers index-checked insertion and removal. Subclasses supply GetDefaultName.
 */
using System.Collections.Generic;

using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    public abstract class ActionMain : ScriptableObject
    {
        public string actionName = "New Action";
        public List<SubAction> subActions = new List<SubAction>();
        public bool endOnThis = true;
        public bool blockPlayerInput = true;

        public abstract string GetDefaultName();

        public void AddSubAction(SubAction subAction, int index)
        {
            // Any out-of-range index, including -1 or Count, appends instead of inserting.
            if (index < 0 || index >= subActions.Count)
            {
                subActions.Add(subAction);
            }
            else
            {
                subActions.Insert(index, subAction);
            }
        }

        public void RemoveSubAction(int index)
        {
            // Out-of-range indices are ignored rather than throwing.
            if (index < 0 || index >= subActions.Count)
            {
                return;
            }

            subActions.RemoveAt(index);
        }

        public void OnEnable()
        {
            // Keeps the asset's Unity name in step with actionName each time it is enabled.
            name = actionName;
        }
    }
}
