/*
 * Singleton component whose OnDrawGizmos runs whatever callback other code has assigned to
 * OnDrawGizmosAction, if any.
 */
using System;
using UnityEngine;

public class GizmoCaller : MonoBehaviourSingleton<GizmoCaller>
{
    [SerializeField]
    public Action OnDrawGizmosAction;

    private void OnDrawGizmos()
    {
        if (OnDrawGizmosAction != null)
            OnDrawGizmosAction.Invoke();
    }
}
