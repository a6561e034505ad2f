/*
 * Stops every ambient clip through AudioSystem.StopAllAmbient. It ends at once without fade and
 * otherwise on an ambient fade-out.
 */
using System;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Audio)]
    public class SubActionStopAllAmbient : SubAction
    {
        public bool isFade = true;
        public float fadeTime = AudioSystem.DEFAULT_FADE_TIME;

        public override string GetName()
        {
            return "Stop all ambient";
        }

        protected override void OnStart()
        {
            MonoBehaviourSingleton<AudioSystem>.Instance.StopAllAmbient(isFade, fadeTime);

            if (!isFade)
                isEnded = true;
            else
                MonoBehaviourSingleton<AudioSystem>.Instance.OnAmbientFadeEnded += OnFadeEnd;
        }

        private void OnFadeEnd(bool isIn, UnityEngine.AudioClip clip)
        {
            // The first fade-out of any clip ends the step, even if other ambient clips are still
            // fading; fade-ins are ignored.
            if (isIn == false)
            {
                isEnded = true;
                MonoBehaviourSingleton<AudioSystem>.Instance.OnAmbientFadeEnded -= OnFadeEnd;
            }
        }

        protected override void OnUpdate()
        {
        }
    }
}
