/*
 * Pairs a zone with its required SimplePath, cached in Awake, and a condition reference.
 */
using UnityEngine;
using CamSwap;


[RequireComponent(typeof(SimplePath))]
public class WalkableZone : MonoBehaviour
{
    [HideInInspector]
    public SimplePath path;

    public ConditionReference conditionReference;


    public void Awake()
    {
        path = GetComponent<SimplePath>();
    }
}
