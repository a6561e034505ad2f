/*
 * Singleton relay that passes a (group, animation) id pair to the handlers subscribed to
 * OnAnimationAction; with no subscribers a trigger does nothing.
 */
using UnityEngine;

public class AnimationActionManager : MonoBehaviourSingleton<AnimationActionManager>
{
    public System.Action<int, int> OnAnimationAction = null;

    public void TriggerAnimationAction(int groupId, int animationId)
    {
        if (OnAnimationAction != null)
        {
            OnAnimationAction(groupId, animationId);
        }
    }
}
