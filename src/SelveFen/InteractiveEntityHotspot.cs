/*
 * Owns a hotspot interactive object and lets other code move it. On first request it creates the
 * hotspot at runtime with an "Enabled" condition and hands a reference to that condition to the
 * required ConditionalHotspotDisabler, so the hotspot can be switched by condition. Enabling or
 * disabling the component toggles the hotspot's isActive flag. As IMovable it glides toward a
 * target at a fixed speed in Update and raises OnStopMove on arrival, while rotation and teleport
 * are immediate.
 */
using System;

using UnityEngine;

namespace SelveFen
{
    [RequireComponent(typeof(ConditionalHotspotDisabler))]
    public class InteractiveEntityHotspot : InteractiveObjectContainer, IMovable
    {
        [SerializeField]
        private InteractiveObjectHotspot hotspotObject;
        public bool updateDynamically;

        private Vector3 targetPosition;
        private bool isMoving = false;
        public event System.Action OnStopMove;

        public void Awake()
        {
            targetPosition = transform.position;
        }

        public void OnEnable()
        {
            // This call is made for its side effect of creating hotspotObject if it is missing, so
            // the next line has an object to flag.
            GetInteractiveObject();
            hotspotObject.isActive = true;
        }

        public void OnDisable()
        {
            hotspotObject.isActive = false;
        }

        public override InteractiveObject GetInteractiveObject()
        {
            if (hotspotObject == null)
            {
                // The hotspot is created lazily so it works without an assigned one, and its
                // "Enabled" condition starts true.
                hotspotObject = (InteractiveObjectHotspot)ScriptableObject.CreateInstance(typeof(InteractiveObjectHotspot));

                Condition condition = new Condition("Enabled", true);
                hotspotObject.initialConditions.Add(condition);

                ConditionReference cReference = new ConditionReference();
                cReference.condition = condition;
                cReference.parent = hotspotObject;

                // This replaces any primary reference set on the disabler in the inspector.
                GetComponent<ConditionalHotspotDisabler>().conditionReference = cReference;
                hotspotObject.transform = transform;
            }

            return hotspotObject;
        }

        public void Update()
        {
            if (isMoving && transform.position != targetPosition)
            {
                // The speed is 10 units per second; at 60 fps each frame moves about 0.167 units.
                float moveValue = 10 * Time.deltaTime;
                Vector3 difference = targetPosition - transform.position;

                // The final step snaps exactly onto the target instead of overshooting, and only
                // then fires OnStopMove.
                if (difference.magnitude <= moveValue)
                {
                    transform.position += difference;

                    isMoving = false;

                    if (OnStopMove != null)
                    {
                        OnStopMove();
                    }
                }
                else
                {
                    transform.position += difference.normalized * moveValue;
                }
            }
        }

        public void OnDrawGizmosSelected()
        {
            // This makes sure hotspotObject exists in the editor before its offsets are read.
            GetInteractiveObject();

            Gizmos.color = Color.red;
            Gizmos.DrawSphere(transform.position + hotspotObject.walkToOffset, 0.5f);
            Gizmos.DrawWireSphere(transform.position + hotspotObject.walkToOffset, 0.5f);

            Gizmos.color = Color.green;
            Gizmos.DrawSphere(transform.position + hotspotObject.lookAtOffset, 0.15f);
            Gizmos.DrawWireSphere(transform.position + hotspotObject.lookAtOffset, 0.15f);
        }

        public void MoveTo(Vector3 targetPosition, bool isSlowDownAtEnd, bool forceLine)
        {
            this.targetPosition = targetPosition;
            // Movement begins on the next Update at constant speed.
            isMoving = true;
        }

        public void RotateTo(Vector3 targetDirection, bool isInstant)
        {
            transform.rotation = Quaternion.LookRotation(targetDirection);
        }

        /// <summary>
        /// Teleporting leaves targetPosition and isMoving untouched, so a move in progress
        /// continues from the new spot.
        /// </summary>
        public void TeleportTo(Vector3 targetPosition)
        {
            transform.position = targetPosition;
        }

        public Vector3 GetPosition()
        {
            return transform.position;
        }

        public Transform GetTransform()
        {
            return transform;
        }
    }
}
