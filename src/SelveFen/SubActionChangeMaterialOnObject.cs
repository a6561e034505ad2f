/*
 * Swaps the material on the target's MeshRenderer and finishes in the same start call; if the
 * target or the new material is unset, nothing changes.
 */
using System;
using UnityEngine;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Other)]
	public class SubActionChangeMaterialOnObject : SubAction
	{
		public GameObject target;
		public Material newMaterial;

		public override string GetName()
		{
			if(target != null)
            {
				return "Change material in: " + target.name;
			}
			return "Change material in: NONE";
		}

		protected override void OnStart()
		{
			if (newMaterial != null && target != null)
            {
				MeshRenderer mr = target.GetComponent<MeshRenderer>();
				mr.material = newMaterial;
			}
			isEnded = true;
		}

		protected override void OnUpdate()
		{
		}
	}
}
