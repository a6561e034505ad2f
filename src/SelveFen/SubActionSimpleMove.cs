/*
 * Moves a GameObject's transform directly, without IMovable, to the point from GetMoveToPosition,
 * and with withRotate also to the Euler angles in targetRotate. isInstant sets the values at once
 * and ends. Otherwise DOTween tweens over timePosition and timeRotating. GetMoveToPosition
 * resolves the target as SubActionMoveTo does: hotspot plus walkToOffset, then character, then
 * GameObject, then targetPosition.
 */
using UnityEngine;
using DG.Tweening;
namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Movement)]
    public class SubActionSimpleMove : SubAction
    {
        public GameObject movableObject;

        public bool isInstant, withRotate;

        public string customName = string.Empty;

        public UnityEngine.Object targetObject;

        public Vector3 targetPosition = Vector3.zero;

        public Vector3 targetRotate = Vector3.zero;

        public float timePosition = 1f;
        public float timeRotating = 1f;

        public override string GetName()
        {
            var name = movableObject != null ? movableObject.name : "NULL";

            if (withRotate)
            {
                // The rotating variant only appends a suffix to the same label.
                return name + " move to " + (customName != string.Empty ? customName : (targetObject != null ? targetObject.name : targetPosition.ToString()))+"with rotating";
            }
            else
            {
                return name + " move to " + (customName != string.Empty ? customName : (targetObject != null ? targetObject.name : targetPosition.ToString()));
            }
        }

        protected override void OnStart()
        {
            Transform goMovable = movableObject.transform;

            if (isInstant == true)
            {
                if (withRotate == true)
                {
                    goMovable.position = GetMoveToPosition();
                    // targetRotate is an absolute world angle, as on the tweened path below.
                    goMovable.eulerAngles = targetRotate;
                    isEnded = true;
                }
                else if (withRotate == false)
                {
                    goMovable.position = GetMoveToPosition();
                    isEnded = true;
                }
            }
            else
            {
                if (withRotate == true)
                {
                    // DOMove tweens the world position toward the point resolved once at start; a
                    // target that moves later is not followed.
                    goMovable.DOMove(GetMoveToPosition(), timePosition).OnComplete(() => { isEnded = true; });
                    // Both tweens set isEnded, so the step ends with whichever finishes first. For
                    // example, a 1 s move with a 3 s turn ends the step after 1 s while the turn
                    // continues.
                    goMovable.DORotate(targetRotate, timeRotating).OnComplete(() => { isEnded = true; });
                }
                else if (withRotate == false)
                {
                    goMovable.DOMove(GetMoveToPosition(), timePosition).OnComplete(() => { isEnded = true; });
                }
            }
        }

        public Vector3 GetMoveToPosition()
        {
            if (targetObject != null)
            {
                InteractiveObjectHotspot hotspot = targetObject as InteractiveObjectHotspot;

                // Only a GameObject reference is searched for an InteractiveObjectContainer.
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

                    // Other object kinds, such as a Transform, fall back to targetPosition.
                    return targetPosition;
                }
            }
            else
            {
                return targetPosition;
            }
        }

        protected override void OnUpdate()
        {

        }
    }
}
