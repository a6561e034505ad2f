/*
 * Base for input-driven minigames. PlayMinigame runs the subclass's OnStart, marks it started,
 * optionally enables slow motion and shows option or continuous-direction UI wired to subclass
 * callbacks. While running, Update feeds input to OnUpdate and calls OnAction on Interact; when a
 * subclass sets isEnded or an allowed Back press cancels, OnEnd receives result, slow motion is
 * switched off and the highlighter resets.
 */
using System;
using UnityEngine;

public abstract class MinigameBase : MonoBehaviour {

    public Action<int> OnEnd;

    [SerializeField]
    protected int numOptions = 1;

    [SerializeField]
    protected int startOption = 0;

    [SerializeField]
    protected bool isSlowMotion = false;

    [SerializeField]
    protected bool isContinous = false;

    [SerializeField]
    protected bool isCancelable = false;

    /// <summary>
    /// Reported through OnEnd; stays -1 unless a subclass assigns it.
    /// </summary>
    protected int result = -1;
    protected bool isEnded = false;
    protected bool canCancelNow = true;


    private bool isStarted = false;
    PlayerInputActions input;


    private void Start() {
        input = PlayerInputActions.GetInstance();
    }



    abstract protected void OnOptionChange(int newOption);
    abstract protected void OnDirectionPress(bool isLeft);
    abstract protected void OnUpdate(PlayerInputActions input);
    abstract protected void OnAction();
    abstract protected void OnStart();
    abstract protected void OnCancel();


    private void Update() {
        if (isStarted == true && isEnded == false) {
            OnUpdate(input);

            if (input.Interact.WasPressed) {
                OnAction();
            }

            // Checked after OnUpdate and OnAction so a subclass can finish the game in the same
            // frame; isEnded then stops further updates.
            if (isEnded) {
                if (OnEnd != null) OnEnd.Invoke(result);

                if (isSlowMotion) SlowMotionManager.Instance.TurnSlowMotionOff();
                WireframeHighlighter.Instance.ResetToCurrentEntity();

            } else if (isCancelable && canCancelNow && input.Back.WasPressed) {
                // isEnded is set before OnCancel and OnEnd run, so the game is already stopped
                // when they execute.
                isEnded = true;
                OnCancel();
                if (OnEnd != null) OnEnd.Invoke(result);

                if (isSlowMotion) SlowMotionManager.Instance.TurnSlowMotionOff();
                WireframeHighlighter.Instance.ResetToCurrentEntity();
            }
        }
    }




    public void PlayMinigame() {
        isEnded = false;

        OnStart();

        isStarted = true;

        if (isSlowMotion) SlowMotionManager.Instance.TurnSlowMotionOn();

        // A discrete game with one option shows no option UI; OnOptionChange is called directly so
        // the starting option is applied immediately.
        if (!isContinous && numOptions > 1) {
            GUIManager.Instance.ShowLeftRightOptions(numOptions, startOption, OnOptionChange);
            OnOptionChange(startOption);

        } else if (isContinous) {
            GUIManager.Instance.ShowLeftRightContinous(OnDirectionPress);
        }
    }



    protected void OnDrawGizmos() {
        Gizmos.DrawIcon(transform.position, "icon_selvefen_minigame.png", true);
    }
}
