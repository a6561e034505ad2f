/*
 * Finishes once the accumulated frame time reaches time seconds; a time of 0 finishes on the first
 * update. With time 1 at 60 fps, that is about 60 frames.
 */
using System;
using UnityEngine;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Other)]
	public class SubActionWait : SubAction
	{
		public float time = 1f;

		float currentTime = 0f;

		public override string GetName()
		{
			return ("Wait " + (time != 0f ? time + " seconds" : "one frame"));
		}

		protected override void OnStart()
		{
			currentTime = 0f;
		}

		protected override void OnUpdate()
		{
			currentTime += Time.deltaTime;
			if(currentTime >= time)
			{
				isEnded = true;
			}
		}
	}
}
