/*
 * Starts the director's timeline and finishes immediately, without waiting for playback to
 * complete; an unset director only finishes.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Timeline)]
	public class SubActionTimeline : SubAction
	{
		public PlayableDirector	playable;

		public override string GetName()
		{
			if (playable == null)
				return "Play timeline...";
			return "Play timeline " + playable.name;
		}

		protected override void OnStart()
		{
			if (playable != null)
			{
				playable.Play();
			}
			isEnded = true;
		}

		protected override void OnUpdate()
		{
		}
	}
}
