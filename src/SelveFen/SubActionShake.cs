/*
 * Shakes the camera. OnStart starts the Shake coroutine on the CameraEffectsSystem singleton with
 * strength, frequency and time, and the callback from Shake sets isEnded.
 */
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Effects)]
    public class SubActionShake : SubAction
    {

        public float time = 1f;

        /// <summary>
        /// Inspector sliders keep strength within 0.1..10 and frequency within 1..1000.
        /// </summary>
        [Range(0.1f, 10f)]
        public float strength = 3f;

        [Range(1f, 1000f)]
        public float frequency = 133f;

        public override string GetName()
        {
            return "Shake screen";
        }

        protected override void OnStart()
        {
            Debug.Log("Try start shake?");
            MonoBehaviourSingleton<CameraEffectsSystem>.Instance.StartCoroutine(MonoBehaviourSingleton<CameraEffectsSystem>.Instance.Shake(strength, frequency, time, () => { isEnded = true; }));
        }

        protected override void OnUpdate()
        {

        }
    }
}
