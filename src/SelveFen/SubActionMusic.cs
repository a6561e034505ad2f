/*
 * Sends one music command (play, stop, pause or resume) for a clip to AudioSystem. When fading, it
 * waits for that clip's music fade event. OnStart issues the command, then either ends or
 * subscribes OnFadeEnded. OnFadeEnded picks the fade direction from the command and unsubscribes
 * on a match.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Audio)]
    public class SubActionMusic : SubAction
    {
        public AudioClip clip;
        public SoundActionExtended action = SoundActionExtended.Play;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isFade = true;
        public float fadeTime = AudioSystem.DEFAULT_FADE_TIME;

        public override string GetName()
        {
            return action.ToString() + " music:" + (clip != null ? clip.name : "NULL");
        }

        protected override void OnStart()
        {
            // A null clip skips every command, including those that take no clip, and the step
            // then ends below.
            if (clip != null)
            {
                if (action == SoundActionExtended.Play)
                {
                    MonoBehaviourSingleton<AudioSystem>.Instance.PlayMusic(clip, volume, isFade, AudioSystem.DEFAULT_FADE_TIME);
                }
                else if (action == SoundActionExtended.Stop)
                {
                    MonoBehaviourSingleton<AudioSystem>.Instance.StopMusic(isFade, fadeTime);
                }
                else if (action == SoundActionExtended.Pause)
                {
                    MonoBehaviourSingleton<AudioSystem>.Instance.PauseMusic(isFade, fadeTime);
                }
                else if (action == SoundActionExtended.Resume)
                {
                    MonoBehaviourSingleton<AudioSystem>.Instance.ResumeMusic(isFade, fadeTime);
                }
            }

            // Without fade or clip the step ends at once; otherwise it waits for the matching music
            // fade event.
            if (!isFade || clip == null)
                isEnded = true;
            else
                MonoBehaviourSingleton<AudioSystem>.Instance.OnMusicFadeEnded += OnFadeEnded;
        }

        private void OnFadeEnded(bool isIn, AudioClip clip)
        {
            // Play and Resume finish on a fade-in, while Stop and Pause finish on a fade-out. In
            // both cases the event's clip must equal this step's clip.
            if (action == SoundActionExtended.Play || action == SoundActionExtended.Resume)
            {
                if (isIn && clip == this.clip)
                {
                    isEnded = true;
                    // Unsubscribing inside the handler keeps a finished step from reacting to
                    // later music fades.
                    MonoBehaviourSingleton<AudioSystem>.Instance.OnMusicFadeEnded -= OnFadeEnded;
                }
            }
            else
            {
                // Example: a Pause step ignores a fade-in of its clip and ends on that clip's
                // fade-out.
                if (!isIn && clip == this.clip)
                {
                    isEnded = true;
                    MonoBehaviourSingleton<AudioSystem>.Instance.OnMusicFadeEnded -= OnFadeEnded;
                }
            }
        }

        protected override void OnUpdate()
        {
        }
    }
}
