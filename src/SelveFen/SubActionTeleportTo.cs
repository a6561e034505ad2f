/*
 * Moves an object to a target point at once and finishes. It prefers the IMovable interface, found
 * on the object itself or among a GameObject's components, and otherwise writes transform.position
 * directly. GetTeleportToPosition picks the point from a hotspot, a container's hotspot, a
 * GameObject or a fixed position.
 */
using System;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Movement)]
	public class SubActionTeleportTo : SubAction
	{
		public UnityEngine.Object		movableObject;
		public string					customName		= string.Empty;

		public UnityEngine.Object		targetObject	= null;
		public UnityEngine.Vector3		targetPosition	= UnityEngine.Vector3.zero;

		public override string GetName()
		{
			// Characters are labelled by l_name; other objects use their Unity name.
			InteractiveObjectCharacter character = movableObject as InteractiveObjectCharacter;

			string n = character != null ? character.l_name : (movableObject != null ? movableObject.name : "NULL");
			return (n + " teleport to " + (customName != string.Empty ? customName : (targetObject != null ? targetObject.name : targetPosition.ToString())));
		}

		protected override void OnStart()
		{
			IMovable mov = movableObject as IMovable;
			if (mov == null)
			{
				// GetComponent accepts the interface type and returns null when no component
				// implements it.
				mov = (movableObject as UnityEngine.GameObject).GetComponent<IMovable>();
			}

			if (mov == null)
			{
				(movableObject as UnityEngine.GameObject).transform.position = GetTeleportToPosition();
			}
			else
			{
				mov.TeleportTo(GetTeleportToPosition());
			}
			isEnded = true;
		}

		/// <summary>
		/// The checks run in order: a hotspot, then a container's hotspot, then a GameObject's
		/// position, then targetPosition. For example, an unset targetObject with targetPosition
		/// (1,0,3) returns (1,0,3).
		/// </summary>
		public UnityEngine.Vector3 GetTeleportToPosition()
		{
			if (targetObject)
			{
				InteractiveObjectHotspot hotspot = targetObject as InteractiveObjectHotspot;
				if (hotspot == null)
				{
					InteractiveObjectContainer container = (targetObject as UnityEngine.GameObject).GetComponent<InteractiveObjectContainer>();
					if (container)
					{
						hotspot = container.GetInteractiveObject() as InteractiveObjectHotspot;
					}
				}

				if (hotspot)
				{
					return hotspot.walkToOffset + hotspot.transform.position;
				}
				else
				{
					if (targetObject as UnityEngine.GameObject)
					{
						return (targetObject as UnityEngine.GameObject).transform.position;
					}
					return targetPosition;
				}
			}
			return targetPosition;
		}

		protected override void OnUpdate()
		{
		}
	}
}
