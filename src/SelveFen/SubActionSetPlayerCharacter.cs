/*
 * Hands player control to another character. The current player entity is switched to NPC mode and
 * the chosen character to player mode. InteractiveSystem.playerEntity is then pointed at the
 * chosen character, and the camera can be set to follow it.
 */
using UnityEngine;

namespace SelveFen
{
    /// <summary>
    /// Removes player control from the PlayerCharacter and moves it to the chosen one.
    /// </summary>
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Characters)]
    public class SubActionSetPlayerCharacter : SubAction
    {
        public InteractiveObjectCharacter character;
        public bool setAsFollowed = true;

         public override string GetName()
        {
            return "Set " + (character == null ? "NULL" : character.l_name + " as Player");
        }

        protected override void OnStart()
        {

            

            if (character != null)
            {
                GameObject defaultCharacter;
                // The old player is demoted first, so choosing the character that is already the
                // player leaves it as player once the next block re-enables it.
                if (InteractiveSystem.playerEntity != null && InteractiveSystem.playerEntity.transform != null)
                {
                    defaultCharacter = InteractiveSystem.playerEntity.transform.gameObject;
                    defaultCharacter.GetComponent<PlayerControls>().enabled = false;
                    // The current player object must carry PlayerControls, NPCControls and
                    // EntityCharacter, and the same holds for the chosen character.
                    defaultCharacter.GetComponent<NPCControls>().enabled = true;
                    defaultCharacter.GetComponent<EntityCharacter>().isMain = false;

                }

                defaultCharacter = character.transform.gameObject;
                defaultCharacter.GetComponent<PlayerControls>().enabled = true;
                defaultCharacter.GetComponent<NPCControls>().enabled = false;
                defaultCharacter.GetComponent<EntityCharacter>().isMain = true;

                // Later sub-actions that act on the player, such as interaction or inventory
                // changes, read this field.
                InteractiveSystem.playerEntity = character.transform.GetComponent<EntityCharacter>();

                if (setAsFollowed)
                {
                    // CinemachineSwitcher.Instance must exist when setAsFollowed is true.
                    CinemachineSwitcher.Instance.SetFollowActor(character);

                }
                                               


            }
            isEnded = true;
        }

        protected override void OnUpdate() { }
    }
}
