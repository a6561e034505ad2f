using UnityEngine;

// Object that is in scene and holds an InteractiveObject
namespace SelveFen
{
    /// <summary>
    /// Scene component that exposes an InteractiveObject through GetInteractiveObject.
    /// </summary>
    public abstract class InteractiveObjectContainer : MonoBehaviour
    {
        public abstract InteractiveObject GetInteractiveObject();
    }
}
