/*
 * Saves the current ambient background through AudioSystem.SaveBackground and ends in the same
 * call. It is marked SubActionNoWait and has nothing to wait for.
 */
using System;

namespace SelveFen
{
    [Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Audio)]
    public class SubActionSaveAmbient : SubAction
    {
        public SubActionSaveAmbient()
        {
        }

        public override string GetName()
        {
            return "Save ambient";
        }

        protected override void OnStart()
        {
            MonoBehaviourSingleton<AudioSystem>.Instance.SaveBackground();
            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }
    }
}
