/*
 * Adds an item to, or removes it from, the inventory of the player or of a chosen character, then
 * ends at once.
 */
using UnityEngine;

namespace SelveFen
{
    /// <summary>
    /// Add or remove the item to/from player inventory (or the inventory of another actor)
    /// </summary>
    [SubActionNoWait]
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Characters)]
    public class SubActionInventoryChange : SubAction
    {
        public enum SelveFenItemActionType { Add = 0, Remove = 1 }
        public enum SelveFenItemOwnerType { Player = 0, Chosen = 1 }

        public InteractiveObjectItem chosenItem;
        public SelveFenItemOwnerType ownerType;
        public InteractiveObjectCharacter chosenOwner;
        public SelveFenItemActionType action;

        /// <summary>
        /// New instances default to adding to the player's inventory.
        /// </summary>
        public SubActionInventoryChange()
        {
            action = SelveFenItemActionType.Add;
            ownerType = SelveFenItemOwnerType.Player;
        }

         public override string GetName()
        {
            // Builds labels such as "Add Key to Player inventory" or "Remove Key from Guard
            // inventory", showing NULL for a missing item or chosen owner.
            return action.ToString() + " " + (chosenItem == null ? "NULL" : chosenItem.l_name) + (action == SelveFenItemActionType.Add ? " to " : " from ") + (ownerType == SelveFenItemOwnerType.Chosen ? (chosenOwner == null ? "NULL" : chosenOwner.name) : ownerType.ToString()) + " inventory";
        }

        protected override void OnStart()
        {
            // The chosen-owner path needs both the owner and the item; if either is missing with
            // Chosen selected, the player branch below is skipped too and nothing changes, though
            // the sub-action still ends.
            if (ownerType == SelveFenItemOwnerType.Chosen && chosenOwner != null && chosenItem != null)
            {
                if (action == SelveFenItemActionType.Add)
                {
                    chosenOwner.AddItem(chosenItem);

                }
                else
                {
                    chosenOwner.RemoveItem(chosenItem);
                }
            }
            else
            {
                // The player path runs only while a player entity exists.
                if (ownerType == SelveFenItemOwnerType.Player && InteractiveSystem.playerEntity != null)
                {
                    if (action == SelveFenItemActionType.Add)
                    {
                        InteractiveSystem.playerEntity.characterObject.AddItem(chosenItem);
                       

                    }
                    else
                    {
                       
                        // Removal first checks the player's character through
                        // GetInteractiveObject, so removing an item the player lacks does nothing.
                        if ((InteractiveSystem.playerEntity.GetInteractiveObject() as InteractiveObjectCharacter).HasItem(chosenItem))
                        {
                            InteractiveSystem.playerEntity.characterObject.RemoveItem(chosenItem);
                            Debug.Log("USUNALEM PRZEDMIOT " + chosenItem);

                        }


                    }
                }

            }

            Debug.Log("DONE!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ");
            // Ends whichever branch ran.
            isEnded = true;
        }

        protected override void OnUpdate() { }
    }
}
