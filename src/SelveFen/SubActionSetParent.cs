/*
 * Reparents a character or a plain transform under newParent and ends at once. childCharacter
 * takes precedence when both are set, and a null newParent moves the child to the scene root.
 */
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Movement)]
    [SubActionNoWait]
    public class SubActionSetParent : SubAction
    {
        public InteractiveObjectCharacter childCharacter;
        public Transform childTransform;

        public Transform newParent;

        public override string GetName()
        {
            return (childCharacter != null ? childCharacter.l_name : (childTransform != null ? childTransform.name : "NULL")) + " set parent to " + (newParent != null ? newParent.name : "NULL");
        }

        protected override void OnStart()
        {
            if (childCharacter != null)
            {
                // Assigning Transform.parent keeps the child's world position and rotation, so
                // only its local values change.
                childCharacter.transform.parent = newParent;
            }
            else
            {
                childTransform.parent = newParent;
            }

            isEnded = true;
        }

        protected override void OnUpdate()
        {

        }
    }
}
