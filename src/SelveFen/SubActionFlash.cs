/*
 * Flashes the screen with color for time seconds through CameraEffectsSystem.Flash. The step stays
 * open until Flash calls back and sets isEnded, and the colour defaults to black.
 */
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Effects)]
    public class SubActionFlash : SubAction
    {

        public float time = 1f;
        public Color color = Color.black;

        public override string GetName()
        {
            return "Flash screen (" + color.ToString() + ")";
        }

        protected override void OnStart()
        {
            MonoBehaviourSingleton<CameraEffectsSystem>.Instance.Flash(color, time, () => { isEnded = true; });
        }

        protected override void OnUpdate()
        {

        }
    }
}
