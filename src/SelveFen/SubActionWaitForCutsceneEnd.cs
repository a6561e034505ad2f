/*
 * Waits until a character's current cutscene finishes, reading the state from its
 * CutsceneStateBehaviour. If no cutscene is running, the step ends at once. Otherwise
 * OnCutsceneEnd ends it and unsubscribes itself.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Animation)]
    public class SubActionWaitForCutsceneEnd : SubAction
    {
        public InteractiveObjectCharacter character;

        public override string GetName()
        {
            return (character != null ? character.l_name : "NULL") + " wait for cutscene end";
        }

        protected override void OnStart()
        {
            var animator = character.transform.gameObject.GetComponent<Animator>();

            var behaviour = animator.GetBehaviour<CutsceneStateBehaviour>();

            // IsCutscene is read only once at start, so a cutscene that begins after this step
            // starts is not waited for.
            if (behaviour.IsCutscene())
            {
                behaviour.OnCutsceneEnd += OnCutsceneEnd;
            }
            else
            {
                isEnded = true;
            }
        }

        private void OnCutsceneEnd(Animator animator)
        {
            CutsceneStateBehaviour behaviour = animator.GetBehaviour<CutsceneStateBehaviour>();
            behaviour.OnCutsceneEnd -= OnCutsceneEnd;
            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }
    }
}
