/*
 * Uses DOTween to move one float shader property on each target's renderer to targetValue over
 * blendTime, and marks the sub-action ended when all the tweens finish.
 */
using UnityEngine;
using System;

using DG.Tweening;

namespace SelveFen
{
  [Serializable]
  [SubActionGroup(SubActionGroup.Animation)]
  public class SubActionBlendMaterial : SubAction
  {
    public BlendType blendType;
    /// <summary>
    /// The value picks the property to tween: Emission drives _EmissionStrength, Blend drives
    /// _Blend and UnlitStrenght drives _UnlitStrength.
    /// </summary>
    public enum BlendType
    {
      Emission,
      Blend,
      UnlitStrenght
    }

    public GameObject[] targets;
    public Ease easeType = Ease.Linear;
    public float blendTime = 1.0f;
    public float targetValue = 1.0f;

    private UnityEngine.Renderer[] renderers;

    public override string GetName()
    {
      return "Blend materials on " + (targets != null ? targets.Length : 0) + " objects to " + targetValue;
    }

    protected override void OnStart()
    {
      // With no targets nothing is tweened and the sub-action ends at once.
      if (targets == null || targets.Length == 0)
      {
        isEnded = true;
        return;
      }

      Sequence animationSequence = DOTween.Sequence();
      renderers = new UnityEngine.Renderer[targets.Length];

      for (int i = 0; i < renderers.Length; i++)
      {
        renderers[i] = targets[i].GetComponent<UnityEngine.Renderer>();
        renderers[i].material = renderers[i].sharedMaterial;
        if (blendType == BlendType.Blend)
        {
          // Join runs each target's tween in parallel, so the whole sequence lasts blendTime in
          // total rather than blendTime per target.
          animationSequence.Join(renderers[i].material.DOFloat(targetValue, "_Blend", blendTime)).SetEase(easeType);
        }
        else if (blendType == BlendType.Emission)
        {
          animationSequence.Join(renderers[i].material.DOFloat(targetValue, "_EmissionStrength", blendTime)).SetEase(easeType);
        }
        else if (blendType == BlendType.UnlitStrenght)
        {
          animationSequence.Join(renderers[i].material.DOFloat(targetValue, "_UnlitStrength", blendTime)).SetEase(easeType);
        }
      }

      // OnUpdate does nothing, so this callback alone decides when the sub-action ends.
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
