/*
 * Instantiates a character prefab at a resolved position with identity rotation. A condition
 * stored in DataStorage picks the furry or the human form, and the optional special prefabs
 * override the character's own ones. After each start, whether or not anything spawned,
 * ProximityToggle.actors is rebuilt from every EntityCharacter in the scene.
 */
using System;
using UnityEngine;

namespace SelveFen
{
	[Serializable]
	[SubActionNoWait]
	[SubActionGroup(SubActionGroup.Characters)]
	public class SubActionSpawnCharacter : SubAction
	{
		public InteractiveObjectCharacter	character;
		public string						customName		= string.Empty;
		public GameObject					specialHumanPrefab, specialFurryPrefab;

		public Vector3			targetPosition	= Vector3.zero;
		public UnityEngine.Object targetObject	= null;

		/// <summary>
		/// Holds the most recently spawned instance; each start overwrites it.
		/// </summary>
		GameObject clone;

		public override string GetName()
		{
			string n = character != null ? character.l_name : "NULL";
			return ("Spawn " + n + " at " + (customName != string.Empty ? customName : (targetObject != null ? targetObject.name : targetPosition.ToString())));
		}

		protected override void OnStart()
		{
			if (character != null)
			{
				// A true condition selects the furry form; a null special prefab falls back to the
				// character's default prefab.
				if(DataStorage.Instance.GetCondition(character.furryCheckCondition.parent, character.furryCheckCondition.condition) == true)
                {
					clone = MonoBehaviour.Instantiate(specialFurryPrefab == null ? character.furryPrefab : specialFurryPrefab, GetTeleportToPosition(), Quaternion.identity);
				}
                else
                {
					clone = MonoBehaviour.Instantiate(specialHumanPrefab == null ? character.humanPrefab : specialHumanPrefab, GetTeleportToPosition(), Quaternion.identity);
				}
				Debug.LogWarning("Spawned character!" + clone.ToString());
			}
			else
            {
				Debug.LogWarning("Trying to spawn NULL character!");
            }
            // Rebuilding the list after instantiation means the new instance is included.
            ProximityToggle.actors = UnityEngine.Object.FindObjectsOfType<EntityCharacter>();
			isEnded = true;
		}

		/// <summary>
		/// Resolves the spawn point. A hotspot, or the hotspot held by a GameObject's
		/// InteractiveObjectContainer, gives its position plus walkToOffset. Any other GameObject
		/// gives its own position, and otherwise targetPosition is used. For example, a hotspot at
		/// (2,0,5) with offset (0,0,-1) yields (2,0,4).
		/// </summary>
		public Vector3 GetTeleportToPosition()
		{
			if (targetObject)
			{
				InteractiveObjectHotspot hotspot = targetObject as InteractiveObjectHotspot;
				if (hotspot == null)
				{
					InteractiveObjectContainer container = (targetObject as GameObject).GetComponent<InteractiveObjectContainer>();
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
					if (targetObject as GameObject)
					{
						return (targetObject as GameObject).transform.position;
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
