/*
 * Plays a cutscene animation on either a character's Animator or a plain GameObject's Animator,
 * and decides when the step ends. OnStart picks the animator by animeGameObject and marks its
 * CutsceneStateBehaviour as in a cutscene. It then subscribes one ending handler, sets the group
 * and animation IDs, and fires the play trigger. The step ends on a matching animation action
 * event, on the cutscene's end, or after a counted number of animation ends. OnEndAlways is
 * subscribed in every case, so the cutscene flag is cleared when the cutscene ends.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Animation)]
    public class SubActionCutsceneAnimation : SubAction
    {
        public InteractiveObjectCharacter character;
        public int cutsceneGroupID;
        public int cutsceneAnimationID;
        public bool waitForAction;
        [Header("Game Object")] public GameObject gameObject;
        public bool animeGameObject;
        public string customName = string.Empty;
        public bool isTransition = true;
        // if is -1 then end of animation, otherwise indexOfEvent
        public int endAnimationIndex = -1;
        /// <summary>
        /// Counts OnAnimationEnd calls. It is reset to -1 on each start, so the first end makes it
        /// 0.
        /// </summary>
        private int currentIndex = -1;

        public override string GetName()
        {
            if (animeGameObject)
            {
                return (gameObject != null ? gameObject.name : "NULL") + " cutscene (" +
                       (customName != string.Empty ? customName : (cutsceneGroupID + " : " + cutsceneAnimationID)) +
                       ")";
            }
            else
            {
                return (character != null ? character.l_name : "NULL") + " cutscene (" +
                       (customName != string.Empty ? customName : (cutsceneGroupID + " : " + cutsceneAnimationID)) +
                       ")";
            }
        }

        protected override void OnStart()
        {
            // Both branches run the same steps and differ only in which object's Animator they
            // drive.
            if (animeGameObject)
            {
                currentIndex = -1;
                var animator = gameObject.transform.gameObject.GetComponent<Animator>();
                var behaviour = animator.GetBehaviour<CutsceneStateBehaviour>();

                behaviour.SetCutscene(true);

                if (waitForAction)
                {
                    MonoBehaviourSingleton<AnimationActionManager>.Instance.OnAnimationAction += OnAnimationAction;
                }
                else
                {
                    if (endAnimationIndex < 0) behaviour.OnCutsceneEnd += OnCutsceneEnd;
                    // ending at custom index
                    else behaviour.OnAnimationEnd += OnAnimationEnd;
                }

                behaviour.OnCutsceneEnd += OnEndAlways;

                // A zero-length update evaluates the animator without advancing time before the
                // new IDs and trigger are written.
                animator.Update(0f);

                animator.SetInteger("cutsceneGroupID", cutsceneGroupID);
                animator.SetInteger("cutsceneAnimationID", cutsceneAnimationID);
                animator.SetTrigger("playCutsceneAnimation");


                // Without a transition the animator is advanced 0.25 seconds right away; with a
                // transition it is only evaluated at zero elapsed time.
                if (!isTransition)
                {
                    animator.Update(0.25f);
                }
                else
                {
                    animator.Update(0f);
                }
            }
            else
            {
                currentIndex = -1;
                var animator = character.transform.gameObject.GetComponent<Animator>();
                var behaviour = animator.GetBehaviour<CutsceneStateBehaviour>();

                behaviour.SetCutscene(true);

                if (waitForAction)
                {
                    MonoBehaviourSingleton<AnimationActionManager>.Instance.OnAnimationAction += OnAnimationAction;
                }
                else
                {
                    if (endAnimationIndex < 0) behaviour.OnCutsceneEnd += OnCutsceneEnd;
                    // ending at custom index
                    else behaviour.OnAnimationEnd += OnAnimationEnd;
                }

                behaviour.OnCutsceneEnd += OnEndAlways;

                animator.Update(0f);

                animator.SetInteger("cutsceneGroupID", cutsceneGroupID);
                animator.SetInteger("cutsceneAnimationID", cutsceneAnimationID);
                animator.SetTrigger("playCutsceneAnimation");


                if (!isTransition)
                {
                    animator.Update(0.25f);
                }
                else
                {
                    animator.Update(0f);
                }
            }
        }

        protected override void OnUpdate()
        {
        }

        private void OnAnimationAction(int groupId, int animationId)
        {
            // Both IDs must match, since the event carries any group and animation. The handler
            // unsubscribes itself once matched.
            if (groupId == cutsceneGroupID && animationId == cutsceneAnimationID)
            {
                isEnded = true;
                MonoBehaviourSingleton<AnimationActionManager>.Instance.OnAnimationAction -= OnAnimationAction;
            }
        }

        private void OnAnimationEnd(Animator animator)
        {
            // Example: endAnimationIndex 2 ends on the third call, as currentIndex goes 0, 1, 2.
            // endAnimationIndex 0 ends on the first call.
            currentIndex++;
            if (currentIndex >= endAnimationIndex)
            {
                // The behaviour is looked up again from the passed animator to unsubscribe, since
                // OnStart kept no reference to it.
                CutsceneStateBehaviour behaviour = animator.GetBehaviour<CutsceneStateBehaviour>();
                behaviour.OnAnimationEnd -= OnAnimationEnd;
                isEnded = true;
            }
        }

        private void OnCutsceneEnd(Animator animator)
        {
            CutsceneStateBehaviour behaviour = animator.GetBehaviour<CutsceneStateBehaviour>();
            behaviour.OnCutsceneEnd -= OnCutsceneEnd;
            isEnded = true;
        }

        /// <summary>
        /// Runs whatever ending condition was chosen. It turns the cutscene flag off and removes
        /// itself, so it fires once per start.
        /// </summary>
        private void OnEndAlways(Animator animator)
        {
            CutsceneStateBehaviour behaviour = animator.GetBehaviour<CutsceneStateBehaviour>();
            behaviour.OnCutsceneEnd -= OnEndAlways;
            behaviour.SetCutscene(false);
        }
    }
}
