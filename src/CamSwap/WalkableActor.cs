/*
 * Tracks an actor's current zone and switcher and finds the zones just above and below it in the
 * switcher's top-to-bottom list. WalkableZoneSwitcher sets and clears currentSwitcher on trigger
 * enter and exit. Update brings currentZone back from lastZone when it reads as null.
 */
using UnityEngine;
namespace CamSwap
{
    [ExecuteInEditMode, RequireComponent(typeof(Rigidbody))]
    public class WalkableActor : MonoBehaviour
    {
        ArrowPrompt upPrompt;
        ArrowPrompt downPrompt;

        WalkableZoneSwitcher _currentSwitcher = null;
        public WalkableZoneSwitcher currentSwitcher
        {
            get { return _currentSwitcher; }
            set
            {
                _currentSwitcher = value;
            }
        }

        WalkableZone lastZone;
        public WalkableZone currentZone;

        public void Update()
        {
            if (currentZone)
            {
                lastZone = currentZone;
            }
            else if (lastZone)
            {
                currentZone = lastZone;
            }
        }

        /// <summary>
        /// Returns the entry just before currentZone in zonesTopToBottom. Starting at index 1 means
        /// the topmost zone, or a zone not in the list, yields null.
        /// </summary>
        public WalkableZone GetTopZone()
        {
            if (currentSwitcher == null || currentZone == null) return null;
            for (int i = 1; i < currentSwitcher.zonesTopToBottom.Length; i++)
            {
                if (currentSwitcher.zonesTopToBottom[i] == currentZone) return currentSwitcher.zonesTopToBottom[i - 1];
            }
            return null;
        }
        public WalkableZone GetBottomZone()
        {
            if (currentSwitcher == null || currentZone == null) return null;
            for (int i = 0; i < currentSwitcher.zonesTopToBottom.Length - 1; i++)
            {
                if (currentSwitcher.zonesTopToBottom[i] == currentZone) return currentSwitcher.zonesTopToBottom[i + 1];
            }
            return null;
        }



    }
}
