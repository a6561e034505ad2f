/*
 * Base for quick-time-event prompts: it pins a canvas element to the world position it was spawned
 * at, shows an input icon for the last device type used, and leaves the outcome to a subclass's
 * OnUpdate. Success and Fail report through OnResult, trigger the matching animation and schedule
 * the object's destruction, and only the first of them called takes effect.
 */
using UnityEngine;
using SelveFen;
using InControl;
using System;

[RequireComponent(typeof(Animator))]
public abstract class QTEPrompt : MonoBehaviour
{
    public GameObject iconXbox;
    public GameObject iconPlaystation;
    public GameObject iconPC;
    public Action<bool> OnResult;

    public float duration = 5.0f;
    protected float currentTime = 0.0f;
    protected Animator animator;
    protected RectTransform rectTransform;
    protected PlayerInputActions input;

    /// <summary>
    /// Captured in Awake from the spawn transform, which PromptManager sets to a world point; after
    /// that the transform holds screen coordinates.
    /// </summary>
    Vector3 worldPosition = Vector3.zero;
    /// <summary>
    /// Guards Success and Fail so only the first outcome is reported and animated.
    /// </summary>
    bool hasResult;

    void Awake()
    {
        animator = GetComponent<Animator>();
        rectTransform = GetComponent<RectTransform>();

        input = PlayerInputActions.GetInstance();

        worldPosition = transform.position;
        animator.Update(Time.deltaTime);
        Vector3 placeToPresent = Camera.main.WorldToScreenPoint(worldPosition);
        placeToPresent.z = 0;
        rectTransform.position = placeToPresent;

        SetIcon();
    }

    void Update()
    {
        Vector3 placeToPresent = Camera.main.WorldToScreenPoint(worldPosition);
        placeToPresent.z = 0;
        rectTransform.position = placeToPresent;

        OnUpdate();
    }

    void SetIcon()
    {
        iconPlaystation.SetActive(false);
        iconXbox.SetActive(false);
        iconPC.SetActive(false);
        if (input.LastInputType == BindingSourceType.DeviceBindingSource)
        {
            // Any controller whose name does not contain "playstation" gets the Xbox icon.
            string deviceName = InControl.InputManager.ActiveDevice.Name.ToLower();
            if (deviceName.Contains("playstation"))
            {
                iconPlaystation.SetActive(true);
            }
            else
            {
                iconXbox.SetActive(true);
            }
        }
        else
        {
            iconPC.SetActive(true);
        }
    }

    protected void Fail()
    {
        if (hasResult) return;
        hasResult = true;
        OnResult?.Invoke(false);
        animator.SetTrigger("fail");
        // Destruction waits for the length of the animator's current state as read right after the
        // trigger is set.
        Destroy(this.gameObject, animator.GetCurrentAnimatorStateInfo(0).length);
    }

    protected void Success()
    {
        if (hasResult) return;
        hasResult = true;
        OnResult?.Invoke(true);
        animator.SetTrigger("success");
        Destroy(this.gameObject, animator.GetCurrentAnimatorStateInfo(0).length);
    }

    protected abstract void OnUpdate();
}
