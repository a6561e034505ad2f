using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Movement)]
    public class SubActionRotateTo : SubAction
    {
        /// <summary>
        /// Turns a movable object to face a point. GetRotateToPosition picks that point and OnStart
        /// hands it to IMovable.RotateTo. OnStop detaches itself from OnStopMove before setting
        /// isEnded.
        /// </summary>
        public UnityEngine.Object movableObject;

        public Vector3 targetPosition;

        public UnityEngine.Object targetObject;

        public bool isInstant;

        public string customName = string.Empty;

        public override string GetName()
        {
            InteractiveObjectCharacter interactiveObject = movableObject as InteractiveObjectCharacter;

            var name = (interactiveObject != null ? interactiveObject.l_name : (movableObject != null ? movableObject.name : "NULL"));

            return name + " rotate to " + (customName != string.Empty ? customName : (targetObject != null ? targetObject.name : targetPosition.ToString()));
        }

        /// <summary>
        /// Same movable lookup as SubActionMoveTo. Without a movable the step ends at once;
        /// otherwise isEnded is set only in OnStop, so even an instant rotation waits for OnStopMove.
        /// </summary>
        protected override void OnStart()
        {
            IMovable movable = movableObject as IMovable;

            // The GameObject check makes an object that is neither IMovable nor a GameObject give
            // null rather than throw.
            if (movable == null && (movableObject as GameObject) != null)
            {
                movable = (movableObject as GameObject).GetComponent<IMovable>();
            }

            if (movable != null)
            {
                // The handler is attached before RotateTo, so a stop raised during that call still
                // reaches OnStop.
                movable.OnStopMove += OnStop;
                movable.RotateTo(GetRotateToPosition(), isInstant);
            }
            else
            {
                isEnded = true;
            }
        }

        /// <summary>
        /// Chooses the point in this order: a hotspot (directly, or through a GameObject's
        /// InteractiveObjectContainer) gives its position plus lookAtOffset, then a GameObject's
        /// position, then targetPosition for an empty or other target. This uses lookAtOffset
        /// rather than walkToOffset and has no separate InteractiveObjectCharacter case.
        /// </summary>
        public Vector3 GetRotateToPosition()
        {
            if (targetObject != null)
            {
                InteractiveObjectHotspot hotspot = targetObject as InteractiveObjectHotspot;

                if (hotspot == null && (targetObject as GameObject) != null)
                {
                    InteractiveObjectContainer container = (targetObject as GameObject).GetComponent<InteractiveObjectContainer>();

                    if (container != null)
                    {
                        hotspot = container.GetInteractiveObject() as InteractiveObjectHotspot;
                    }
                }

                if (hotspot != null)
                {
                    // For example, a hotspot at (0,0,3) with lookAtOffset (0,1.5,0) gives
                    // (0,1.5,3).
                    return hotspot.lookAtOffset + hotspot.transform.position;
                }
                else
                {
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
            Debug.Log("Rotate end");
            IMovable movable = movableObject as IMovable;

            if (movable == null)
            {
                // This lookup has no GameObject guard. It is reached through the handler added in
                // OnStart, where an IMovable had already been found.
                movable = (movableObject as GameObject).GetComponent<IMovable>();
            }

            // Detaching stops a later rotation or move of the same object from setting isEnded on
            // this step again.
            movable.OnStopMove -= OnStop;

            isEnded = true;
        }

        protected override void OnUpdate()
        {

        }
    }
}
