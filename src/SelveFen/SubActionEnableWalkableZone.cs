/*
 * Turns a character into a walkable surface or back by adding or removing its WalkableActor
 * component, then ends at once.
 */
using UnityEngine;
using CamSwap;

namespace SelveFen
{
    /// <summary>
    /// Enable/disable a character as walkable
    /// </summary>
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Characters)]

    public class SubActionEnableWalkableZone : SubAction
    {

        public InteractiveObjectCharacter character;
        public bool walkable;

         public override string GetName()
        {
            return (character == null ? "NULL" : character.l_name) + (walkable ? " is" : " is not") + " walkable";
        }

        protected override void OnStart()
        {
            // Adds only when the component is missing and removes only when it is present, so
            // repeating the same setting changes nothing and never stacks a second component;
            // character must be set before this runs.
            if (character.transform.GetComponent<WalkableActor>() == null)
            {
                if (walkable)
                {
                    character.transform.gameObject.AddComponent<WalkableActor>();
                }
            }
            else
            {
                if (!walkable)
                {
                    Destroy(character.transform.GetComponent<WalkableActor>());
                }
            }

            isEnded = true;
        }

        protected override void OnUpdate() { }
    }
}
