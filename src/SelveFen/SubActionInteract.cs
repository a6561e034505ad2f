/*
 * Makes the player, or a chosen character, perform an interaction and keeps the sub-action running
 * until that interaction stops. OnStart finds the controller on the actor, subscribes OnStop to
 * its OnInteractionStop event and calls InteractWith with the hand and positions. The matching
 * OnStop overload marks the sub-action ended and unsubscribes itself. A chosen actor is tried as
 * an NPC first, then as a player, and one with neither controller ends at once.
 */
using UnityEngine;

namespace SelveFen
{
    /// <summary>
    /// Interact with an object
    /// </summary>
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Characters)]
    public class SubActionInteract : SubAction
    {
        public enum InteractionActorType { Player = 0, Chosen = 1 }
        public InteractionActorType actorType;
        public InteractiveObjectCharacter chosenActor;

        public HandType hand = HandType.Right; // Which hand will be used?
        public Vector3 interactPosition; // The point in the world where the character will be moved when he/she interacts
        public Vector3 additionalPosition;
        public bool isPickUp;

         public override string GetName()
        {
            // Label is "Player interact" for the player, otherwise the chosen actor's object name
            // or NULL.
            return (actorType == InteractionActorType.Player ? actorType.ToString() : chosenActor == null ? "NULL" : chosenActor.name) + " interact";
        }

        protected override void OnStart()
        {
            if (actorType == InteractionActorType.Player)
            {
                // The player actor is whatever InteractiveSystem.playerEntity holds at this
                // moment, so an earlier player switch changes who interacts.
                PlayerControls pc = InteractiveSystem.playerEntity.transform.GetComponent<PlayerControls>();
                // The handler is subscribed before InteractWith, so a stop raised during that call
                // is still caught.
                pc.OnInteractionStop += OnStop;
                pc.InteractWith(hand, interactPosition, additionalPosition);
            }
            else
            {
                // NPCControls is tried first, so an actor carrying both controllers interacts
                // through its NPC controller.
                NPCControls nc = chosenActor.transform.GetComponent<NPCControls>();
                if (nc == null)
                {
                    PlayerControls pc = chosenActor.transform.GetComponent<PlayerControls>();
                    if (pc == null)
                    {
                        // No controller can drive the interaction, so the sub-action ends without
                        // interacting.
                        isEnded = true;
                        return;
                    }
                    pc.OnInteractionStop += OnStop;
                    pc.InteractWith(hand, interactPosition, additionalPosition);

                }
                else
                {
                    nc.OnInteractionStop += OnStop;
                    nc.InteractWith(hand, interactPosition, additionalPosition);
                }
            }
        }

        /// <summary>
        /// Picked by the event's delegate type; unsubscribing makes it run once, so later
        /// interactions of the same controller cannot touch this sub-action.
        /// </summary>
        void OnStop(PlayerControls pc)
        {
            isEnded = true;
            pc.OnInteractionStop -= OnStop;
        }

        /// <summary>
        /// NPC counterpart of the handler above, with the same one-shot unsubscribe.
        /// </summary>
        void OnStop(NPCControls npc)
        {
            isEnded = true;
            npc.OnInteractionStop -= OnStop;
        }

        protected override void OnUpdate() { }

        void InteractionEnded()
        {
            isEnded = true;
        }



    }

}
