/*
 * Assigns a TimelineAsset to a PlayableDirector without starting playback and finishes at once;
 * nothing changes unless both references are set.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Timeline)]
	[SubActionNoWait]
	public class SubActionSetPlayableAssetToDirector : SubAction
	{
		public PlayableDirector	playableDirector;
		public TimelineAsset	playableAsset;

		public override string GetName()
		{
			 if (this.playableDirector == null || this.playableAsset == null)
                return "NULL...";
            // No separator is added, so a director named Intro and an asset named Scene1 read
            // "IntroSET Scene1".
            return playableDirector.name+"SET "+playableAsset.name;
        }

        protected override void OnStart()
        {
            if (playableDirector != null && playableAsset != null)
            {
                playableDirector.playableAsset = this.playableAsset;
            }
			isEnded = true;
		}

		protected override void OnUpdate()
		{
		}
	}
}
