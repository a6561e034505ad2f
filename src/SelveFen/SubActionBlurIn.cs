/*
 * Sub-action that asks the camera effects singleton to blur in over time seconds. It does not end
 * in OnStart; it stays running until the effect's completion callback sets isEnded.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Effects)]
    public class SubActionBlurIn : SubAction
    {
        #region Public fields

        public float time = 1;

        #endregion

        #region Public methods

        public override string GetName()
        {
            return "Blur in";
        }

        #endregion

        #region Protected methods

        protected override void OnStart()
        {
            MonoBehaviourSingleton<CameraEffectsSystem>.Instance.BlurIn(time, delegate()
            {
                isEnded = true;
            });
        }

        protected override void OnUpdate()
        {
        }

        #endregion
    }
}
