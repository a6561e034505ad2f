/*
 * Serializable pairing of a condition reference with a boolean field named equals.
 */
using UnityEngine;

[System.Serializable]
public class ConditionSet
{
    [SerializeField]
    public ConditionReference conditionReference;

    [SerializeField]
    public bool equals;
}
