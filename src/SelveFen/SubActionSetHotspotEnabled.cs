/*
 * Calls OnEnable or OnDisable directly on the object's InteractiveEntityHotspot, rather than
 * toggling the component's enabled flag, and then finishes. A null object is skipped.
 */
using System;
using UnityEngine;

namespace SelveFen
{
	[Serializable]
	[SubActionNoWait]
	[SubActionGroup(SubActionGroup.Scene)]
	public class SubActionSetHotspotEnabled : SubAction
	{
		public enum EnabledType
		{
			Enable,
			Disable
		}
		public EnabledType	enabledType =	EnabledType.Enable;

		public GameObject	hotspotObject;

		/// <summary>
		/// This is a plain method, not a constructor, because its name differs from the class;
		/// calling it switches the operation to Disable.
		/// </summary>
		public void SubActionSetEnabled()
        {
			enabledType = EnabledType.Disable;
        }

		public override string GetName()
		{
			return enabledType.ToString() + " " + (hotspotObject != null ? hotspotObject.name : "NULL") + " EntityHotspot";
		}

		protected override void OnStart()
		{
			if (hotspotObject != null)
			{
				switch (enabledType)
				{
					case EnabledType.Enable:
						hotspotObject.GetComponent<InteractiveEntityHotspot>().OnEnable();
						break;
					case EnabledType.Disable:
						hotspotObject.GetComponent<InteractiveEntityHotspot>().OnDisable();
						break;
				}
			}
			isEnded = true;
		}

		protected override void OnUpdate()
		{
		}
	}
}
