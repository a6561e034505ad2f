/*
 * Places and rotates a GameObject. When duration is zero or less, OnStart copies target's position
 * if target is set, applies rotator as a world rotation and ends at once. Otherwise a DOTween
 * tween turns the object to rotator in local space over duration with in-out cubic easing, and
 * only the tween's completion sets isEnded. The position is not moved on that path.
 */
using UnityEngine;
using DG.Tweening;

namespace SelveFen
{
    [SubActionGroup(SubActionGroup.Movement)]
    [SubActionNoWait]
    public class SubActionSetTransform : SubAction
    {
        // CHARACTER / GAMEOBJECT 
        public GameObject movableObject;

        // GAMEOBJECT TRANSFORM
        public Transform target;
        public Vector3 rotator;

        public float duration;

        Quaternion startRot;
        float startTime;

        public override string GetName()
        {
            return "Set transform of " + (movableObject != null ? movableObject.name : "NULL");
        }

        protected override void OnStart()
        {
            if (duration <= 0)
            {
                if (target != null)
                {
                    movableObject.transform.position = target.position;
                }

                // rotator holds Euler degrees, so for example (0,90,0) turns the object a quarter
                // turn about the world Y axis.
                movableObject.transform.rotation = Quaternion.Euler(rotator);
                isEnded = true;
            }
            else
            {
                movableObject.transform.DOLocalRotate(rotator, duration).SetEase(Ease.InOutCubic).OnComplete(() => { isEnded = true; });
            }
        }

        protected override void OnUpdate()
        {

        }
    }
}
