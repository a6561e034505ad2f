/*
 * Serializable pairing of a condition with the interactive object that owns it.
 */
using UnityEngine;

using SelveFen;

[System.Serializable]
public class ConditionReference
{
    [SerializeField]
    public Condition condition;

    [SerializeField]
    public InteractiveObject parent;
}
