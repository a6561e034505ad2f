/*
 * Activates or deactivates the chosen GameObject with SetActive and finishes in the same call; the
 * default operation is Disable.
 */
using System;
using UnityEngine;

namespace SelveFen
{
	[Serializable]
	[SubActionNoWait]
	[SubActionGroup(SubActionGroup.Scene)]
	public class SubActionSetEnabled : SubAction
	{
		public enum EnabledType
		{
			Enable,
			Disable
		}
		public EnabledType	enabledType =	EnabledType.Disable;

		public GameObject	chosenObject;

		public override string GetName()
		{
			return enabledType.ToString() + " " + (chosenObject != null ? chosenObject.name : "NULL") + " GameObject";
		}

		protected override void OnStart()
		{
			if (chosenObject != null)
			{
				// SetActive receives true only for Enable, so Disable hides the object together
				// with its children.
				chosenObject.SetActive(enabledType == EnabledType.Enable);
				Debug.Log("Disabled" + chosenObject.name);
			}
			else
            {
				Debug.Log("Something went terribly wrong");
			}
			isEnded = true;
		}

		protected override void OnUpdate()
		{
		}
	}
}
