/*
 * Tracks whether an Animator is inside an overlay state or sub-state machine. Entering either one
 * sets the flag that IsOverlay reports, and leaving the sub-state machine clears it. Only the
 * sub-state machine enter and exit raise the OnOverlayStart and OnOverlayEnd callbacks.
 */
using UnityEngine;
using System;

public class OverlayStateBehaviour : StateMachineBehaviour
{
  public Action<Animator> OnOverlayStart;
  public Action<Animator> OnOverlayEnd;

  override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    isOverlay = true;

    base.OnStateEnter(animator, stateInfo, layerIndex);
  }

  override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
  {
    isOverlay = true;

    base.OnStateMachineEnter(animator, stateMachinePathHash);

    if (OnOverlayStart != null)
    {
      OnOverlayStart(animator);
    }
  }

  override public void OnStateMachineExit(Animator animator, int stateMachinePathHash)
  {
    isOverlay = false;

    base.OnStateMachineExit(animator, stateMachinePathHash);

    if (OnOverlayEnd != null)
    {
      OnOverlayEnd(animator);
    }
  }

  bool isOverlay = false;

  public bool IsOverlay()
  {
    return isOverlay;
  }
}
