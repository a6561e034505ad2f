/*
 * Changes scene fog over time seconds. OnStart passes color, density and densityV to
 * CameraEffectsSystem.Fog, and the callback from Fog sets isEnded.
 */
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Effects)]
    public class SubActionFog : SubAction
    {
        /// <summary>
        /// Range limits only inspector editing: density to 0..1 and densityV to 0..10. Values set
        /// from code are not clamped.
        /// </summary>
        [Range(0f, 1f)]
        public float density = 0.05f;

        [Range(0f, 10f)]
        public float densityV = 1f;

        public Color color = Color.white;
        public float time = 1f;

        public override string GetName()
        {
            return "Set fog: " + color.ToString() + " d:" + density;
        }

        protected override void OnStart()
        {
            MonoBehaviourSingleton<CameraEffectsSystem>.Instance.Fog(time, color, density, densityV, () => { isEnded = true; });
        }

        protected override void OnUpdate()
        {

        }
    }
}
