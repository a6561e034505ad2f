/*
 * Blurs the screen out through the CameraEffectsSystem singleton over time seconds. The callback
 * given to BlurOut is the only thing that sets isEnded, so the step lasts until the blur reports
 * completion.
 */
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Effects)]
    public class SubActionBlurOut : SubAction
    {
        public float time = 1f;

        public override string GetName()
        {
            return "Blur out";
        }

        protected override void OnStart()
        {
            MonoBehaviourSingleton<CameraEffectsSystem>.Instance.BlurOut(time, () => { isEnded = true; });
        }

        protected override void OnUpdate()
        {

        }
    }
}
