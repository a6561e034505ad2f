/*
 * A trigger volume that adds itself to any entering collider's CinematicActor and removes itself
 * on exit, leaving the choice of active zone to the actor, which holds the Cinemachine camera and
 * event settings alongside.
 */
using UnityEngine;
using UnityEngine.Events;
using Cinemachine;

namespace CamSwap {

    public class CinematicZone : MonoBehaviour {

        [Header("Cinemachine")]
        public CinemachineVirtualCamera cinemachineCamera;
        public bool followsPlayer;
        public bool looksAtPlayer;

        [Header("Events")]
        public UnityEvent onEnter;
        public UnityEvent onLeave;

        private void Awake() {
           
        }

        private void OnTriggerEnter(Collider other) {
            var actor = other.GetComponent<CinematicActor>();
            if (actor != null) {
                actor.AddZone(this);
            }
        }

        private void OnTriggerExit(Collider other) {
            var actor = other.GetComponent<CinematicActor>();
            if (actor != null) {
                actor.RemoveZone(this);
            }
        }

        /// <summary>
        /// Force removes anything from the zone
        /// </summary>
        public void ForceRemove() {
            // Every actor in the scene gets RemoveZone; for actors not holding this zone as active
            // it is just a list removal with no event.
            var actors = FindObjectsOfType<CinematicActor>();

            foreach (var a in actors) {
                a.RemoveZone(this);
            }
        }

    }

}
