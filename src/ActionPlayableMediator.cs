/*
 * Scene component holding a UnityEvent that Timeline action clips invoke when their clip starts.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActionPlayableMediator : MonoBehaviour
{
    public UnityEvent functionCall;
}
