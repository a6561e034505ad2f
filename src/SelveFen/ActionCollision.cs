/*
 * Action that fires when a character enters or exits, either alone or with a follower.
 * GetDefaultName builds a readable label from the configured character, follower and execution
 * type. CanTrigger decides whether a given character and follower pair matches that configuration
 * for the current direction.
 */
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    public class ActionCollision : ActionMain
    {
        public CharacterType characterType;
        public InteractiveObjectCharacter chosenCharacter;

        public FollowerType followerType;
        public InteractiveObjectCharacter chosenFollower;

        public ExecutionCollisionType executionType;

        public override string GetDefaultName()
        {
            // For example, a Player character with follower type Anyone and OnEnter gives "Player
            // enters while with Anyone"; CalledByOtherAction ignores the other fields.
            return executionType == ExecutionCollisionType.CalledByOtherAction ? "Called by other action" :
                (GetCharacterName() + (executionType == ExecutionCollisionType.OnEnter ? " enters" : " exits") +
                (followerType == FollowerType.Alone ? string.Empty : " while " + GetFollowerName()));
        }

        public string GetFollowerName()
        {
            if (followerType == FollowerType.Alone)
            {
                return "Alone";
            }
            else if (followerType == FollowerType.ChosenFollower)
            {
                // An unassigned chosen follower shows as "with NULL" instead of throwing.
                return chosenFollower != null ? "with " + chosenFollower.name : "with NULL";
            }
            else
            {
                return "with " + followerType.ToString();
            }
        }

        public string GetCharacterName()
        {
            if (characterType == CharacterType.Chosen)
            {
                return chosenCharacter != null ? chosenCharacter.name : "NULL";
            }
            else
            {
                return characterType.ToString();
            }
        }

        public bool CanTrigger(InteractiveObjectCharacter character, InteractiveObjectCharacter follower, bool isEnter = true)
        {
            // The direction must match first, so a CalledByOtherAction action never passes this
            // check.
            if (!isEnter && executionType == ExecutionCollisionType.OnExit || isEnter && executionType == ExecutionCollisionType.OnEnter)
            {
                // Player compares against the registered player entity's object, Chosen compares
                // against chosenCharacter, and Anyone accepts any non-null character.
                if ((characterType == CharacterType.Player && character == InteractiveSystem.playerEntity.GetInteractiveObject()) ||
                characterType == CharacterType.Chosen && character == chosenCharacter || characterType == CharacterType.Anyone && character != null)
                {
                    // Alone requires no follower at all. ChosenFollower compares by reference, so
                    // a null chosenFollower matches only a missing follower.
                    if (followerType == FollowerType.ChosenFollower && follower == chosenFollower ||
                    followerType == FollowerType.Anyone && follower != null || followerType == FollowerType.Alone && follower == null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
