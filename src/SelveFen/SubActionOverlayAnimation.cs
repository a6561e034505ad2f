/*
 * Plays an overlay animation on a character's Animator and keeps the step open until it ends.
 * OnStart subscribes one ending handler: either an animation action event matching both IDs, or
 * the OverlayStateBehaviour's end event. It then writes the IDs and fires the overlay trigger.
 * Each handler ends the step and unsubscribes itself.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Animation)]
    public class SubActionOverlayAnimation : SubAction
    {
        public InteractiveObjectCharacter character;
        public int overlayGroupID;
        public int overlayAnimationID;
        public bool waitForAction;
        public string customName = string.Empty;
        
        public override string GetName()
        {
            return (character != null ? character.l_name : "NULL") + " overlay (" +
                   (customName != string.Empty ? customName : (overlayGroupID + " : " + overlayAnimationID)) + ")";
        }

        protected override void OnStart()
        {
            var animator = character.transform.gameObject.GetComponent<Animator>();
            var behaviour = animator.GetBehaviour<OverlayStateBehaviour>();

            if (waitForAction)
            {
                MonoBehaviourSingleton<AnimationActionManager>.Instance.OnAnimationAction += OnAnimationAction;
            }
            else
            {
                behaviour.OnOverlayEnd += OnEnd;
            }
            
            // Zero-length updates before and after writing the parameters evaluate the animator
            // without advancing time.
            animator.Update(0f);
            // The overlay IDs go into the same cutsceneGroupID and cutsceneAnimationID parameters
            // the cutscene step uses; only the trigger name differs.
            animator.SetInteger("cutsceneGroupID", overlayGroupID);
            animator.SetInteger("cutsceneAnimationID", overlayAnimationID);
            animator.SetTrigger("playOverlayAnimation");
            animator.Update(0f);
            
            Debug.Log("Animation start: " + overlayGroupID + " " + overlayAnimationID);
        }


        protected override void OnUpdate()
        {
        }

        private void OnAnimationAction(int groupId, int animationId)
        {
            if (groupId == overlayGroupID && animationId == overlayAnimationID)
            {
                isEnded = true;
                MonoBehaviourSingleton<AnimationActionManager>.Instance.OnAnimationAction -= OnAnimationAction;
            }
        }

        private void OnEnd(Animator animator)
        {
            // The behaviour is fetched from the passed animator to unsubscribe, as no reference
            // was kept from OnStart.
            OverlayStateBehaviour behaviour = animator.GetBehaviour<OverlayStateBehaviour>();
            behaviour.OnOverlayEnd -= OnEnd;
            isEnded = true;
            
            Debug.Log("Animation end: " + overlayGroupID + " " + overlayAnimationID);
        }
    }
}
