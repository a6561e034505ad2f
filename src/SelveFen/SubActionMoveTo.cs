/*
 * Walks a movable object to a target point, or teleports it there. OnStart gets an IMovable from
 * movableObject, either the object itself or a component of it when it is a GameObject. With
 * isInstant, TeleportTo runs and the step ends at once. Otherwise OnStop is subscribed to
 * OnStopMove before MoveTo starts, so isEnded comes from that event. GetMoveToPosition computes
 * the destination, and OnStop unsubscribes so later moves of the same object no longer reach this
 * step.
 */
using UnityEngine;
using System;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Movement)]
    public class SubActionMoveTo : SubAction
    {
        public UnityEngine.Object movableObject;

        public bool isSlowDownAtEnd, isInstant;

        public string customName = string.Empty;

        public UnityEngine.Object targetObject;

        public bool forceLine;

        public Vector3 targetPosition = Vector3.zero;

        public override string GetName()
        {
            InteractiveObjectCharacter interactiveObject = movableObject as InteractiveObjectCharacter;

            var name = (interactiveObject != null ? interactiveObject.l_name : (movableObject != null ? movableObject.name : "NULL"));

            // customName, when not empty, replaces the target's name in the label only and has no
            // effect on movement.
            return name + " move to " + (customName != string.Empty ? customName : (targetObject != null ? targetObject.name : targetPosition.ToString()));
        }

        protected override void OnStart()
        {
            IMovable movable = movableObject as IMovable;

            if (movable == null)
            {
                // Only a GameObject reference is searched for an IMovable component; any other
                // object type gives null here.
                movable = (movableObject as GameObject)?.GetComponent<IMovable>();
            }

            if (movable != null)
            {
                if (isInstant)
                {
                    movable.TeleportTo(GetMoveToPosition());
                    isEnded = true;
                }
                else
                {
                    // Subscribing before MoveTo means a stop raised inside MoveTo itself still
                    // reaches OnStop.
                    movable.OnStopMove += OnStop;
                    movable.MoveTo(GetMoveToPosition(), isSlowDownAtEnd, forceLine);
                }
            }
            else
            {
                // Without an IMovable nothing moves and the step ends at once.
                isEnded = true;
            }
        }

        /// <summary>
        /// Resolves the target in this order: a hotspot (directly, or as the interactive object of
        /// a GameObject's InteractiveObjectContainer) gives its position plus walkToOffset, for
        /// example (2,0,5) plus (0,0,-1) gives (2,0,4). Next come a character's position, then a
        /// GameObject's position. Any other object kind, such as a Transform, and an empty
        /// targetObject both fall back to targetPosition.
        /// </summary>
        public Vector3 GetMoveToPosition()
        {
            if (targetObject != null)
            {
                InteractiveObjectHotspot hotspot = targetObject as InteractiveObjectHotspot;

                if (hotspot == null)
                {
                    InteractiveObjectContainer container = (targetObject as GameObject)?.GetComponent<InteractiveObjectContainer>();

                    if (container != null)
                    {
                        hotspot = container.GetInteractiveObject() as InteractiveObjectHotspot;
                    }
                }

                if (hotspot != null)
                {
                    return hotspot.walkToOffset + hotspot.transform.position;
                }
                else
                {
                    // OBJECT CHARACTER
                    if ((targetObject as InteractiveObjectCharacter) != null)
                    {
                        return (targetObject as InteractiveObjectCharacter).transform.position;
                    }

                    if ((targetObject as GameObject) != null)
                    {
                        return (targetObject as GameObject).transform.position;
                    }

                    return targetPosition;
                }
            }
            else
            {
                return targetPosition;
            }
        }

        protected void OnStop()
        {
            IMovable movable = movableObject as IMovable;

            if (movable == null)
            {
                // OnStop repeats OnStart's lookup, so the handler is removed from the same movable
                // it was added to.
                movable = (movableObject as GameObject).GetComponent<IMovable>();
            }

            movable.OnStopMove -= OnStop;

            isEnded = true;
        }

        protected override void OnUpdate()
        {

        }
    }
}
