/*
 * Finds a child of the character's transform by name and moves its SkinnedMeshRenderer blend shape
 * weights linearly from their starting values over blendTime. Shape index i moves to
 * targetShapeValues[i].
 */
using UnityEngine;
using System;

namespace SelveFen
{
  [Serializable]
  [SubActionGroup(SubActionGroup.Animation)]
  public class SubActionBlendShapeByName : SubAction
  {
    public InteractiveObjectCharacter character;
    public string targetName = string.Empty;
    public float blendTime = 1.0f;
    public float[] targetShapeValues;
    float[] initialShapeValues;
    float timer = 0;
    SkinnedMeshRenderer renderer;

    public override string GetName()
    {
      return "Blend shape on " + targetName + " of " + (character != null ? character.l_name : "NULL");
    }

    protected override void OnStart()
    {
      // A missing character or an empty name ends the action at once without touching any
      // renderer.
      if (character == null || targetName == string.Empty)
      {
        isEnded = true;
        return;
      }

      timer = 0;

      renderer = character.transform.Find(targetName).GetComponent<SkinnedMeshRenderer>();
      initialShapeValues = new float[targetShapeValues.Length];
      for (int i = 0; i < targetShapeValues.Length; i++)
      {
        initialShapeValues[i] = renderer.GetBlendShapeWeight(i);
      }
    }

    protected override void OnUpdate()
    {
      timer = Mathf.Min(blendTime, timer + Time.deltaTime);
      for (int j = 0; j < targetShapeValues.Length; j++)
      {
        // With blendTime 0 the timer clamps to 0 and the fraction is taken as 1. The weights then
        // jump straight to their targets, and the action ends on the first update.
        renderer.SetBlendShapeWeight(j, Mathf.Lerp(initialShapeValues[j], targetShapeValues[j], blendTime > 0 ? timer / blendTime : 1f));
      }
      if (timer == blendTime)
      {
        isEnded = true;
      }
    }
  }
}
