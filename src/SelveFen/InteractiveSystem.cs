/*
 * Keeps registries of interactable hotspots and scene objects. While a player entity is set, it
 * picks the hotspot the player can use each frame. ProcessEntities measures each registered
 * non-character hotspot against the player and keeps entitiesInRange in step with display-range
 * enter and exit events. It then chooses the nearest hotspot within interaction range in front of
 * the player, raising OnCurrentEntityChanged when the choice differs. ExecuteInteraction,
 * RegionEnter and RegionExit pass the relevant actions to ActionSystem. Scene actions run with
 * true on every scene load and with false when OnSceneExit is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SelveFen {

    /// <summary>
    /// This is a container for all the game objects that are interactable.
    /// It also controls which interactable object is selected right now.
    /// It decides what to do when a specific interactble is used.
    /// </summary>
    public class InteractiveSystem : MonoBehaviourSingleton<InteractiveSystem> {

        /// <summary>
        /// Both ranges are compared as squares against squared lengths: 2 gives 4 for interaction
        /// and 4 gives 16 for display.
        /// </summary>
        public const float INTERACTION_RANGE = 2.0f;
        public const float DISPLAY_RANGE = 4.0f;

        private List<InteractiveObjectHotspot> entities = new List<InteractiveObjectHotspot>();
        private List<InteractiveObjectScene> scenes = new List<InteractiveObjectScene>();
        /// <summary>
        /// Static and public; ProcessEntities runs only while it is non-null.
        /// </summary>
        public static EntityCharacter playerEntity;
        /// <summary>
        /// Static, so GetCurrentEntity and ExecuteInteraction read it without an instance; it is
        /// null when nothing is selectable.
        /// </summary>
        private static InteractiveObjectHotspot currentEntity;

        /// <summary>
        /// Hotspots inside display range at the last check. Each entry received
        /// OnEntityEnterDisplayRange when added and no exit since.
        /// </summary>
        private List<InteractiveObjectHotspot> entitiesInRange = new List<InteractiveObjectHotspot>();

        public delegate void EntityAction ( InteractiveObjectHotspot entity );
        public static event EntityAction OnCurrentEntityChanged;
        public static event EntityAction OnEntityEnterDisplayRange;
        public static event EntityAction OnEntityExitDisplayRange;

        // Hack: clear entities in range to stop pop-up messages from lingering
        void OnLevelWasLoaded( int level ) {
            // Clears without raising OnEntityExitDisplayRange, so listeners get no exit event for
            // these hotspots.
            entitiesInRange.Clear();
        }

        private void Awake() {
            // Every scene load runs the registered scene actions through OnSceneChange.
            SceneManager.sceneLoaded += OnSceneChange;
        }

        private void Update() {
            if ( playerEntity != null ) {
                ProcessEntities();
            }
        }

        public void AddScene ( InteractiveObjectScene scene ) {
            // Duplicates are ignored, so registering a scene twice does not run its actions twice.
            if ( !scenes.Contains( scene ) ) scenes.Add( scene );
        }

        public void RemoveScene ( InteractiveObjectScene scene ) {
            scenes.Remove( scene );
        }

        public void AddEntity ( InteractiveObjectHotspot entity ) {
            if ( !entities.Contains( entity ) ) entities.Add( entity );
        }

        public void RemoveEntity ( InteractiveObjectHotspot entity ) {
            entities.Remove( entity );
            // The exit event fires only if the hotspot was in display range, which keeps enter and
            // exit events paired.
            if ( entitiesInRange.Remove( entity ) && OnEntityExitDisplayRange != null ) OnEntityExitDisplayRange( entity );
        }

        private void ProcessEntities () {
            InteractiveObjectHotspot target = null;

            // && binds tighter than ||, so an open inventory window alone enables the search;
            // otherwise all three input blocks must be off.
            if ( GUIManager.Instance.windowInventory.isActiveAndEnabled ||
                !ActionSystem.Instance.IsInputBlocked() &&
                !GUIManager.IsOverridingPlayerControls() &&
                !PlayerControls.IsInputBlocked() )
            {
                float distance = float.MaxValue;
                Vector3 playerPosition = playerEntity.transform.position;

                // Find the nearest entity in range
                foreach ( InteractiveObjectHotspot e in entities ) {
                    // Characters are registered hotspots too, but they are never measured or
                    // selected here.
                    if ( e as InteractiveObjectCharacter != null ) continue;

                    // We don't care about height, only about 2D distance
                    Vector3 delta = e.transform.position + e.lookAtOffset - playerPosition;
                    // With height dropped, delta is flat, and this also holds for the facing-angle
                    // test below.
                    delta.y = 0.0f;

                    // Only the part of delta along the camera's right axis counts, so an offset
                    // perpendicular to that axis measures 0. For example, a projected length of 3
                    // gives 9: inside display range (16) but outside interaction range (4).
                    float length = Vector3.Project(delta, Camera.main.transform.right).sqrMagnitude;

                    // Hotspots beyond display range leave entitiesInRange with an exit event;
                    // hotspots inside it join with an enter event only on first entry.
                    if ( length > DISPLAY_RANGE * DISPLAY_RANGE ) {
                        if ( entitiesInRange.Contains( e ) ) {
                            entitiesInRange.Remove( e );
                            if ( OnEntityExitDisplayRange != null ) OnEntityExitDisplayRange( e );
                        }
                    }
                    else {
                        if ( !entitiesInRange.Contains( e ) ) {
                            entitiesInRange.Add( e );
                            if ( OnEntityEnterDisplayRange != null ) OnEntityEnterDisplayRange( e );
                        }

                        // A hotspot is chosen when its squared length is below the best so far and
                        // below 4, and the flat offset is within 110 degrees of the player's
                        // forward. Ties keep the earlier hotspot.
                        if ( length < distance && length < INTERACTION_RANGE * INTERACTION_RANGE &&
                             Vector3.Angle( delta, playerEntity.transform.forward ) <= 110.0f )
                        {
                            distance = length;
                            target = e;
                        }
                    }
                }
            }
            else {
                // While input is blocked, every in-range hotspot gets an exit event, and target
                // stays null so the current entity is cleared below.
                foreach ( InteractiveObjectHotspot e in entitiesInRange ) {
                        if ( OnEntityExitDisplayRange != null ) OnEntityExitDisplayRange( e );
                }
                entitiesInRange.Clear();
            }

            // Let others know
            if ( target != currentEntity ) {
                // Listeners receive null when the selection is lost.
                currentEntity = target;
                if ( OnCurrentEntityChanged != null ) OnCurrentEntityChanged( currentEntity );
            }
        }

        /// <summary>
        /// Each collision action is offered with true on entry, along with the character's current
        /// follower; RegionExit passes false instead.
        /// </summary>
        public void RegionEnter ( InteractiveObjectRegion region, InteractiveObjectCharacter character ) {
            Debug.Log( character.name + " entered " + region.name );
            foreach ( ActionCollision a in region.actions ) {
                Debug.Log( "Try action: " + a.actionName );
                ActionSystem.Instance.TryTrigger( a, character, character.currentFollower, true );
            }
        }

        public void RegionExit ( InteractiveObjectRegion region, InteractiveObjectCharacter character ) {
            Debug.Log( character.name + " left " + region.name );
            foreach ( ActionCollision a in region.actions ) {
                Debug.Log( "Try action: " + a.actionName );
                ActionSystem.Instance.TryTrigger( a, character, character.currentFollower, false );
            }
        }

        public static InteractiveObjectHotspot GetCurrentEntity () {
            return currentEntity;
        }

        /// <summary>
        /// Does nothing without a current entity. Otherwise every interact action of that entity is
        /// offered the item and the follower, either of which may be null.
        /// </summary>
        public static void ExecuteInteraction ( InteractiveObjectItem item, InteractiveObjectCharacter follower ) {
            if ( currentEntity == null ) return;

            foreach ( ActionInteract a in currentEntity.actions ) {
                Debug.Log( "Try action: " + a.actionName );
                ActionSystem.Instance.TryTrigger( a, item, follower, currentEntity );
            }

            Debug.Log(
                "Use " + ( item == null ? "nothing" : item.name ) +
                " on " + currentEntity.name +
                " with " + ( follower == null ? "no one" : follower.name ) + " as follower"
            );
        }

        /// <summary>
        /// Not hooked to any event here, so scene actions see false only when a caller invokes this
        /// before leaving.
        /// </summary>
        public void OnSceneExit () {
            foreach ( InteractiveObjectScene s in scenes ) {
                foreach ( ActionScene a in s.actions ) {
                    Debug.Log( "Try action: " + a.actionName );
                    ActionSystem.Instance.TryTrigger( a, false );
                }
            }
        }

        /// <summary>
        /// Offers every action of every registered scene with true, on each load and for any
        /// LoadSceneMode.
        /// </summary>
        private void OnSceneChange ( Scene scene, LoadSceneMode mode ) {
            foreach ( InteractiveObjectScene s in scenes ) {
                foreach ( ActionScene a in s.actions ) {
                    Debug.Log( "Try action: " + a.actionName );
                    ActionSystem.Instance.TryTrigger( a, true );
                }
            }
        }

    }
}
