/*
 * Finds an active GameObject whose name equals customName, destroys it and finishes.
 * GameObject.Find sees only active objects, and the result is stored in findObject.
 */
using System;
using UnityEngine;

namespace SelveFen
{
	[Serializable]
	[SubActionNoWait()]
	[SubActionGroup(SubActionGroup.Characters)]
	public class SubActionUnspawnCharacter : SubAction
	{
		public GameObject findObject;
		public string customName = string.Empty;

		public override string GetName()
		{
			return "Unspawn " + (customName != null ? customName : "NULL");
		}

		protected override void OnStart()
		{
			findObject = GameObject.Find(customName);
			MonoBehaviour.Destroy(findObject);
			Debug.Log("Unspawn object: " + findObject);
			isEnded = true;
		}

		protected override void OnUpdate()
		{
		}
	}
}
