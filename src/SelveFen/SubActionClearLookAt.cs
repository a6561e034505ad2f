/*
 * Clears a character's look-at target. OnStart finds CustomLookAt on the character, calls
 * ClearLookAt when it exists, and sets isEnded in the same call either way.
 */
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Movement)]
    [SubActionNoWait]
    public class SubActionClearLookAt : SubAction
    {
        public InteractiveObjectCharacter character;

        public override string GetName()
        {
            return (character != null ? character.l_name : "NULL") + " clear look at";
        }

        protected override void OnStart()
        {
            CustomLookAt lookAt = character.transform.GetComponent<CustomLookAt>();

            // A character without CustomLookAt is left untouched, but the step still ends.
            if (lookAt != null)
            {
                lookAt.ClearLookAt();
            }

            isEnded = true;
        }

        protected override void OnUpdate()
        {

        }
    }
}
