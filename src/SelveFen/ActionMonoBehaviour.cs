/*
 * Abstract MonoBehaviour base exposing a parameterless OnEnd callback field.
 */
using UnityEngine;

namespace SelveFen
{
    public abstract class ActionMonoBehaviour : MonoBehaviour
    {
        public System.Action OnEnd = null;
    }
}
