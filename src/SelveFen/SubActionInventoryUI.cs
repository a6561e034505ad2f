/*
 * Shows an item's icon in the first empty one of two inventory images, or clears both images when
 * no item is given, then ends.
 */
using UnityEngine.UI;
using UnityEngine;

namespace SelveFen
{
    /// <summary>
    /// Add the item to inventory slot
    /// </summary>
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Characters)]
    public class SubActionInventoryUI : SubAction
    {

        public InteractiveObjectItem chosenItem;
        public Image item1;
        public Image item2;



         public override string GetName()
        {
            return (chosenItem == null ? "NULL" : chosenItem.l_name) + "dodane";
        }

        protected override void OnStart()
        {
            

            if (chosenItem != null)
            {

                
                // A slot counts as empty when it has no sprite; with both filled, the new icon is
                // not shown.
                if (item1.sprite == null)
                {
                    item1.sprite = chosenItem.icon;
                    // White leaves the sprite untinted, so the icon shows in its own colors.
                    item1.color = Color.white;
                }
               else if (item2.sprite == null)
                {
                    item2.sprite = chosenItem.icon;
                    item2.color = Color.white;
                }

            }
            else
            {
                // Clearing resets only the sprites, so both slots read as empty next time; their
                // colors stay as they were.
                item1.sprite = null;
                item2.sprite = null;
            }

            isEnded = true;
        }

        protected override void OnUpdate() { }
    }
}
