/*
 * Plays one of several TimelineAssets on a director, chosen by WhichTimeline, and finishes without
 * waiting for it to end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Timeline)]
	public class SubActionTimelineController : SubAction
	{
		public PlayableDirector				playableDirector;
		public List<TimelineAsset>			timelines;
		public int							WhichTimeline;
		public override string GetName()
		{
			 if (this.playableDirector == null || this.timelines == null)
                return "NULL...";
            return playableDirector.name+" PLAY "+WhichTimeline+" TIMELINE ";
        }

        /// <summary>
        /// Plays whatever asset the director already holds.
        /// </summary>
        public void Play()
        {
            playableDirector.Play();
        }

		protected override void OnStart()
		{
            PlayFromTimelines(WhichTimeline);
            isEnded = true;
        }

		protected override void OnUpdate()
		{
		}
        /// <summary>
        /// An index at or beyond Count falls back to the last timeline, so with 3 timelines, index
        /// 5 plays timelines[2]. Play(asset) sets the asset on the director before playing.
        /// </summary>
        public void PlayFromTimelines(int index)
        {
            TimelineAsset timeLine;
            if (timelines.Count <= index)
            {
                timeLine = timelines[timelines.Count - 1];
            }
            else
            {
                timeLine = timelines[index];
            }
            playableDirector.Play(timeLine);
        }  
    }
}
