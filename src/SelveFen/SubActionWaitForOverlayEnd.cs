/*
 * Waits until a character's current overlay animation finishes, reading the state from its
 * OverlayStateBehaviour. If no overlay is running, the step ends at once. Otherwise OnOverlayEnd
 * ends it and unsubscribes itself.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Animation)]
    public class SubActionWaitForOverlayEnd : SubAction
    {
        public InteractiveObjectCharacter character;

        public override string GetName()
        {
            return (character != null ? character.l_name : "NULL") + " wait for overlay end";
        }

        protected override void OnStart()
        {
            var animator = character.transform.gameObject.GetComponent<Animator>();

            var behaviour = animator.GetBehaviour<OverlayStateBehaviour>();

            // IsOverlay is read only once at start, so an overlay that begins after this step
            // starts is not waited for.
            if (behaviour.IsOverlay())
            {
                behaviour.OnOverlayEnd += OnOverlayEnd;
            }
            else
            {
                isEnded = true;
            }
        }

        private void OnOverlayEnd(Animator animator)
        {
            OverlayStateBehaviour behaviour = animator.GetBehaviour<OverlayStateBehaviour>();
            behaviour.OnOverlayEnd -= OnOverlayEnd;
            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }
    }
}
