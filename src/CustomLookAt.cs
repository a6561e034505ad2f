/*
 * Drives a LookAtIK solver toward the lookAtPoint transform. At rest, the point sits
 * LOOK_AT_DISTANCE ahead of the character and LOOK_AT_HEIGHT above it. The LookAt overloads, the
 * interactive system's current entity and cutscene events move or reparent the point, or fade the
 * IK weight. Each FixedUpdate eases the solver's actual target, lookAtPosition, toward the point
 * around head height. A position override makes it jump straight to the fixed position instead.
 * ClearLookAt and losing the entity only raise a flag, and Update performs the reset to the rest
 * position.
 */
using UnityEngine;
using DG.Tweening;
using RootMotion.FinalIK;
using SelveFen;

/// <summary>
/// None fades head and body weights to 0, Head keeps only the head weight, and Full keeps both; the
/// eyes weight is never tweened.
/// </summary>
public enum LookAtType
{
    None,
    Full,
    Head
}

[RequireComponent(typeof(LookAtIK))]
public class CustomLookAt : MonoBehaviour
{
    public const float LOOK_AT_DISTANCE = 5.0f;
    public const float LOOK_AT_HEIGHT = 1.55f;

    private const float EYES_WEIGHT = 0.5f;
    private const float BODY_WEIGHT = 0.3f;
    /// <summary>
    /// A public field, unlike the other weights, and used as the tween target for Head and Full.
    /// </summary>
    public float HEAD_WEIGHT = 0.5f;

    public Transform lookAtPoint;

    LookAtIK ik;
    LookAtType lookAtType;
    /// <summary>
    /// Raised by ClearLookAt and by losing the current entity, and consumed in Update; any LookAt
    /// call or new entity lowers it again, which cancels a pending reset.
    /// </summary>
    bool shouldCleanLookAt = false;

    Vector3 lookAtPosition;
    Vector3 overrideLookAtPosition;
    /// <summary>
    /// True only after the Vector3 overload of LookAt; FixedUpdate then uses overrideLookAtPosition
    /// directly, without easing.
    /// </summary>
    bool isPositionOverride;
    /// <summary>
    /// When true, a starting cutscene does not fade the IK weight out.
    /// </summary>
    bool isCutsceneOverride;

    private void OnEnable()
    {
        var anim = GetComponent<Animator>();
        // look at cutscene behaviours if this is player character
        var cutsceneBehaviour = anim.GetBehaviour<CutsceneStateBehaviour>();
        // Only animators whose controller carries a CutsceneStateBehaviour get cutscene
        // subscriptions.
        if(cutsceneBehaviour != null)
        {
            cutsceneBehaviour.OnCutsceneStart += OnCutsceneStart;
            cutsceneBehaviour.OnCutsceneEnd += OnCutsceneEnd;
        }
        InteractiveSystem.OnCurrentEntityChanged += CurrentEntityChanged;
    }

    private void OnDisable()
    {
        var anim = GetComponent<Animator>();
        // look at cutscene behaviours if this is player character
        var cutsceneBehaviour = anim.GetBehaviour<CutsceneStateBehaviour>();
        if (cutsceneBehaviour != null)
        {
            cutsceneBehaviour.OnCutsceneStart -= OnCutsceneStart;
            cutsceneBehaviour.OnCutsceneEnd -= OnCutsceneEnd;
        }
        InteractiveSystem.OnCurrentEntityChanged -= CurrentEntityChanged;
    }

    /// <summary>
    /// Repeats the unsubscription from OnDisable; removing a handler that is not attached has no
    /// effect.
    /// </summary>
    private void OnDestroy()
    {
        var anim = GetComponent<Animator>();
        // look at cutscene behaviours if this is player character
        var cutsceneBehaviour = anim.GetBehaviour<CutsceneStateBehaviour>();
        if (cutsceneBehaviour != null)
        {
            cutsceneBehaviour.OnCutsceneStart -= OnCutsceneStart;
            cutsceneBehaviour.OnCutsceneEnd -= OnCutsceneEnd;
        }
        InteractiveSystem.OnCurrentEntityChanged -= CurrentEntityChanged;
    }

    // Start is called before the first frame update
    void Start()
    {
        lookAtType = LookAtType.Full;
        ik = GetComponent<LookAtIK>();
        ik.solver.bodyWeight = BODY_WEIGHT;
        ik.solver.headWeight = HEAD_WEIGHT;
        ik.solver.eyesWeight = EYES_WEIGHT;
        // With the constants, the point lands 5 units ahead of the character and 1.55 units up;
        // lookAtPosition starts there, so the first FixedUpdate has nothing to ease.
        lookAtPoint.position = transform.position + transform.forward * LOOK_AT_DISTANCE + transform.up * LOOK_AT_HEIGHT;
        lookAtPosition = lookAtPoint.position;
    }

    // Update is called once per frame
    void Update()
    {
        // be sure to flip this back
        if (shouldCleanLookAt)
        {
            lookAtPoint.position = transform.position + transform.forward * LOOK_AT_DISTANCE + transform.up * LOOK_AT_HEIGHT;
            // Reparenting back to the character keeps the rest point moving and turning with it.
            lookAtPoint.parent = this.transform;
            isPositionOverride = false;
            shouldCleanLookAt = false;
        }
    }

