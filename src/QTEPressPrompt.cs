/*
 * Timing quick-time event: during the animator's Timing state a normalized time runs from 0 to 1
 * over the duration, and a press succeeds only near the end of that range.
 */
using UnityEngine;
using InControl;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class QTEPressPrompt : QTEPrompt
{

    void Start()
    {
        animator.SetInteger("qteType", 0);
    }
    /// <summary>
    /// With duration 2, the success window opens at 1.7 seconds and stays open until the prompt
    /// times out at 2.
    /// </summary>
    private const float SUCCESS_BEGIN = 0.85f;
    private const float SUCCESS_END = 1.0f;

    protected override void OnUpdate()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Timing"))
        {
            // Dividing deltaTime by duration normalizes progress; with duration 2 each second adds
            // 0.5.
            currentTime = Mathf.Min(1.0f, currentTime + Time.deltaTime / duration);
            animator.SetFloat("time", currentTime);
            Debug.Log(currentTime);
            if (input.QTEAction.WasPressed)
            {
                if (currentTime >= SUCCESS_BEGIN && currentTime <= SUCCESS_END)
                {
                    Success();
                }
                else
                {
                    Fail();
                }
            }
            else if (currentTime == 1.0f)
            {
                Fail();
            }
        }
    }
}
