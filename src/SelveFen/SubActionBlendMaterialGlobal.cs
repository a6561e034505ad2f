/*
 * Uses DOTween to move one float shader property directly on a Material asset to targetValue over
 * blendTime, so every renderer using that material changes together. The sub-action ends when the
 * tween completes.
 */
using UnityEngine;
using System;

using DG.Tweening;

namespace SelveFen
{
  [Serializable]
  [SubActionGroup(SubActionGroup.Animation)]
  public class SubActionBlendMaterialGlobal : SubAction
  {
    public BlendType blendType;
    public enum BlendType
    {
      Emission,
      Blend,
      UnlitStrenght
    }

    public Material target;
    public Ease easeType = Ease.Linear;
    public float blendTime = 1.0f;
    public float targetValue = 1.0f;

    private UnityEngine.Renderer[] renderers;

    public override string GetName()
    {
      return "Blend materials on " + (target != null ? target.name : "nothing") + " to " + targetValue;
    }

    protected override void OnStart()
    {
      // Without a material the sub-action ends immediately.
      if (target == null)
      {
        isEnded = true;
        return;
      }

      Sequence animationSequence = DOTween.Sequence();
      // The array has length one, so the loop below adds exactly one tween.
      renderers = new UnityEngine.Renderer[1];

      for (int i = 0; i < renderers.Length; i++)
      {
        if (blendType == BlendType.Blend)
        {
          // The property name follows blendType: _Blend, _EmissionStrength or _UnlitStrength.
          animationSequence.Join(target.DOFloat(targetValue, "_Blend", blendTime)).SetEase(easeType);
        }
        else if (blendType == BlendType.Emission)
        {
          animationSequence.Join(target.DOFloat(targetValue, "_EmissionStrength", blendTime)).SetEase(easeType);
        }
        else if (blendType == BlendType.UnlitStrenght)
        {
          animationSequence.Join(target.DOFloat(targetValue, "_UnlitStrength", blendTime)).SetEase(easeType);
        }
      }

      // OnUpdate is empty, so this callback is the only place the action ends.
      animationSequence.OnComplete(delegate ()
      {
        isEnded = true;
      });
    }

    protected override void OnUpdate()
    {

    }
  }
}
