/*
 * Note step: its label shows the comment in upper case between block marks, and on start it logs
 * the text and finishes.
 */
using System;
using UnityEngine;

namespace SelveFen
{
	[SubActionGroup(SubActionGroup.Other), SubActionNoWait]
	public class SubActionComment : SubAction
	{
		public string comment = string.Empty;

		public override string GetName()
		{
			return "█ " + comment.ToUpper() + " █";
		}

		protected override void OnStart()
		{
			Debug.Log(comment);
			isEnded = true;
		}

		protected override void OnUpdate()
		{
		}
	}
}
