/*
 * On-screen arrow prompt that follows the player on the canvas, pointing up or down, and destroys
 * itself after its fade-out or press animation. The arrow is placed just above or below the
 * player's position by a small fixed world offset, converted to screen space every frame.
 */
using UnityEngine;
using SelveFen;
using System;

[RequireComponent(typeof(Animator))]
public class ArrowPrompt : MonoBehaviour
{
    public Action OnPress;
    protected Animator animator;
    protected RectTransform rectTransform;
    protected PlayerInputActions input;
    protected bool isUp;

    public readonly Vector3 DEFAULT_OFFSET = new Vector3(0.0f, 0.1f);

    public void SetUp(bool up)
    {
        isUp = up;
        // A negative Y scale mirrors the arrow vertically, so one graphic serves both directions.
        rectTransform.localScale = new Vector3(1.0f, isUp ? 1 : -1, 1.0f);
    }

    void Awake()
    {
        animator = GetComponent<Animator>();
        rectTransform = GetComponent<RectTransform>();

        input = PlayerInputActions.GetInstance();

        Vector3 placeToPresent = Camera.main.WorldToScreenPoint(InteractiveSystem.playerEntity.transform.position + (isUp ? DEFAULT_OFFSET : -DEFAULT_OFFSET));
        placeToPresent.z = 0;
        rectTransform.position = placeToPresent;
        // Evaluating the animator at zero elapsed time applies the entry state's pose before the
        // first rendered frame.
        animator.Update(0);
    }

    void Update()
    {
        Vector3 placeToPresent = Camera.main.WorldToScreenPoint(InteractiveSystem.playerEntity.transform.position + (isUp ? DEFAULT_OFFSET : -DEFAULT_OFFSET));
        placeToPresent.z = 0;
        rectTransform.position = placeToPresent;
    }

    public void FadeOut()
    {
        animator.SetTrigger("fadeout");
        animator.Update(0);
        // The trigger followed by Update(0) moves the animator into the fade-out state, so that
        // state's clip length sets the destruction delay.
        Destroy(this.gameObject, animator.GetCurrentAnimatorStateInfo(0).length);
    }

    public void Press()
    {
        // Listeners run before the press animation starts, while the prompt still exists.
        OnPress?.Invoke();
        animator.SetTrigger("press");
        animator.Update(0);
        Destroy(this.gameObject, animator.GetCurrentAnimatorStateInfo(0).length);
    }
}
