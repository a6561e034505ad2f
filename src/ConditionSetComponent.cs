/*
 * Component that lets a scene object carry one ConditionSet set in the inspector.
 */
using UnityEngine;

public class ConditionSetComponent : MonoBehaviour
{
    public ConditionSet conditionSet;
}
