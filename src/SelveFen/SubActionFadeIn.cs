/*
 * Fades the screen in over time seconds through the CameraEffectsSystem singleton. The completion
 * callback sets isEnded and logs a line, so the step lasts as long as the fade.
 */
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Effects)]
    public class SubActionFadeIn : SubAction
    {

        public float time = 1f;

        public override string GetName()
        {
            return "Fade in";
        }

        protected override void OnStart()
        {
            MonoBehaviourSingleton<CameraEffectsSystem>.Instance.FadeIn(time, () => { isEnded = true; Debug.Log("Faded in"); });
        }

        protected override void OnUpdate()
        {

        }
    }
}
