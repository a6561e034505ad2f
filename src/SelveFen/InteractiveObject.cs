/*
 * Abstract base for interactive assets: each has a generated GUID id and lists of starting
 * conditions, starting values and actions that are hidden from the inspector. The static
 * GetInteractiveObject resolves a Unity object to an InteractiveObject, whether the object is one
 * itself or a container component that holds one.
 */
using System.Collections.Generic;

using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    public abstract class InteractiveObject : ScriptableObject
    {
        [UniqueIdentifier]
        public string id = System.Guid.NewGuid().ToString();

        [HideInInspector]
        public List<Condition> initialConditions = new List<Condition>();

        [HideInInspector]
        public List<Value> initialValues = new List<Value>();

        [HideInInspector]
        public List<ActionMain> actions = new List<ActionMain>();

        public InteractiveObject GetInteractiveObject()
        {
            return this;
        }

        public static InteractiveObject GetInteractiveObject(UnityEngine.Object container)
        {
            // Unity's overloaded null check also treats destroyed objects as null here.
            if (container == null)
                return null;

            InteractiveObject ret = (container as InteractiveObject);

            if (ret != null)
            {
                return ret;
            }
            else
            {
                InteractiveObjectContainer iContainer = (container as InteractiveObjectContainer);

                if (iContainer != null)
                {
                    return iContainer.GetInteractiveObject();
                }

                // Any other kind of object yields null.
                return null;
            }
        }
    }
}
