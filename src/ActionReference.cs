/*
 * Serializable pairing of an action with the interactive object that owns it.
 */
using UnityEngine;

using SelveFen;

[System.Serializable]
public class ActionReference
{
    [SerializeField]
    public ActionMain action;

    [SerializeField]
    public InteractiveObject parent;
}
