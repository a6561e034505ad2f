/*
 * Sets how the PlayableDirector behaves at the timeline's end through extrapolationMode, then
 * finishes at once.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Timeline)]
	[SubActionNoWait]
	public class SubActionSetWrapModeInDirector : SubAction
	{
		public PlayableDirector		playableDirector;
		public DirectorWrapMode		wrapMode = DirectorWrapMode.None;

		public override string GetName()
		{
			return wrapMode.ToString() + " " + (playableDirector != null ? playableDirector.name : "NULL") + " GameObject";
		}

		protected override void OnStart()
		{
			// Unity's bool conversion treats both a null director and a destroyed one as false.
			if (playableDirector)
			{
				playableDirector.extrapolationMode = wrapMode;
			}
			isEnded = true;
		}

		protected override void OnUpdate()
		{
		}
	}
}
