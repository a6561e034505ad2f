/*
 * Switches the player's walkable zone and keeps DataStorage conditions matching it. The old zone's
 * condition is set false, the new zone goes into player.walkable.currentZone, and its condition is
 * set true. Without isWalkTo the step ends at once.
 */
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Movement)]
    public class SubActionSetWalkableZone : SubAction
    {
        public WalkableZone walkableZone;
        public bool isWalkTo = false;
        public bool isSlowDownAtEnd;

        public override string GetName()
        {
            return "Set walkable zone: " + (walkableZone != null ? walkableZone.name : "NULL");
        }

        protected override void OnStart()
        {
            var player = InteractiveSystem.playerEntity.GetComponent<PlayerControls>();
            // When the player entity has no PlayerControls, nothing changes and the step ends.
            if (player == null)
            {
                isEnded = true;
                return;
            }

            // Zones without a condition parent skip the DataStorage write. Clearing before
            // assigning matters: setting the same zone again leaves its condition true, because
            // the true write runs after the false one.
            if (player.walkable.currentZone != null && player.walkable.currentZone.conditionReference.parent != null)
            {
                MonoBehaviourSingleton<DataStorage>.Instance.SetCondition(player.walkable.currentZone.conditionReference.parent, player.walkable.currentZone.conditionReference.condition, false);
            }

            player.walkable.currentZone = walkableZone;

            if (player.walkable.currentZone != null && player.walkable.currentZone.conditionReference.parent != null)
            {
                MonoBehaviourSingleton<DataStorage>.Instance.SetCondition(player.walkable.currentZone.conditionReference.parent, player.walkable.currentZone.conditionReference.condition, true);
            }

            // With isWalkTo and a zone, the step ends only from OnStop, once the player reaches the
            // path point GetPositionAt returns for the player's position.
            if (isWalkTo == true)
            {
                // OnStop is the MoveTo callback. isWalkTo with no zone ends at once, after the
                // current zone has already been cleared to null.
                if (walkableZone != null)
                    player.MoveTo(walkableZone.path.GetPositionAt(player.transform.position), OnStop, isSlowDownAtEnd, false);
                else
                    isEnded = true;
            }
            else
            {
                player.walkable.currentZone = walkableZone;
                isEnded = true;
            }
        }

        protected void OnStop()
        {
            isEnded = true;
        }

        protected override void OnUpdate()
        {

        }
    }
}
