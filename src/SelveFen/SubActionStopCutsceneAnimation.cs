/*
 * Asks a character's Animator to leave its cutscene by setting the justStopped flag and the
 * stopCutsceneAnimation trigger. It then ends at once, without waiting for the animator to react.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Animation)]
    public class SubActionStopCutsceneAnimation : SubAction
    {
        public InteractiveObjectCharacter character;

        public override string GetName()
        {
            return (character != null ? character.l_name : "NULL") + " stop cutscene";
        }

        protected override void OnStart()
        {
            var animator = character.transform.gameObject.GetComponent<Animator>();

            animator.SetBool("justStopped", true);
            animator.SetTrigger("stopCutsceneAnimation");
            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }
    }
}
