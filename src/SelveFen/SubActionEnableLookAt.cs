/*
 * Switches a character's head tracking on or off. OnStart gives the same enable value to both
 * CustomLookAt and the Final IK LookAtIK component, so the two stay in step, then sets isEnded at
 * once.
 */
using UnityEngine;
using RootMotion.FinalIK;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Movement)]
    [SubActionNoWait]
    public class SubActionEnableLookAt : SubAction
    {
        public InteractiveObjectCharacter character;

        public bool enable;
        
        public override string GetName()
        {
            // For example, enable false with a named character reads "<name> disable look at".
            return (character != null ? character.l_name : "NULL") + " " + (enable == false ? "disable" : "enable") + " look at";
        }

        protected override void OnStart()
        {
            CustomLookAt lookAt = character.transform.GetComponent<CustomLookAt>();
            LookAtIK lookAtIK = character.transform.GetComponent<LookAtIK>();

            // Each component is checked on its own, so a character carrying only one of them still
            // has that one switched.
            if (lookAt != null)
            {
                lookAt.enabled = enable;
            }

            if (lookAtIK != null)
            {
                lookAtIK.enabled = enable;
            }

            isEnded = true;
        }

        protected override void OnUpdate()
        {

        }
    }
}
