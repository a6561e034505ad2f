/*
 * Restores music through AudioSystem.LoadMusic. It ends at once without fade and otherwise on the
 * next music fade-in event.
 */
using System;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Audio)]
    public class SubActionLoadMusic : SubAction
    {
        public bool isFade = true;
        public float fadeTime = AudioSystem.DEFAULT_FADE_TIME;

        public override string GetName()
        {
            return "Load music";
        }

        protected override void OnStart()
        {
            MonoBehaviourSingleton<AudioSystem>.Instance.LoadMusic(isFade, fadeTime);

            if (!isFade)
                isEnded = true;
            else
                MonoBehaviourSingleton<AudioSystem>.Instance.OnMusicFadeEnded += OnFadeEnded;
        }

        private void OnFadeEnded(bool isIn, UnityEngine.AudioClip clip)
        {
            // The clip is not checked, so the first music fade-in of any clip ends the step;
            // fade-out events are skipped.
            if (isIn)
            {
                isEnded = true;
                MonoBehaviourSingleton<AudioSystem>.Instance.OnMusicFadeEnded -= OnFadeEnded;
            }
        }

        protected override void OnUpdate()
        {
        }
    }
}
