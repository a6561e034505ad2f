/*
 * Reports characters entering and leaving a box-collider region to InteractiveSystem. Its region
 * object is created on first request, bound to the collider and given an "Enabled" condition whose
 * reference goes to the required ConditionalHotspotDisabler. Trigger and collision callbacks both
 * report. Each looks for an EntityCharacter on the other object or its children and ignores
 * objects without one.
 */
using UnityEngine;

namespace SelveFen
{
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(ConditionalHotspotDisabler))]
    public class InteractiveEntityRegion : InteractiveObjectContainer
    {
        [SerializeField]
        private InteractiveObjectRegion regionObject;

        public override InteractiveObject GetInteractiveObject()
        {
            if (regionObject == null)
            {
                regionObject = (InteractiveObjectRegion)ScriptableObject.CreateInstance(typeof(InteractiveObjectRegion));
                // GetComponent finds the required BoxCollider and stores it on the region object.
                regionObject.region = GetComponent<Collider>();


                Condition condition = new Condition("Enabled", true);
                regionObject.initialConditions.Add(condition);

                ConditionReference cReference = new ConditionReference();
                cReference.condition = condition;
                cReference.parent = regionObject;

                GetComponent<ConditionalHotspotDisabler>().conditionReference = cReference;
            }

            return regionObject;
        }

        public void OnTriggerEnter(Collider other)
        {
            // The callbacks pass the regionObject field directly, so it holds a value only once
            // GetInteractiveObject has run or a region has been assigned.
            EntityCharacter character = other.gameObject.GetComponentInChildren<EntityCharacter>();

            if (character != null)
            {
                InteractiveSystem.Instance.RegionEnter(regionObject, character.GetInteractiveObject() as InteractiveObjectCharacter);
            }
        }

        public void OnTriggerExit(Collider other)
        {
            EntityCharacter character = other.gameObject.GetComponentInChildren<EntityCharacter>();

            if (character != null)
            {
                InteractiveSystem.Instance.RegionExit(regionObject, character.GetInteractiveObject() as InteractiveObjectCharacter);
            }
        }

        /// <summary>
        /// Unity raises these instead of the trigger callbacks when neither collider is a trigger,
        /// so each contact reports through only one pair.
        /// </summary>
        public void OnCollisionEnter(Collision hit)
        {
            EntityCharacter character = hit.gameObject.GetComponentInChildren<EntityCharacter>();

            if (character != null)
            {
                InteractiveSystem.Instance.RegionEnter(regionObject, character.GetInteractiveObject() as InteractiveObjectCharacter);
            }
        }

        public void OnCollisionExit(Collision hit)
        {
            EntityCharacter character = hit.gameObject.GetComponentInChildren<EntityCharacter>();

            if (character != null)
            {
                InteractiveSystem.Instance.RegionExit(regionObject, character.GetInteractiveObject() as InteractiveObjectCharacter);
            }
        }
    }
}
