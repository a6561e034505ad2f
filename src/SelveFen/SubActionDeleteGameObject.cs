/*
 * Destroys the chosen GameObject, then finishes in the same call; a null object is skipped.
 */
using System;
using UnityEngine;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Scene)]
	[SubActionNoWait]
	public class SubActionDeleteGameObject : SubAction
	{
		public GameObject chosenObject;
		public bool isImmediate; 

		public override string GetName()
		{
			return "Delete " + (chosenObject != null ? chosenObject.name : "NULL") + " GameObject";
		}

		protected override void OnStart()
		{
			if (chosenObject != null)
			{
				// DestroyImmediate removes the object before returning, while Destroy defers
				// removal to the end of the current frame.
				if (isImmediate) { 
					GameObject.DestroyImmediate(chosenObject);
				} else

				{
					GameObject.Destroy(chosenObject);
				}
			}
			isEnded = true;
		}

		protected override void OnUpdate()
		{
		}
	}
}
