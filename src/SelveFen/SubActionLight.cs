/*
 * Tweens the color, the intensity, or both, of every listed light with one duration and easing. It
 * finishes only when the combined DOTween sequence completes.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Scene)]
	public class SubActionLight : SubAction
	{
		public Light[]		lights;
		public bool			changeColor		= false;
		public Ease			easeType		= Ease.Linear;
		public float		time			= 1f;
		public bool			changeIntensity = true;
		public float		targetIntensity = 1f;
		public Color		targetColor		= Color.white;


		public override string GetName()
		{
			return "Control light";
		}

		protected override void OnStart()
		{
			Sequence lightSeq = DOTween.Sequence();
			for (int i = 0; i < lights.Length; i++)
			{
				if(changeColor)
                {
					// Join puts each tween at the same point in the sequence, so all lights change
					// in parallel; for example, 3 lights with time 1 all finish after 1 second,
					// not 3.
					lightSeq.Join(lights[i].DOColor(targetColor, time).SetEase(easeType));
				}
				if(changeIntensity)
                {
					lightSeq.Join(lights[i].DOIntensity(targetIntensity, time).SetEase(easeType));
				}
			}

			lightSeq.OnComplete(() => {
				isEnded = true;
			});
		}

		protected override void OnUpdate()
		{
		}
	}
}
