/*
 * Tracks which cinematic zones an actor is inside and which one is active. The most recently added
 * zone becomes active; removing the active zone falls back to the last remaining entry.
 * OnActiveZoneChanged listeners hear each switch.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CamSwap {

    [ExecuteInEditMode]
    [RequireComponent(typeof(Rigidbody))]
    public class CinematicActor : MonoBehaviour {

        [SerializeField]
        private Transform followPoint;

        [SerializeField]
        private CinematicZone activeZone;

        public System.Action<CinematicZone> OnActiveZoneChanged;

        List<CinematicZone> currentZones = new List<CinematicZone>();

        public CinematicZone GetActiveZone() {
            return activeZone;
        }

        public void AddZone(CinematicZone zone) {
            // A duplicate add returns early, so re-entering a listed zone neither reactivates it
            // nor raises the event.
            if (currentZones.Contains(zone)) return;
            currentZones.Add(zone);
            activeZone = zone;

            if (OnActiveZoneChanged != null) OnActiveZoneChanged.Invoke(activeZone);
        }

        public void RemoveZone(CinematicZone zone) {
            currentZones.Remove(zone);

            // Removing a non-active zone only edits the list and raises no event; an empty list
            // leaves the active zone null.
            if(activeZone == zone) {
                activeZone = currentZones.Count > 0 ? currentZones[currentZones.Count - 1] : null;
                if (OnActiveZoneChanged != null) OnActiveZoneChanged.Invoke(activeZone);
            }
        }

        public Vector3 GetFollowPosition() { 
            if(followPoint == null) {
                return transform.position;
            } else {
                return followPoint.position;
            }
        }

    }

}
