/*
 * Tells the CinemachineSwitcher singleton to end its current camera transition and finishes on the
 * same start call.
 */
using System;
using UnityEngine;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Scene)]
	[SubActionNoWait]
	public class SubActionForceTransitionEnd : SubAction
	{
		public override string GetName()
		{
			return "Force transition end";
		}

		protected override void OnStart()
		{
			MonoBehaviourSingleton<CinemachineSwitcher>.Instance.ForceTransitionEnd();
			isEnded = true;
		}

		protected override void OnUpdate()
		{
		}
	}
}
