/*
 * Component that lets a scene object carry one ValueSet set in the inspector.
 */
using UnityEngine;

public class ValueSetComponent : MonoBehaviour
{
    public ValueSet valueSet;
}
