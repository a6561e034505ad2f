/*
 * Swaps the Animator controller on a character's transform and ends in the same frame.
 */
using UnityEngine;
using SelveFen;

[SubActionGroup(SubActionGroup.Animation), SubActionNoWait]
public class SubActionControllerOverride : SubAction
{
  public InteractiveObjectCharacter character;
  public AnimatorOverrideController controller;

  public override string GetName()
  {
    return (character != null ? character.l_name : "NULL") + " override: " + (controller != null ? controller.name : "NULL");
  }

  protected override void OnStart()
  {
    if (character != null && character.transform != null)
    {
      // With no controller given, an active AnimatorOverrideController is replaced by the
      // controller it overrides, which restores the base animations. Any other controller is left
      // as it is.
      if (controller == null)
      {
        AnimatorOverrideController currentController = character.transform.GetComponent<Animator>().runtimeAnimatorController as AnimatorOverrideController;
        if (currentController != null)
        {
          character.transform.GetComponent<Animator>().runtimeAnimatorController = currentController.runtimeAnimatorController;
        }
      }
      else
      {
        character.transform.GetComponent<Animator>().runtimeAnimatorController = controller;
      }
    }

    // The action ends whether or not the Animator was changed.
    isEnded = true;
  }

  protected override void OnUpdate()
  {

  }
}
