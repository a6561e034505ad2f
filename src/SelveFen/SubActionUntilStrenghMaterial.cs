/*
 * Uses DOTween to blend the _UnlitStrength float of each target's material to targetValue over
 * blendTime, all targets in parallel. Ends when the tween sequence completes, or at once when
 * there are no targets.
 */
using UnityEngine;
using System;
using DG.Tweening;

namespace SelveFen
{
    [Serializable]
    [SubActionGroup(SubActionGroup.Animation)]
    public class SubActionUntilStrenghMaterial : SubAction
    {

        /// <summary>
        /// The ease type.
        /// </summary>
        public Ease easeType = Ease.Linear;
        /// <summary>
        /// The blend time.
        /// </summary>
        public float blendTime = 1f;
        /// <summary>
        /// The blend type.
        /// </summary>
        public BlendType blendType;
        /// <summary>
        /// The target value. 
        /// </summary>
        public float targetValue = 1.0f;
        /// <summary>
        /// The targets.
        /// </summary>
        public GameObject[] targets;

        /// <summary>
        /// Renderers found at start, one per target in the same order.
        /// </summary>
        private Renderer[] renderers;

        public enum BlendType
        {
            UnlitStrenght = 0,
        }

        public override string GetName()
        {
            return "Blend materials on " + (targets != null ? targets.Length.ToString() : "0") + " objects to " + targetValue;
        }

        

        protected override void OnStart()
        {
            if (targets == null || targets.Length == 0)
            {
                isEnded = true;
                return;
            }

            Sequence join = DOTween.Sequence();

            renderers = new Renderer[targets.Length];

            // Each target needs a Renderer; a target without one throws here.
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i] = targets[i].GetComponent<Renderer>();
                renderers[i].material = renderers[i].sharedMaterial;
                if (blendType == BlendType.UnlitStrenght)
                {
                    // Join runs the tweens side by side, so the sequence lasts blendTime. SetEase
                    // is called on the sequence that Join returns.
                    join.Join(renderers[i].material.DOFloat(targetValue, "_UnlitStrength", blendTime)).SetEase(easeType);
                }


            }

            // The end flag is set from the tween callback, so the runner sees IsEnded as true but
            // OnSubActionEnded is not raised.
            join.OnComplete(() => 
            {
                isEnded = true;
            });

            
        }

        protected override void OnUpdate()
        {

        }

    }
}
