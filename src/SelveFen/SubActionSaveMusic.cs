/*
 * Saves the current music through AudioSystem.SaveMusic and ends in the same call, in line with
 * its SubActionNoWait marking.
 */
using System;

namespace SelveFen
{
    [Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Audio)]
    public class SubActionSaveMusic : SubAction
    {
        public SubActionSaveMusic()
        {
        }

        public override string GetName()
        {
            return "Save music";
        }

        protected override void OnStart()
        {
            MonoBehaviourSingleton<AudioSystem>.Instance.SaveMusic();
            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }
    }
}
