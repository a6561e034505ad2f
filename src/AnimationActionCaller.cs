/*
 * Splits a string into '#'-separated "group;animation" segments and forwards each id pair to
 * AnimationActionManager.
 */
using UnityEngine;

public class AnimationActionCaller : MonoBehaviour
{
    public void TriggerAnimationAction(string s)
    {
        foreach (string action in s.Split('#'))
        {
            string[] stringValues = action.Split(';');

            int groupId = -1;
            int animationId = -1;

            // A segment with fewer than two fields keeps -1 for both ids, while a field that fails
            // to parse becomes 0, because TryParse zeroes its output; "a;7" sends (0, 7).
            if (stringValues.Length > 1)
            {
                int.TryParse(stringValues[0], out groupId);
                int.TryParse(stringValues[1], out animationId);
            }

            AnimationActionManager.Instance.TriggerAnimationAction(groupId, animationId);
        }
    }
}
