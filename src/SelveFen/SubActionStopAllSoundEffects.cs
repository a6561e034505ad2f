/*
 * Stops all playing sound effects through AudioSystem.StopAllSounds and ends in the same call. It
 * never waits, in line with its SubActionNoWait marking.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Audio)]
    [SubActionNoWait]
    public class SubActionStopAllSoundEffects : SubAction
    {
        public SubActionStopAllSoundEffects()
        {
        }

        public override string GetName()
        {
            return "Stop all sound effects";
        }

        protected override void OnStart()
        {
            MonoBehaviourSingleton<AudioSystem>.Instance.StopAllSounds();
            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }
    }
}
