/*
 * Plays all of the game's 2D audio from one persistent object. Music crossfades between two
 * AudioSources, up to four ambient loops share four pooled sources, each one-off effect gets its
 * own temporary source, and one-shots go through one shared source. The play, stop, pause and
 * resume calls only record a fade in parallel per-source arrays: a start volume, a target volume,
 * a duration and an elapsed timer. Update then advances every pending fade each frame, stops or
 * pauses a source whose fade-out ends, and raises the fade-ended callbacks. SaveMusic and
 * SaveBackground snapshot what is audibly playing so that LoadMusic and LoadBackground can restore
 * it later.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SelveFen
{
    public class AudioSystem : MonoBehaviourSingleton<AudioSystem>
    {
        /// <summary>
        /// Direction of a pending volume ramp; None means Update leaves that source's volume
        /// untouched.
        /// </summary>
        private enum Fade { None, FadeIn, FadeOut }

        /// <summary>
        /// Raised with the clip when an effect source ends, whether it finishes by itself in Update
        /// or is stopped by StopSound or StopAllSounds; it fires before the source is stopped and
        /// destroyed.
        /// </summary>
        public System.Action<AudioClip> OnSoundEnd;
        /// <summary>
        /// Raised once a music fade completes, with true for a fade-in and false for a fade-out,
        /// plus the clip that source held at that moment.
        /// </summary>
        public System.Action<bool, AudioClip> OnMusicFadeEnded;
        public System.Action<bool, AudioClip> OnAmbientFadeEnded;

        /// <summary>
        /// Fade length in seconds used when callers pass no fadeTime.
        /// </summary>
        public const float DEFAULT_FADE_TIME = 1f;

        /// <summary>
        /// Index, 0 or 1, of the music source that currently owns the music; PlayMusic flips it on
        /// each crossfade, and pause, resume, stop and save all act on this source.
        /// </summary>
        private int activeSourceMusic;

        /// <summary>
        /// The six music arrays are parallel: entry i of each describes sourceMusic[i], and a fade
        /// runs from the Source volume to the Target volume over the Time, with the Timer counting
        /// elapsed seconds.
        /// </summary>
        private AudioSource[] sourceMusic = new AudioSource[2];
        private float[] sourceMusicTargetVolumes = new float[2];
        private float[] sourceMusicSourceVolumes = new float[2];
        private Fade[] sourceMusicFades = new Fade[2];
        private float[] sourceMusicFadeTimes = new float[2];
        private float[] sourceMusicFadeTimers = new float[2];

        /// <summary>
        /// Four ambient slots, using the same parallel-array layout as music plus a start time per
        /// slot.
        /// </summary>
        private AudioSource[] sourceBackground = new AudioSource[4];
        private float[] sourceBackgroundTargetVolumes = new float[4];
        private float[] sourceBackgroundSourceVolumes = new float[4];
        private Fade[] sourceBackgroundFades = new Fade[4];
        private float[] sourceBackgroundFadeTimes = new float[4];
        private float[] sourceBackgroundFadeTimers = new float[4];
        /// <summary>
        /// Time.time at which each slot last started a clip; PlayAmbient takes the slot with the
        /// smallest value when all four are busy.
        /// </summary>
        private float[] sourceBackgroundAddTimes = new float[4];

        /// <summary>
        /// Temporary sources made by PlaySound; each one is destroyed and removed from the list
        /// once it is stopped or has finished.
        /// </summary>
        private List<AudioSource> sourceEffects = new List<AudioSource>();
        private AudioSource sourceOneShot;
        
        /// <summary>
        /// Snapshots written by SaveMusic and SaveBackground; a null clip means there is nothing to
        /// restore for that slot.
        /// </summary>
        private AudioClip savedMusic;
        private float savedMusicVolume;
        private AudioClip[] savedBackground = new AudioClip[4];
        private float[] savedBackgroundVolume = new float[4];

        /// <summary>
        /// Volume of the most recent PlayMusic call. ResumeMusic fades back up to it because
        /// PauseMusic has overwritten the stored target with 0.
        /// </summary>
        private float lastTargetMusicVolume = 1;

        /// <summary>
        /// Set by PauseMusic so that a finished music fade-out pauses the source instead of
        /// stopping it; PlayMusic, StopMusic and ResumeMusic clear it.
        /// </summary>
        private bool isPause;

        void Awake()
        {
            // Keeps this object and the audio sources added to it alive across scene loads, so
            // music and ambient carry on between scenes.
            DontDestroyOnLoad(this);

            // Sources start with a target of 1 and no fade; they stay silent until a Play call
            // gives them a clip.
            for (int i = 0; i < sourceMusic.Length; i++)
            {
                sourceMusic[i] = gameObject.AddComponent<AudioSource>();
                sourceMusic[i].playOnAwake = false;
                sourceMusic[i].spatialBlend = 0f; // 2D
                sourceMusicFades[i] = Fade.None;
                sourceMusicFadeTimes[i] = DEFAULT_FADE_TIME;
                sourceMusicFadeTimers[i] = 0f;
                sourceMusicTargetVolumes[i] = 1f;
                sourceMusicSourceVolumes[i] = 0f;
            }
            for (int i = 0; i < sourceBackground.Length; i++)
            {
                sourceBackground[i] = gameObject.AddComponent<AudioSource>();
                sourceBackground[i].playOnAwake = false;
                sourceBackground[i].spatialBlend = 0f; // 2D
                sourceBackgroundFades[i] = Fade.None;
                sourceBackgroundFadeTimes[i] = DEFAULT_FADE_TIME;
                sourceBackgroundFadeTimers[i] = 0f;
                sourceBackgroundTargetVolumes[i] = 1f;
                sourceBackgroundSourceVolumes[i] = 0f;
                sourceBackgroundAddTimes[i] = 0f;
            }
            // Shared source for PlayOneShot, on which many one-shots can overlap.
            sourceOneShot = gameObject.AddComponent<AudioSource>();
            sourceOneShot.spatialBlend = 0f; // 2D

            // Initialize saves.
            savedMusic = null;
            savedMusicVolume = 0f;
            for (int i = 0; i < savedBackground.Length; i++)
            {
                savedBackground[i] = null;
                savedBackgroundVolume[i] = 0f;
            }
        }

        #region OneShot sounds.
        // These sounds are played using sourceOneShot, and even if you stop them
        // the other sounds will not die.

        public void PlayClipOneShot(AudioClip clip, float volume)
        {
            // PlayOneShot layers the clip over whatever sourceOneShot is already playing, so
            // one-shots are never tracked, faded or reported through OnSoundEnd.
            sourceOneShot.PlayOneShot(clip, volume);
        }

        public void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            // Unity's static helper plays the clip on its own temporary positioned object,
            // independent of this component's sources and lists.
            AudioSource.PlayClipAtPoint(clip, position, volume);
        }

        #endregion

        #region Effects.
        // Explicitly called sounds are handled here.

        public void PlaySound(AudioClip clip, float volume, float pitch)
        {
            // A fresh source per call lets effects overlap and be stopped one by one; Update
            // removes it once it stops playing.
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.pitch = pitch;
            source.spatialBlend = 0f; // 2D
            source.Play();
            sourceEffects.Add(source);
        }

        /// <summary>
        /// Stops every tracked effect playing this clip, not just the first one found.
        /// </summary>
        public void StopSound(AudioClip clip)
        {
            // Walking backwards keeps the indexes still to be visited valid after RemoveAt shifts
            // later entries down.
            for (int i = sourceEffects.Count - 1; i >= 0; i--)
            {
                if (sourceEffects[i].clip == clip)
                {
                    if (OnSoundEnd != null)
                        OnSoundEnd.Invoke(clip);
                    sourceEffects[i].Stop();
                    Destroy(sourceEffects[i]);
                    sourceEffects.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Same as StopSound, but for every effect source regardless of its clip.
        /// </summary>
        public void StopAllSounds()
        {
            for (int i = sourceEffects.Count - 1; i >= 0; i--)
            {
                if (OnSoundEnd != null)
                    OnSoundEnd.Invoke(sourceEffects[i].clip);
                sourceEffects[i].Stop();
                Destroy(sourceEffects[i]);
                sourceEffects.RemoveAt(i);
            }
        }

        #endregion

        #region Music.

        /// <summary>
        /// Pausing is a fade-out whose completion in Update, while isPause is still set, calls
        /// Pause instead of Stop. When isFade is false, the timer starts at fadeTime, so the next
        /// Update jumps straight to volume 0. For example, a source at 0.8 with a fadeTime of 2
        /// reads 0.4 one second later.
        /// </summary>
        public void PauseMusic(bool isFade = true, float fadeTime = DEFAULT_FADE_TIME)
        {
            sourceMusicFades[activeSourceMusic] = Fade.FadeOut;
            sourceMusicFadeTimers[activeSourceMusic] = isFade ? 0f : fadeTime;
            sourceMusicFadeTimes[activeSourceMusic] = fadeTime;
            sourceMusicSourceVolumes[activeSourceMusic] = sourceMusic[activeSourceMusic].volume;
            sourceMusicTargetVolumes[activeSourceMusic] = 0f;

            isPause = true;
        }

        /// <summary>
        /// Fades the active source from its current volume back up to lastTargetMusicVolume;
        /// UnPause lets a paused source continue from where it stopped.
        /// </summary>
        public void ResumeMusic(bool isFade = true, float fadeTime = DEFAULT_FADE_TIME)
        {
            sourceMusicFades[activeSourceMusic] = Fade.FadeIn;
            sourceMusicFadeTimers[activeSourceMusic] = isFade ? 0f : fadeTime;
            sourceMusicFadeTimes[activeSourceMusic] = fadeTime;
            sourceMusicSourceVolumes[activeSourceMusic] = sourceMusic[activeSourceMusic].volume;
            sourceMusicTargetVolumes[activeSourceMusic] = lastTargetMusicVolume;

            sourceMusic[activeSourceMusic].UnPause();

            isPause = false;
        }

        /// <summary>
        /// Crossfades to clip: the active source fades out while the other source starts the clip
        /// at volume 0, fades in and becomes active. If the clip is already playing on the active
        /// source, only its volume is re-targeted from the current level, without a restart.
        /// </summary>
        public void PlayMusic(AudioClip clip, float volume, bool isFade = true, float fadeTime = DEFAULT_FADE_TIME)
        {
            // Unpause if playing.
            isPause = false;

            // If the wanted sound is already playing.
            if (sourceMusic[activeSourceMusic].clip == clip && sourceMusic[activeSourceMusic].isPlaying)
            {
                sourceMusicFades[activeSourceMusic] = Fade.FadeIn;
                sourceMusicFadeTimers[activeSourceMusic] = isFade ? 0f : fadeTime;
                sourceMusicFadeTimes[activeSourceMusic] = fadeTime;
                sourceMusicSourceVolumes[activeSourceMusic] = sourceMusic[activeSourceMusic].volume;
                sourceMusicTargetVolumes[activeSourceMusic] = volume;

                // Save last music volume.
                lastTargetMusicVolume = volume;

                return;
            }

            // Set the sound off.
            if (sourceMusic[activeSourceMusic].isPlaying && sourceMusicFades[activeSourceMusic] != Fade.FadeOut)
            {
                // Reached only when the active source is not already fading out; a source that is
                // already fading out keeps its original fade instead of restarting it from its
                // current volume.
                sourceMusicFades[activeSourceMusic] = Fade.FadeOut;
                sourceMusicFadeTimers[activeSourceMusic] = isFade ? 0f : fadeTime;
                sourceMusicFadeTimes[activeSourceMusic] = fadeTime;
                sourceMusicSourceVolumes[activeSourceMusic] = sourceMusic[activeSourceMusic].volume;
                sourceMusicTargetVolumes[activeSourceMusic] = 0f;
            }

            // Set the sound on.
            {
                // The inactive source is taken over even if it is still finishing an earlier
                // fade-out; its clip is replaced and played again from the beginning.
                int nextSourceMusic = (activeSourceMusic == 0 ? 1 : 0);
                sourceMusic[nextSourceMusic].clip = clip;
                sourceMusicFades[nextSourceMusic] = Fade.FadeIn;
                sourceMusicFadeTimers[nextSourceMusic] = isFade ? 0f : fadeTime;
                sourceMusicFadeTimes[nextSourceMusic] = fadeTime;
                sourceMusicSourceVolumes[nextSourceMusic] = 0f;
                sourceMusicTargetVolumes[nextSourceMusic] = volume;

                // Save last music volume.
                lastTargetMusicVolume = volume;
                
                // Volume is zeroed before Play so that the new clip does not sound at a leftover
                // level before the first Update runs.
                sourceMusic[nextSourceMusic].volume = 0f;
                sourceMusic[nextSourceMusic].Play();

                activeSourceMusic = nextSourceMusic;
            }
        }

        /// <summary>
        /// The source keeps playing until Update completes the fade-out and calls Stop; because
        /// isPause is cleared here, a pause that is in progress ends in Stop instead.
        /// </summary>
        public void StopMusic(bool isFade = true, float fadeTime = DEFAULT_FADE_TIME)
        {
            // Unpause if playing.
            isPause = false;

            // Set the sound off.
            sourceMusicFades[activeSourceMusic] = Fade.FadeOut;
            sourceMusicFadeTimers[activeSourceMusic] = isFade ? 0f : fadeTime;
            sourceMusicFadeTimes[activeSourceMusic] = fadeTime;
            sourceMusicSourceVolumes[activeSourceMusic] = sourceMusic[activeSourceMusic].volume;
            sourceMusicTargetVolumes[activeSourceMusic] = 0f;
        }
        #endregion

        #region Ambient

        /// <summary>
        /// Slots are chosen in this order: a slot already playing this clip is re-faded to the new
        /// volume without a restart; otherwise the first silent slot; otherwise the first slot
        /// fading out; otherwise the slot with the oldest start time. For example, with all four
        /// slots busy, none fading out, and start times 5, 2, 9 and 7, slot 1 is taken; on a tie
        /// the lower index wins because the comparison is strict.
        /// </summary>
        public void PlayAmbient(AudioClip clip, float volume, bool isFade = true, float fadeTime = DEFAULT_FADE_TIME)
        {
            int sourceIndex = -1;

            // Find the requested sound. if it's playing already, just return.
            for (int i = 0; i < sourceBackground.Length; i++)
            {
                if (sourceBackground[i].clip == clip && sourceBackground[i].isPlaying)
                {
                    sourceBackgroundFades[i] = Fade.FadeIn;
                    sourceBackgroundFadeTimers[i] = isFade ? 0f : fadeTime;
                    sourceBackgroundFadeTimes[i] = fadeTime;
                    sourceBackgroundSourceVolumes[i] = sourceBackground[i].volume;
                    sourceBackgroundTargetVolumes[i] = volume;

                    return;
                }

                // Oterwise, check and save the first empty source.
                if (sourceIndex == -1 && !sourceBackground[i].isPlaying)
                {
                    sourceIndex = i;
                }
            }

            // If there wasn't any empty sources, set the one that has been playing for the longest time to fade out,
            // and set it into the source.
            if (sourceIndex == -1)
            {
                // Starting at infinity means the first slot checked is always picked, so
                // sourceIndex is never still -1 after this loop.
                float minTime = float.PositiveInfinity;
                for (int i = 0; i < sourceBackground.Length; i++)
                {
                    // If we find one that's dying out already, just re-use that source.
                    if (sourceBackgroundFades[i] == Fade.FadeOut)
                    {
                        sourceIndex = i;
                        break;
                    }
                    // Otherwise, check which has been playing for the longest time.
                    if (minTime > sourceBackgroundAddTimes[i])
                    {
                        sourceIndex = i;
                        minTime = sourceBackgroundAddTimes[i];
                    }
                }
            }

            // We found the correct source at this point.
            sourceBackground[sourceIndex].clip = clip;
            // A reused busy slot has its old clip cut off at once rather than faded, because the
            // same source now plays the new clip from volume 0.
            sourceBackgroundFades[sourceIndex] = Fade.FadeIn;
            sourceBackgroundFadeTimers[sourceIndex] = isFade ? 0f : fadeTime;
            sourceBackgroundFadeTimes[sourceIndex] = fadeTime;
            sourceBackgroundSourceVolumes[sourceIndex] = 0f;
            sourceBackgroundTargetVolumes[sourceIndex] = volume;

            sourceBackground[sourceIndex].volume = 0f;
            // Records the start time that a later PlayAmbient compares to find the oldest slot.
            sourceBackgroundAddTimes[sourceIndex] = Time.time;
            sourceBackground[sourceIndex].Play();
        }

        /// <summary>
        /// Every slot gets a fade-out, including silent ones; their Stop at the end of the fade is
        /// inaudible, but OnAmbientFadeEnded still fires for each of them.
        /// </summary>
        public void StopAllAmbient(bool isFade = true, float fadeTime = DEFAULT_FADE_TIME)
        {
            for (int i = 0; i < sourceBackground.Length; i++)
            {
                // Set the sound off.
                sourceBackgroundFades[i] = Fade.FadeOut;
                sourceBackgroundFadeTimers[i] = isFade ? 0f : fadeTime;
                sourceBackgroundFadeTimes[i] = fadeTime;
                sourceBackgroundSourceVolumes[i] = sourceBackground[i].volume;
                sourceBackgroundTargetVolumes[i] = 0f;
            }
        }

        /// <summary>
        /// Only the first slot holding this clip is faded. The match does not check isPlaying, so a
        /// stopped slot that still holds the clip can be the one chosen. A warning is logged when
        /// no slot holds the clip.
        /// </summary>
        public void StopAmbient(AudioClip clip, bool isFade = true, float fadeTime = DEFAULT_FADE_TIME)
        {
            for (int i = 0; i < sourceBackground.Length; i++)
            {
                if (sourceBackground[i].clip == clip)
                {
                    // Set the sound off.
                    sourceBackgroundFades[i] = Fade.FadeOut;
                    sourceBackgroundFadeTimers[i] = isFade ? 0f : fadeTime;
                    sourceBackgroundFadeTimes[i] = fadeTime;
                    sourceBackgroundSourceVolumes[i] = sourceBackground[i].volume;
                    sourceBackgroundTargetVolumes[i] = 0f;
                    return;
                }
            }
            Debug.LogWarning("Tried to stop ambient sound which doesn't exist: " + (clip == null ? "NULL" : clip.name));
        }

        #endregion


        public void SaveMusic()
        {
            // Music that is fading out counts as stopped, so a later LoadMusic stops the music
            // rather than bringing back a track that was on its way out. The saved volume is the
            // fade target, not the momentary volume.
            if (sourceMusic[activeSourceMusic].isPlaying && sourceMusicFades[activeSourceMusic] != Fade.FadeOut)
            {
                savedMusic = sourceMusic[activeSourceMusic].clip;
                savedMusicVolume = sourceMusicTargetVolumes[activeSourceMusic];
            }
            else
            {
                savedMusic = null;
                savedMusicVolume = 0f;
            }
        }

        /// <summary>
        /// Restores the snapshot through the normal crossfade path; an empty snapshot fades the
        /// current music out instead.
        /// </summary>
        public void LoadMusic(bool isFade = true, float fadeTime = DEFAULT_FADE_TIME)
        {
            if (savedMusic != null)
            {
                PlayMusic(savedMusic, savedMusicVolume, isFade, fadeTime);
            }
            else
            {
                StopMusic(isFade, fadeTime);
            }
        }

        /// <summary>
        /// Snapshots are kept per slot index. A slot that is silent or fading out saves null, and
        /// its saved volume keeps whatever value it held before.
        /// </summary>
        public void SaveBackground()
        {
            for (int i = 0; i < sourceBackground.Length; i++)
            {
                if (sourceBackground[i].isPlaying && sourceBackgroundFades[i] != Fade.FadeOut)
                {
                    savedBackground[i] = sourceBackground[i].clip;
                    savedBackgroundVolume[i] = sourceBackgroundTargetVolumes[i];
                }
                else
                {
                    savedBackground[i] = null;
                }
            }
        }

        public void LoadBackground(bool isFade = true, float fadeTime = DEFAULT_FADE_TIME)
        {
            // Fade out everything since filling the sources back doesn't work too well.
            StopAllAmbient(isFade, fadeTime);

            // Every slot is now fading out but still playing. A saved clip that is still audible
            // is therefore found by PlayAmbient and faded back in, not restarted; these go first,
            // then the others take a silent or fading-out slot. Running StopAllAmbient after this
            // loop would undo these fade-ins.
            for (int pass = 0; pass < 2; pass++)
            {
                for (int i = 0; i < sourceBackground.Length; i++)
                {
                    if (savedBackground[i] != null && System.Array.Exists(sourceBackground, source => source.clip == savedBackground[i] && source.isPlaying) == (pass == 0))
                    {
                        PlayAmbient(savedBackground[i], savedBackgroundVolume[i], isFade, fadeTime);
                    }
                }
            }
        }


        public void Update()
        {
            // Check the sound sources that are not playing.
            for (int i = sourceEffects.Count - 1; i >= 0; i--)
            {
                if (!sourceEffects[i].isPlaying)
                {
                    if (OnSoundEnd != null)
                        OnSoundEnd.Invoke(sourceEffects[i].clip);
                    Destroy(sourceEffects[i]);
                    sourceEffects.RemoveAt(i);
                }
            }

            #region MUSIC
            // For music, always just fade in/out.
            for (int i = 0; i < sourceMusic.Length; i++)
            {
                if (sourceMusicFades[i] != Fade.None)
                {
                    sourceMusicFadeTimers[i] += Time.deltaTime;

                    // The elapsed fraction is clamped to 0..1 and used for interpolation. For
                    // example, fading from 0.8 to 0 over 1 second, after 0.25 s the fraction is
                    // 0.25 and the volume is 0.6; once the timer reaches the fade time, the volume
                    // sits exactly at the target.
                    sourceMusic[i].volume = Mathf.Lerp(sourceMusicSourceVolumes[i], sourceMusicTargetVolumes[i], Mathf.Min(1f, Mathf.Max(0f, sourceMusicFadeTimers[i] / sourceMusicFadeTimes[i])));
                    if (sourceMusicFadeTimers[i] >= sourceMusicFadeTimes[i])
                    {
                        Fade endedFade = sourceMusicFades[i];
                        var clip = sourceMusic[i].clip;
                        if (sourceMusicFades[i] == Fade.FadeOut)
                        {
                            // isPause is read at the moment the fade ends, so a PlayMusic or
                            // StopMusic call between PauseMusic and the end of the fade turns the
                            // pause into a stop.
                            if (isPause)
                            {
                                sourceMusic[i].Pause();
                            }
                            else
                            {
                                sourceMusic[i].Stop();
                            }
                        }
                        // Clearing the fade before the callback means that a handler which starts
                        // a new fade on this source is not overwritten.
                        sourceMusicFades[i] = Fade.None;

                        if (OnMusicFadeEnded != null)
                            OnMusicFadeEnded.Invoke((endedFade == Fade.FadeIn) ? true : false, clip);
                    }
                }
            }
            #endregion

            #region AMBIENT

            for (int i = 0; i < sourceBackground.Length; i++)
            {
                if (sourceBackgroundFades[i] != Fade.None)
                {
                    sourceBackgroundFadeTimers[i] += Time.deltaTime;

                    // Same interpolation as for music; an ambient fade-out always ends in Stop,
                    // because ambient has no pause state.
                    sourceBackground[i].volume = Mathf.Lerp(sourceBackgroundSourceVolumes[i], sourceBackgroundTargetVolumes[i], Mathf.Min(1f, Mathf.Max(0f, sourceBackgroundFadeTimers[i] / sourceBackgroundFadeTimes[i])));
                    if (sourceBackgroundFadeTimers[i] >= sourceBackgroundFadeTimes[i])
                    {
                        Fade endedFade = sourceBackgroundFades[i];
                        var clip = sourceBackground[i].clip;
                        if (sourceBackgroundFades[i] == Fade.FadeOut)
                        {
                            sourceBackground[i].Stop();
                        }
                        sourceBackgroundFades[i] = Fade.None;

                        if (OnAmbientFadeEnded != null)
                            OnAmbientFadeEnded.Invoke((endedFade == Fade.FadeIn) ? true : false, clip);
                    }
                }
            }

            #endregion
        }
    }
}
