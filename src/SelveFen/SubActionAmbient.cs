/*
 * Starts or stops one ambient clip through the shared AudioSystem. When fading, it keeps the step
 * open until that clip's fade finishes. OnStart issues the play or stop call, then either ends at
 * once or subscribes OnFadeEnded to the ambient fade event. OnFadeEnded ends the step and
 * unsubscribes when the reported clip matches.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Audio)]
    public class SubActionAmbient : SubAction
    {
        public AudioClip clip;
        public SoundActionSimple action = SoundActionSimple.Play;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isFade = true;
        public float fadeTime = AudioSystem.DEFAULT_FADE_TIME;

        public override string GetName()
        {
            return action.ToString() + " ambient:" + (clip != null ? clip.name : "NULL");
        }

        protected override void OnStart()
        {
            if (clip != null)
            {
                if (action == SoundActionSimple.Play)
                {
                    MonoBehaviourSingleton<AudioSystem>.Instance.PlayAmbient(clip, volume, isFade, fadeTime);
                }
                else
                {
                    MonoBehaviourSingleton<AudioSystem>.Instance.StopAmbient(clip, isFade, fadeTime);
                }
            }

            // A null clip issues no call, so the step ends here instead of waiting for a fade.
            if (!isFade || clip == null)
                isEnded = true;
            else
                MonoBehaviourSingleton<AudioSystem>.Instance.OnAmbientFadeEnded += OnFadeEnded;
        }

        private void OnFadeEnded(bool isIn, AudioClip clip)
        {
            // Either fade direction ends the step as long as the clip matches, so one handler
            // serves both play and stop.
            if (clip == this.clip)
            {
                isEnded = true;
                MonoBehaviourSingleton<AudioSystem>.Instance.OnAmbientFadeEnded -= OnFadeEnded;
            }
        }

        protected override void OnUpdate()
        {
        }
    }
}
