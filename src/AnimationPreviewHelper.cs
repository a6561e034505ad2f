/*
 * Drives a character's Animator to preview cutscene and overlay animations, including in edit
 * mode. The transform saved on enable is restored before each play and again when the state
 * behaviour reports the end, so every preview starts and finishes at the same pose. UpdateAnimator
 * steps the Animator by hand unless paused, and a static lookup finds the helper bound to a
 * character.
 */
using UnityEngine;
using SelveFen;

[ExecuteInEditMode]
public class AnimationPreviewHelper : MonoBehaviour {

    public InteractiveObjectCharacter character;

    public int cutsceneGroupID;
    public int cutsceneAnimationID;

    [HideInInspector]
    public bool isPaused = false;

    [HideInInspector]
    public Animator animator;

    private Vector3 lastPosition;
    private Quaternion lastRotation;




    private void OnEnable() {
        animator = GetComponent<Animator>();
        SaveTransform();
    }

    public void SaveTransform() {
        lastPosition = transform.position;
        lastRotation = transform.rotation;
    }

    public void LoadTransform() {
        transform.position = lastPosition;
        transform.rotation = lastRotation;
    }


    public void Play() {

        LoadTransform();

        animator.SetInteger("cutsceneGroupID", cutsceneGroupID);
        animator.SetInteger("cutsceneAnimationID", cutsceneAnimationID);
        animator.SetTrigger("playCutsceneAnimation");
        animator.speed = 1;

        // The handler unsubscribes itself when called, so the pose is restored once per played
        // animation.
        animator.GetBehaviour<CutsceneStateBehaviour>().OnCutsceneEnd += OnCutsceneEnd;
    }

    public void PlayOverlay() {

        LoadTransform();

        animator.SetInteger("cutsceneGroupID", cutsceneGroupID);
        animator.SetInteger("cutsceneAnimationID", cutsceneAnimationID);
        animator.SetTrigger("playOverlayAnimation");
        animator.speed = 1;

        animator.GetBehaviour<OverlayStateBehaviour>().OnOverlayEnd += OnOverlayEnd;
    }

    void OnCutsceneEnd(Animator anim) {
        LoadTransform();
        animator.GetBehaviour<CutsceneStateBehaviour>().OnCutsceneEnd -= OnCutsceneEnd;
    }

    void OnOverlayEnd(Animator anim) {
        LoadTransform();
        animator.GetBehaviour<OverlayStateBehaviour>().OnOverlayEnd -= OnOverlayEnd;
    }



    public void UpdateAnimator() {
        // With no bound playables the Animator is rebound and returned to Grounded on every call
        // before stepping.
        if (animator.hasBoundPlayables == false) {
            ResetAnimator();
        }

        if (isPaused == false) {
            // Preview animation manually
            animator.SetFloat("Forward", 0);
            animator.SetFloat("Turn", 0);
            animator.speed = 1;
            // Stepping by deltaTime advances the preview outside Play mode, with Forward and Turn
            // held at zero.
            animator.Update(Time.deltaTime);
        }
    }

    public void ResetAnimator() {
        animator.Rebind();
        // Update(0) applies the Grounded state at once without advancing time.
        animator.Play("Grounded", 0);
        animator.Update(0);
        animator.speed = 1;
    }




    public static AnimationPreviewHelper GetCharacterPreview(InteractiveObjectCharacter c) {
        if (c == null) return null;

        // Linear search over every helper in the scene, returning the first whose character
        // matches, or null if none does.
        AnimationPreviewHelper[] helpers = FindObjectsOfType<AnimationPreviewHelper>();

        foreach(AnimationPreviewHelper h in helpers) {
            if (h.character == c) return h;
        }

        return null;
    }
}