    private void FixedUpdate()
    {
        if (isPositionOverride)
        {
            lookAtPosition = overrideLookAtPosition;
        }
        else
        {
            Vector3 currentHead = transform.position + transform.up * LOOK_AT_HEIGHT;
            Vector3 currentForward;

            // Both vectors are 5 units long and start at head height. RotateTowards turns
            // currentForward toward idealForward with maxMagnitudeDelta 0, so the length stays the
            // same. Its step is fixedDeltaTime times the gap in degrees divided by 20, taken as
            // radians. For example, a 90 degree gap at 0.02 s gives 0.09 rad, about 5 degrees, and
            // the step shrinks as the gap closes.
            currentForward = ((lookAtPosition - currentHead).normalized) * LOOK_AT_DISTANCE; //where we want to look
            Vector3 idealForward = ((lookAtPoint.position - currentHead).normalized) * LOOK_AT_DISTANCE; //where we actually want to be

            lookAtPosition = currentHead + Vector3.RotateTowards(currentForward, idealForward, Time.fixedDeltaTime * (Vector3.Angle(currentForward, idealForward) / 20.0f), 0.0f);
        }
        ik.solver.IKPosition = lookAtPosition;
    }

    public void LookAt(LookAtType type, Vector3 position, bool isOverride)
    {
        isCutsceneOverride = isOverride;

        // Parenting to the character's parent keeps the point from moving when the character
        // moves.
        lookAtPoint.parent = this.transform.parent;
        lookAtPoint.position = position;
        shouldCleanLookAt = false;
        isPositionOverride = true;
        overrideLookAtPosition = position;

        // Fades the IK weight to 1 over one second, so looking starts gradually.
        DOTween.To(() => ik.solver.IKPositionWeight, x => ik.solver.IKPositionWeight = x, 1.0f, 1.0f);

        SetLookAtType(type);
    }

    public void LookAt(LookAtType type, Transform target, bool isOverride)
    {
        isCutsceneOverride = isOverride;

        lookAtPoint.parent = target;
        // The point rides on the target at its origin, and FixedUpdate eases the solver toward it
        // as the target moves.
        lookAtPoint.localPosition = Vector3.zero;
        shouldCleanLookAt = false;
        isPositionOverride = false;

        DOTween.To(() => ik.solver.IKPositionWeight, x => ik.solver.IKPositionWeight = x, 1.0f, 1.0f);

        SetLookAtType(type);
    }

    public void SetLookAtType(LookAtType type)
    {
        if(type == LookAtType.None)
        {
            DOTween.To(() => ik.solver.headWeight, x => ik.solver.headWeight = x, 0.0f, 1.0f).SetEase(Ease.InOutCubic);
            DOTween.To(() => ik.solver.bodyWeight, x => ik.solver.bodyWeight = x, 0.0f, 1.0f).SetEase(Ease.InOutCubic);
        }
        else if(type == LookAtType.Head)
        {
            DOTween.To(() => ik.solver.headWeight, x => ik.solver.headWeight = x, HEAD_WEIGHT, 1.0f).SetEase(Ease.InOutCubic);
            DOTween.To(() => ik.solver.bodyWeight, x => ik.solver.bodyWeight = x, 0.0f, 1.0f).SetEase(Ease.InOutCubic);
        }
        else if(type == LookAtType.Full)
        {
            DOTween.To(() => ik.solver.headWeight, x => ik.solver.headWeight = x, HEAD_WEIGHT, 1.0f).SetEase(Ease.InOutCubic);
            DOTween.To(() => ik.solver.bodyWeight, x => ik.solver.bodyWeight = x, BODY_WEIGHT, 1.0f).SetEase(Ease.InOutCubic);
        }
    }

    // if no lookat call is made for an entire frame, reset the look at point to the character's forward
    public void ClearLookAt()
    {
        shouldCleanLookAt = true;
        isCutsceneOverride = false;
    }

    public void ForceEnd()
    {
        // Unlike ClearLookAt, this resets the point, the eased position and the solver target in
        // the same call, without easing.
        lookAtPoint.parent = this.transform;
        lookAtPoint.position = transform.position + transform.forward * LOOK_AT_DISTANCE + transform.up * LOOK_AT_HEIGHT;
        lookAtPosition = lookAtPoint.position;
        ik.solver.IKPosition = lookAtPoint.position;
        isPositionOverride = false;
    }

    void CurrentEntityChanged(InteractiveObjectHotspot entity)
    {
        // return if not currently being controlled
        if (InteractiveSystem.playerEntity.transform != transform) return;

        if (ik != null)
        {
            if(entity == null)
            {
                shouldCleanLookAt = true;
            }
            else
            {
                // The point is placed at the entity plus its lookAtOffset and detached from the
                // character, so it stays there as the character moves.
                lookAtPoint.position = entity.transform.position + entity.lookAtOffset;
                lookAtPoint.parent = this.transform.parent;
                shouldCleanLookAt = false;
            }
        }
    }

    void OnCutsceneStart(Animator animator)
    {
        // Fades the IK weight to 0 unless the last LookAt asked for an override; OnCutsceneEnd
        // always fades it back to 1.
        if(!isCutsceneOverride) DOTween.To(() => ik.solver.IKPositionWeight, x => ik.solver.IKPositionWeight = x, 0.0f, 1.0f);
    }

    void OnCutsceneEnd(Animator animator)
    {
        DOTween.To(() => ik.solver.IKPositionWeight, x => ik.solver.IKPositionWeight = x, 1.0f, 1.0f);
    }
}
