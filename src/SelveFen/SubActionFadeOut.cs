/*
 * Fades the screen out to color over time seconds through CameraEffectsSystem.FadeOut. Only the
 * callback passed to it sets isEnded and logs a line.
 */
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Effects)]
    public class SubActionFadeOut : SubAction
    {

        public float time = 1f;

        public Color color = Color.black;

        public override string GetName()
        {
            // Color.ToString lists the RGBA components, so the label names the colour by its
            // numbers.
            return "Fade out (" + color.ToString() + ")";
        }

        protected override void OnStart()
        {
            MonoBehaviourSingleton<CameraEffectsSystem>.Instance.FadeOut(color, time, () => { isEnded = true; Debug.Log("Faded out"); });
        }

        protected override void OnUpdate()
        {

        }
    }
}
