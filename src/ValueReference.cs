/*
 * Serializable pairing of a named value with the interactive object that owns it.
 */
using UnityEngine;

using SelveFen;

[System.Serializable]
public class ValueReference
{
    [SerializeField]
    public Value value;

    [SerializeField]
    public InteractiveObject parent;
}
