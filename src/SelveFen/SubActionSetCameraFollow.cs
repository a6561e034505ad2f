/*
 * Makes the CinemachineSwitcher singleton follow the chosen character and finishes at once; with
 * no character set, it only finishes.
 */
using System;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Characters)]
	[SubActionNoWait]
	public class SubActionSetCameraFollow : SubAction
	{
		public InteractiveObjectCharacter	character;

		public override string GetName()
		{
			return "Set " + (character != null ? character.l_name : "NULL") + " as followed actor";
		}

		protected override void OnStart()
		{
			if(character != null)
			{
				MonoBehaviourSingleton<CinemachineSwitcher>.Instance.SetFollowActor(character);
			}
			isEnded = true;
		}

		protected override void OnUpdate()
		{
		}
	}
}
