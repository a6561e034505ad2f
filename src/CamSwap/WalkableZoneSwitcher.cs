/*
 * A trigger volume that becomes the current switcher of the first WalkableActor entering it and
 * releases that actor when it leaves. While one actor is held, other actors entering are ignored.
 */
using UnityEngine;
namespace CamSwap
{
    public class WalkableZoneSwitcher : MonoBehaviour
    {
        public WalkableZone[] zonesTopToBottom;
        WalkableActor currentPlayer;

        private void OnTriggerEnter(Collider other)
        {
            if (currentPlayer == null)
            {
                WalkableActor player = other.GetComponent<WalkableActor>();
                if (player != null)
                {
                    currentPlayer = player;
                    currentPlayer.currentSwitcher = this;
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (currentPlayer != null)
            {
                WalkableActor player = other.GetComponent<WalkableActor>();
                if (player == currentPlayer)
                {
                    // Clears the actor's switcher only if it still points here, so another
                    // switcher that took over on its own enter is not undone.
                    if (currentPlayer.currentSwitcher == this)
                        currentPlayer.currentSwitcher = null;
                    currentPlayer = null;
                }
            }
        }
    }
}
