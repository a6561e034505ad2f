/*
 * Conditional sub-action that tests whether the player, or a chosen character, holds a given item,
 * and compares that with equalsToCheck. The test runs once in OnStart, which also ends the
 * sub-action. GetResult returns the stored outcome.
 */
using SelveFen;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Conditionals)]
    public class SubActionIfInventory : SubActionIf
    {
        #region Public types

        public enum SelveFenItemOwnerType
        {
            Player = 0,
            Chosen = 1
        }

        #endregion
        #region Public fields

        public InteractiveObjectItem chosenItem;
        public SelveFenItemOwnerType ownerType;
        public InteractiveObjectCharacter chosenOwner;
        /// <summary>
        /// Hidden from the Inspector because OnStart overwrites it on every run.
        /// </summary>
        [HideInInspector]
        public bool result;

        public bool equalsToCheck = true;

        #endregion
        #region Public methods

        public override string GetName()
        {
            if (chosenItem == null)
            {
                return "If Inventory item...";
            }

            // The label falls back to Player under the same rule OnStart uses: owner type Player,
            // or no chosen owner.
            return "If " + ((ownerType == SelveFenItemOwnerType.Player || chosenOwner == null) ? "Player" : chosenOwner.l_name) + (!equalsToCheck ? " doesn't have " : " has ") + chosenItem.l_name;
        }

        #endregion
        #region Protected methods

        protected override void OnStart()
        {
            if(chosenItem == null)
            {
                // With no item set, the result is false whatever equalsToCheck says.
                result = false;
            }
            else
            {
                if(ownerType == SelveFenItemOwnerType.Player || chosenOwner == null)
                {
                    // Takes the player's entity from InteractiveSystem and casts its object to a
                    // character. The result is true when HasItem matches equalsToCheck, so
                    // equalsToCheck false means "does not have".
                    result = ((InteractiveSystem.playerEntity.GetInteractiveObject()) as InteractiveObjectCharacter).HasItem(chosenItem) == equalsToCheck;
                }
                else
                {
                    result = chosenOwner.HasItem(chosenItem) == equalsToCheck;
                }
            }

            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }

        public override bool GetResult()
        {
            return result;
        }
        #endregion
    }
}
