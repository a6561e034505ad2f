/*
 * Mash quick-time event: while the animator is in its Mash state, each new press of the QTE action
 * adds to a fill percentage that drains over time, succeeding at 100 percent and failing when the
 * duration runs out. OnStart fires when a press raises the fill from zero and OnStop when decay
 * brings it back to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;
using System;

[RequireComponent(typeof(Animator))]
public class QTEMashPrompt : QTEPrompt
{
    public Action OnStop;
    public Action OnStart;

    [SerializeField] Image fillFrame;

    bool isPressed;
    public float percentIncrement = 10.0f;
    public float percentDecay = 30.0f;
    float currentPercent;

    void Start()
    {
        // qteType 1 selects the mash branch of the shared prompt animator; the timing prompt sets
        // 0.
        animator.SetInteger("qteType", 1);
        fillFrame.fillAmount = 0.0f;
    }


    protected override void OnUpdate()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Mash"))
        {
            // Advances by the frame's deltaTime, so with duration 5 it ends after 5 seconds.
            currentTime = Mathf.Min(1.0f, currentTime + Time.deltaTime / duration);

            if (currentPercent > 0)
            {
                // Decay is per second; at 30, a fill of 10 percent drains in about a third of a
                // second.
                currentPercent = Mathf.Max(0.0f, currentPercent - percentDecay * Time.deltaTime);
                if (currentPercent == 0)
                {
                    OnStop?.Invoke();
                }
            }

            // isPressed makes a held button count once; it is reset only on a frame where the
            // button is released.
            if (input.QTEAction.IsPressed && !isPressed)
            {
                isPressed = true;
                if (currentPercent == 0)
                {
                    OnStart?.Invoke();
                }
                currentPercent += percentIncrement;
                if (currentPercent >= 100.0f)
                {
                    Success();
                }
            }

            if (!input.QTEAction.IsPressed)
            {
                isPressed = false;
            }

            if (currentTime == 1.0f)
            {
                Fail();
            }

            // The fill is capped at 1 because presses can push the percentage past 100.
            fillFrame.fillAmount = Mathf.Min(currentPercent / 100.0f, 1.0f);
        }
    }
}
