/*
 * Jumps an Animator straight to a named state with Animator.Play and ends at once. It needs no
 * update and carries SubActionNoWait.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Animation)]
    public class SubActionSetAnimatorState : SubAction
    {
        public Animator animator;
        public string animatorState = string.Empty;

        public override string GetName()
        {
            return "Set animator state: " + animatorState;
        }

        protected override void OnStart()
        {
            animator.Play(animatorState);
            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }
    }
}
