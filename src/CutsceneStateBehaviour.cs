/*
 * Animator state machine behaviour that tracks whether a cutscene is running and raises callbacks
 * as states and sub-state machines are entered and left. Entering a state or a state machine sets
 * the flag, and leaving the state machine clears it. Leaving a single state clears the flag only
 * when the animator's justStopped bool is set, and that bool is then reset. Other code can read or
 * override the flag through IsCutscene and SetCutscene.
 */
using UnityEngine;

public class CutsceneStateBehaviour : StateMachineBehaviour
{
    public System.Action<Animator> OnCutsceneStart = null;
    public System.Action<Animator> OnCutsceneEnd = null;

    public System.Action<Animator> OnAnimationStart = null;
    public System.Action<Animator> OnAnimationEnd = null;

    bool isCutscene = false;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        isCutscene = true;

        base.OnStateEnter(animator, stateInfo, layerIndex);

        if (OnAnimationStart != null)
        {
            OnAnimationStart(animator);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Resetting justStopped here means it clears the flag for one state exit only.
        if (animator.GetBool("justStopped"))
        {
            animator.SetBool("justStopped", false);
            isCutscene = false;
        }

        base.OnStateExit(animator, stateInfo, layerIndex);

        if (OnAnimationEnd != null)
        {
            OnAnimationEnd(animator);
        }
    }

    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        isCutscene = true;

        base.OnStateMachineEnter(animator, stateMachinePathHash);

        if (OnCutsceneStart != null)
        {
            OnCutsceneStart(animator);
        }
    }

    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        isCutscene = false;

        base.OnStateMachineExit(animator, stateMachinePathHash);

        if (OnCutsceneEnd != null)
        {
            OnCutsceneEnd(animator);
        }
    }

    public bool IsCutscene()
    {
        return isCutscene;
    }

    public void SetCutscene(bool value)
    {
        isCutscene = value;
    }
}
