/*
 * Moves the blend shape weights on each target's SkinnedMeshRenderer linearly toward
 * targetShapeValues over blendTime, advanced in OnUpdate. Entry i of the array drives shape index
 * i.
 */
using UnityEngine;
using System;

namespace SelveFen
{
  [Serializable]
  [SubActionGroup(SubActionGroup.Animation)]
  public class SubActionBlendShape : SubAction
  {
    public GameObject[] targets;
    public float blendTime = 1.0f;
    public float[] targetShapeValues;
    float[] initialShapeValues;
    float timer = 0;
    SkinnedMeshRenderer[] renderers;

    public override string GetName()
    {
      return "Blend shapes on " + (targets != null ? targets.Length : 0) + " objects";
    }

    protected override void OnStart()
    {
      if (targets == null || targets.Length == 0)
      {
        isEnded = true;
        return;
      }
      timer = 0;

      renderers = new SkinnedMeshRenderer[targets.Length];
      // Start weights are read from the first target only and serve as the starting point for
      // every target, for shape indices 0 up to targetShapeValues.Length - 1.
      initialShapeValues = new float[targetShapeValues.Length];
      for (int i = 0; i < renderers.Length; i++)
      {
        renderers[i] = targets[i].GetComponent<SkinnedMeshRenderer>();
      }
      for (int i = 0; i < targetShapeValues.Length; i++)
      {
        initialShapeValues[i] = renderers[0].GetBlendShapeWeight(i);
      }
    }

    protected override void OnUpdate()
    {
      timer = Mathf.Min(blendTime, timer + Time.deltaTime);
      for (int k = 0; k < targets.Length; k++)
      {
        for (int j = 0; j < targetShapeValues.Length; j++)
        {
          renderers[k].SetBlendShapeWeight(j, Mathf.Lerp(initialShapeValues[j], targetShapeValues[j], timer / blendTime));
        }
      }
      // The Min clamp makes timer equal blendTime on the final frame, so this check ends the
      // action. For example, blendTime 0.5 with 0.2 s frames gives 0.2, 0.4, then 0.5.
      if (timer == blendTime)
      {
        isEnded = true;
      }
    }
  }
}
