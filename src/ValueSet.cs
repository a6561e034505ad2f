/*
 * Serializable pairing of a value reference with an integer field named equals.
 */
using UnityEngine;

[System.Serializable]
public class ValueSet
{
    [SerializeField]
    public ValueReference valueReference;

    [SerializeField]
    public int equals;
}
