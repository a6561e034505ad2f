/*
 * Finds a child of the character's transform by name and, frame by frame in OnUpdate, moves the
 * _Blend value of its renderer's material linearly from its starting value to targetValue over
 * blendTime.
 */
using UnityEngine;
using System;

using DG.Tweening;

namespace SelveFen
{
  [Serializable]
  [SubActionGroup(SubActionGroup.Animation)]
  public class SubActionBlendMaterialByName : SubAction
  {
    public InteractiveObjectCharacter character;
    public string targetName = string.Empty;
    public float blendTime = 1.0f;
    public float targetValue = 1.0f;
    float initialValue;
    float timer = 0;
    UnityEngine.Renderer renderer;

    public override string GetName()
    {
      return "Blend materials on " + (character != null ? character.l_name : "NULL") + " " + targetName + " to " + targetValue;
    }

    protected override void OnStart()
    {
      if (character == null || targetName == string.Empty)
      {
        isEnded = true;
        return;
      }

      timer = 0;

      renderer = character.transform.Find(targetName).GetComponent<UnityEngine.Renderer>();
      renderer.sharedMaterial = renderer.material;
      initialValue = renderer.material.GetFloat("_Blend");
    }

    protected override void OnUpdate()
    {
      // The timer is clamped to blendTime, so the last step lands exactly on it and the equality
      // check ends the action. For example, blendTime 1 with 0.4 s frames gives 0.4, 0.8, then
      // 1.0.
      timer = Mathf.Min(blendTime, timer + Time.deltaTime);
      renderer.material.SetFloat("_Blend", Mathf.Lerp(initialValue, targetValue, timer / blendTime));
      if (timer == blendTime)
      {
        isEnded = true;
      }
    }
  }
}
