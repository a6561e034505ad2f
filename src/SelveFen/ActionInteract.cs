/*
 * Action that fires when an object is interacted with, either with nothing in hand or using an
 * inventory item, and optionally with a follower present. GetDefaultName labels it from these
 * settings, and CanTrigger tests an item and follower pair against them.
 */
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    public class ActionInteract : ActionMain
    {
        public SelveFenInventoryItemType itemType;
        public InteractiveObjectItem chosenItem;

        public FollowerType followerType;
        public InteractiveObjectCharacter chosenFollower;

        public ExecutionInteractType executionType;

        public ActionInteract()
        {
            // The label is computed from the field values present at construction; nothing here
            // recomputes it when the fields change later.
            this.actionName = GetDefaultName();
        }

        public override string GetDefaultName()
        {
            // For example, itemType Nothing, follower Alone and Conditional gives "Interacted (at
            // target)"; any other type except CalledByOtherAction gives "(immediate)".
            return executionType == ExecutionInteractType.CalledByOtherAction ? "Called by other action" :
                ((itemType == SelveFenInventoryItemType.Nothing ? "Interacted" : ("Used " + GetItemName())) +
                    (followerType == FollowerType.Alone ? string.Empty : " while " + GetFollowerName()) +
                    (executionType == ExecutionInteractType.Conditional ? " (at target)" : " (immediate)"));
        }

        public string GetFollowerName()
        {
            if (followerType == FollowerType.Alone)
            {
                return "Alone";
            }
            else if (followerType == FollowerType.ChosenFollower)
            {
                return chosenFollower != null ? "with " + chosenFollower.name : "with NULL";
            }
            else
            {
                return "with " + followerType.ToString();
            }
        }

        public string GetItemName()
        {
            if (itemType == SelveFenInventoryItemType.ChosenItem)
            {
                // A chosen item shows its l_name field rather than the asset name, and an
                // unassigned one shows "NULL".
                return chosenItem != null ? chosenItem.l_name : "NULL";
            }
            else
            {
                return itemType.ToString();
            }
        }

        public bool CanTrigger(InteractiveObjectItem item, InteractiveObjectCharacter follower)
        {
            // Nothing needs no item, ChosenItem compares by reference, and Anything accepts any
            // non-null item; executionType plays no part in this check.
            if ((itemType == SelveFenInventoryItemType.Nothing && item == null) || (itemType == SelveFenInventoryItemType.ChosenItem && item == chosenItem ||
                itemType == SelveFenInventoryItemType.Anything && item != null))
            {
                // Alone is accepted here without looking at the follower. ChosenFollower matches
                // by reference, and Anyone needs a non-null follower.
                if (followerType == FollowerType.Alone ||
                    (followerType == FollowerType.ChosenFollower && follower == chosenFollower) ||
                    (followerType == FollowerType.Anyone && follower != null || (followerType == FollowerType.Alone && follower == null)))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
