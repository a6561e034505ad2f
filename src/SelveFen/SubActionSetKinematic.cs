/*
 * Sets Rigidbody.isKinematic on a movable object. If movableObject yields an IMovable, the
 * Rigidbody on its GetTransform is used; otherwise a Rigidbody on movableObject as a GameObject is
 * used. A missing Rigidbody changes nothing, and the step ends at once.
 */
namespace SelveFen
{
    using UnityEngine;

    [SubActionGroup(SubActionGroup.Movement)]
    [SubActionNoWait]
    public class SubActionSetKinematic : SubAction
    {
        public UnityEngine.Object movableObject;

        public bool isKinematic;

        public override string GetName()
        {
            return "Set kinematic on " + (movableObject != null ? movableObject.name : "NULL") + " to " + isKinematic;
        }

        protected override void OnStart()
        {
            IMovable movable = movableObject as IMovable;

            if (movable == null)
            {
                movable = (movableObject as GameObject)?.GetComponent<IMovable>();
            }

            if (movable == null)
            {
                // A component reference that is not IMovable is not a GameObject either, so it
                // gives null here and is skipped.
                var rigidbody = (movableObject as GameObject)?.GetComponent<Rigidbody>();

                if (rigidbody != null)
                {
                    rigidbody.isKinematic = isKinematic;
                }
            }
            else
            {
                var rigidbody = movable.GetTransform().GetComponent<Rigidbody>();

                if (rigidbody != null)
                {
                    rigidbody.isKinematic = isKinematic;
                }
            }

            isEnded = true;
        }

        protected override void OnUpdate()
        {

        }
    }
}
