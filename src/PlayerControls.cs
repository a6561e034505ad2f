/*
 * Turns player input and scripted commands into a direction, a 0 to 1 speed and a desired point,
 * which PlayerCharacter.MoveInDirection receives every FixedUpdate. Update reads the shared
 * PlayerInputActions instance and fills deltaMove. It also opens the inventory or game menu and
 * handles the arrow prompts for moving between walkable zones. FixedUpdate then follows a waypoint
 * path, turns toward a rotation target, or maps deltaMove through the flattened camera forward and
 * the current zone's path. MoveTo, RotateTo and TeleportTo arrive from the character object's
 * command events and share one pending callback, which is run when a move or turn ends or before
 * another command replaces it. PlayerInputActions builds the action set and its default keyboard
 * and controller bindings on first request.
 */
using CamSwap;
using InControl;
using SelveFen;
using Pathfinding;
using RootMotion.FinalIK;
using System;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 618

/// <summary>
/// Unity adds a PlayerCharacter when this component is added; Start fetches it, and FixedUpdate
/// calls it every step without a null check.
/// </summary>
[RequireComponent(typeof(PlayerCharacter))]
public class PlayerControls : MonoBehaviour
{
    /// <summary>
    /// Filled in Start only when Camera.main exists; FixedUpdate reads Camera.main directly
    /// instead.
    /// </summary>
    private Transform cameraTransform;

    private Vector3 currentCameraForward;

    /// <summary>Access our characters external controls.</summary>
    private PlayerCharacter playerCharacter;

    /// <summary>
    /// InteractWith takes a parameter with this same name, which hides this field inside that
    /// method.
    /// </summary>
    public Transform interactionPoint;

    /// <summary>
    /// Set in OnEnable to the shared PlayerInputActions instance; Update reads it every frame, and
    /// Unity calls OnEnable before Start and Update.
    /// </summary>
    private PlayerInputActions input = null;

    /// <summary>
    /// Raw Move value, with x for sideways and y for forward; FixedUpdate turns it into a
    /// camera-relative direction. lastDeltaMove keeps the last value that was strong enough to
    /// move, and ResetMoveDirectionDelta copies the current value into it.
    /// </summary>
    private Vector2 deltaMove = Vector3.zero;
    private Vector2 lastDeltaMove = Vector2.zero;

    /// <summary>
    /// Point handed to MoveInDirection each FixedUpdate: the current waypoint while following a
    /// path, the own position while turning or blocked, and position plus direction times speed in
    /// free movement, always at the transform's own y.
    /// </summary>
    public Vector3 desiredPosition;
    private Vector3 targetPosition = Vector3.zero;

    /// <summary>Our direction- variable lifted out of our FixedUpdate so we can just set it once, and use it in both pathfinding and standard movement code paths.</summary>
    private Vector3 moveDirection = Vector3.zero;

    /// <summary>
    /// Movement scale from 0 to 1, recomputed every FixedUpdate and capped at 0.5 when alwaysWalk
    /// is set.
    /// </summary>
    public float speed = 1f;

    public bool alwaysWalk = false;

    /// <summary>Hack so we can override animations during rotation.</summary>
    private Vector3 rotationTarget = Vector3.zero;

    /// <summary>Are we rotating to target? Hack so we can override animations during rotation.</summary>
    private bool isRotating = false;

    private Vector3 pathfindingPosition = Vector3.zero;
    private Vector3 lastPathfindingPosition = Vector3.zero;

    // Pathfinding assumes three-dimensional space, but our game has fixed y,
    // so our nav is just two dimensions (X and Z), with y constant.

    private Seeker seeker;

    private List<Vector3> path;

    /// <summary>
    /// nextWaypointDistance is compared squared, so 0.9 is checked against 0.81; slowdownDistance
    /// sets how far from the final point the path speed begins to fall.
    /// </summary>
    public float nextWaypointDistance = 0.9f;
    public float endReachedDistance = 0.15f;
    public float slowdownDistance = 0.6f;

    /// <summary>
    /// Static, so one flag serves every PlayerControls instance; while it is set, Update ignores
    /// movement and buttons, and IsInputBlocked reports true.
    /// </summary>
    private static bool isFollowingPath = false;

    /// <summary>
    /// Index into path of the point being walked toward; reaching path.Count means the path is
    /// finished.
    /// </summary>
    private int currentWaypoint = 0;

    public event Action<PlayerControls> OnInteractionStop;

    private CustomLookAt lookAt;

    private GUIWindowGameplay gameplay;

    /// <summary>
    /// The single pending completion action for MoveTo or RotateTo; it is run and cleared when a
    /// path or turn ends, when the search fails, or before a new command takes its place.
    /// </summary>
    private Action currentCallback = null;

    public InteractionObject interactionObject;
    private InteractionSystem interactionSystem;

    /// <summary>
    /// Set in Awake; while it is null, zone prompts and snapping to the zone path are skipped.
    /// </summary>
    public WalkableActor walkable = null;

    /// <summary>
    /// Copied from MoveTo's isSlowDownAtEnd; when false, the path speed stays at 1 instead of
    /// easing down near the end.
    /// </summary>
    private bool isSlowDown = true;

    /// <summary>
    /// Static and shared by all instances; each holds the prompt shown while a zone exists above or
    /// below, and is set back to null when the prompt is pressed or faded out.
    /// </summary>
    public static ArrowPrompt upPrompt = null;
    public static ArrowPrompt downPrompt = null;
    
    /// <summary>
    /// targetDirection is the camera-relative direction worked out in FixedUpdate.
    /// lastTargetDirection keeps the last one used with enough speed, so the character keeps that
    /// facing when input drops off.
    /// </summary>
    private Vector3 lastTargetDirection = Vector3.zero;
    private Vector3 targetDirection = Vector3.zero;

    /// <summary>
    /// angleCheck switches between these two values: Start uses SMALL_ANGLE_CHECK and
    /// ResetMoveDirectionDelta uses BIG_ANGLE_CHECK.
    /// </summary>
    [SerializeField]
    private float SMALL_ANGLE_CHECK = 7.5f;

    [SerializeField]
    private float BIG_ANGLE_CHECK = 15f;

    private float angleCheck;

    [SerializeField]
    private float DIRECTION_DAMPING = 3.0f;

    /// <summary>
    /// Caches components and the gameplay window, then subscribes a debug logger to
    /// InteractiveSystem.OnCurrentEntityChanged that prints which hotspot, if any, is in range.
    /// </summary>
    private void Start()
    {
        desiredPosition = transform.position;
        angleCheck = SMALL_ANGLE_CHECK;
        lookAt = GetComponent<CustomLookAt>();
        interactionSystem = GetComponent<InteractionSystem>();
        seeker = GetComponent<Seeker>();
        gameplay = FindObjectOfType<GUIWindowGameplay>();

        if (Camera.main != null)
        {
            cameraTransform = Camera.main.transform;
        }

        // Access our animation component.
        playerCharacter = GetComponent<PlayerCharacter>();
        
        // _actionDebug is static, so the logging delegate is built once and later instances reuse
        // that same delegate.
        if (_actionDebug == null)
            _actionDebug = delegate (InteractiveObjectHotspot entity)
            {
                if (entity == null)
                    Debug.Log("NO ENTITY IN RANGE");
                else
                    Debug.Log("ENTITY IN RANGE: " + Language.Get(entity.l_name, "Hotspots"));
            };
        InteractiveSystem.OnCurrentEntityChanged += _actionDebug;
    }

    /// <summary>
    /// Awake runs before OnEnable and Start, so walkable is set before the first Update reads it.
    /// </summary>
    void Awake()
    {
        walkable = gameObject.GetComponent<WalkableActor>();
    }

    /// <summary>
    /// Hooks Save and Load to the SaveTest singleton, and MoveTo, RotateTo and TeleportTo to the
    /// character object's command events; the EntityCharacter and CinematicActor lookups are used
    /// without null checks.
    /// </summary>
    private void OnEnable()
    {
        input = PlayerInputActions.GetInstance();
        MonoBehaviourSingleton<SaveTest>.Instance.OnSaveScene += Save;
        MonoBehaviourSingleton<SaveTest>.Instance.OnLoadScene += Load;

        InteractiveObjectCharacter interactiveObject = GetComponent<EntityCharacter>().characterObject;

        interactiveObject.OnMoveToCommand += MoveTo;
        interactiveObject.OnRotateToCommand += RotateTo;
        interactiveObject.OnTeleportToCommand += TeleportTo;

        GetComponent<CinematicActor>().OnActiveZoneChanged += ResetMoveDirectionDelta;
    }

    /// <summary>
    /// Removes the handlers OnEnable added, so a disabled player no longer answers scene save,
    /// scene load or scripted commands.
    /// </summary>
    private void OnDisable()
    {
        MonoBehaviourSingleton<SaveTest>.Instance.OnSaveScene -= Save;
        MonoBehaviourSingleton<SaveTest>.Instance.OnLoadScene -= Load;

        InteractiveObjectCharacter interactiveObject = GetComponent<EntityCharacter>().characterObject;

        interactiveObject.OnMoveToCommand -= MoveTo;
        interactiveObject.OnRotateToCommand -= RotateTo;
        interactiveObject.OnTeleportToCommand -= TeleportTo;

        GetComponent<CinematicActor>().OnActiveZoneChanged -= ResetMoveDirectionDelta;
    }

    /// <summary>
    /// Repeats OnDisable's removals; in C#, removing a delegate that is not subscribed leaves the
    /// event unchanged, so the second pass has no effect.
    /// </summary>
    private void OnDestroy()
    {
        MonoBehaviourSingleton<SaveTest>.Instance.OnSaveScene -= Save;
        MonoBehaviourSingleton<SaveTest>.Instance.OnLoadScene -= Load;

        InteractiveObjectCharacter interactiveObject = GetComponent<EntityCharacter>().characterObject;

        interactiveObject.OnMoveToCommand -= MoveTo;
        interactiveObject.OnRotateToCommand -= RotateTo;
        interactiveObject.OnTeleportToCommand -= TeleportTo;

        GetComponent<CinematicActor>().OnActiveZoneChanged -= ResetMoveDirectionDelta;
    }

    /// <summary>
    /// Reads input only when no path is being followed, no turn is running, and neither the GUI nor
    /// the ActionSystem blocks the player; otherwise it clears movement, and during a path only the
    /// game menu can open.
    /// </summary>
    public void Update()
    {
        // The zones reachable above and below the current one; they stay null without a
        // WalkableActor, and the checks at the end fade out any prompt whose zone is gone.
        WalkableZone top = null;
        WalkableZone bottom = null;

        if (walkable != null)
        {
            top = walkable.GetTopZone();
            bottom = walkable.GetBottomZone();
        }

        if (!isFollowingPath && !isRotating && !GUIManager.IsOverridingPlayerControls() && !MonoBehaviourSingleton<SelveFen.ActionSystem>.Instance.IsInputBlocked())
        {
            if (top != null && upPrompt == null)
            {
                upPrompt = MonoBehaviourSingleton<PromptManager>.Instance.CreateArrowPrompt(true);
            }

            if (bottom != null && downPrompt == null)
            {
                downPrompt = MonoBehaviourSingleton<PromptManager>.Instance.CreateArrowPrompt(false);
            }

            // isInteract, isUp, isDown and isInventory mark a button as handled until it is
            // released, so holding a button fires its action once, not every frame.
            if (input.Interact.IsPressed && !isInteract)
            {
                isInteract = true;
                input.Interact.ClearInputState();
                deltaMove = Vector3.zero;

                InteractiveSystem.ExecuteInteraction(null, null);
            }
            else if (input.Up.IsPressed && upPrompt != null && !isUp)
            {
                // Up is the "Move Up" action that also feeds the Move axis, so pushing forward
                // while the up prompt is shown switches zone instead of only walking.
                isUp = true;
                input.Interact.ClearInputState();
                deltaMove = Vector3.zero;
                // Set before MoveTo so input is blocked at once. MoveTo itself sets this flag only
                // for a straight line or when the search returns, and clears it if the player is
                // already within reach.
                isFollowingPath = true;
                currentWaypoint = 0;

                input.Interact.ClearInputState();

                // The old zone's condition is set false before currentZone changes, and the new
                // zone's condition is set true after.
                if (walkable.currentZone.conditionReference.parent != null)
                {
                    MonoBehaviourSingleton<DataStorage>.Instance.SetCondition(walkable.currentZone.conditionReference.parent, walkable.currentZone.conditionReference.condition, false);
                }

                walkable.currentZone = top;

                if (walkable.currentZone.conditionReference.parent != null)
                {
                    MonoBehaviourSingleton<DataStorage>.Instance.SetCondition(walkable.currentZone.conditionReference.parent, walkable.currentZone.conditionReference.condition, true);
                }

                // Searches a path, with no slow-down, to the point the new zone's path gives for
                // the current position; on arrival the callback zeroes input and stores the
                // current facing, so free movement resumes facing the way the character arrived.
                MoveTo(top.path.GetPositionAt(transform.position), delegate
                {
                    deltaMove = Vector2.zero;
                    lastTargetDirection = transform.forward;
                }, false, false);
                // Presses the prompt and drops the static reference, so a fresh prompt is created
                // when another zone is available.
                upPrompt.Press();
                upPrompt = null;
            }
            else if (input.Up.IsPressed && upPrompt == null && !isUp)
            {
                // With no zone above, Up turns the character about the downward axis by 500
                // degrees per second times the horizontal input, once per press; at 0.02 s per
                // frame and X = 1, that is 10 degrees.
                isUp = true;
                input.Interact.ClearInputState();
                deltaMove = Vector3.zero;

                transform.Rotate(Vector3.down, 500 * Time.deltaTime * input.Move.X);
            }
            else if (input.Down.IsPressed && downPrompt != null && !isDown)
            {
                // Same zone change as the Up branch, toward the zone below.
                isDown = true;
                input.Interact.ClearInputState();
                deltaMove = Vector3.zero;
                isFollowingPath = true;
                currentWaypoint = 0;

                input.Interact.ClearInputState();

                if (walkable.currentZone.conditionReference.parent != null)
                {
                    MonoBehaviourSingleton<DataStorage>.Instance.SetCondition(walkable.currentZone.conditionReference.parent, walkable.currentZone.conditionReference.condition, false);
                }

                walkable.currentZone = bottom;

                if (walkable.currentZone.conditionReference.parent != null)
                {
                    MonoBehaviourSingleton<DataStorage>.Instance.SetCondition(walkable.currentZone.conditionReference.parent, walkable.currentZone.conditionReference.condition, true);
                }

                MoveTo(bottom.path.GetPositionAt(transform.position), delegate
                {
                    deltaMove = Vector2.zero;
                    lastTargetDirection = transform.forward;
                }, false, false);
                downPrompt.Press();
                downPrompt = null;
            }

            if (input.Inventory.IsPressed && !isInventory)
            {
                isInventory = true;
                input.Interact.ClearInputState();
                deltaMove = Vector3.zero;

                MonoBehaviourSingleton<GUIManager>.Instance.ShowInventory();
                MonoBehaviourSingleton<GUIManager>.Instance.VibrateButton();
            }
            else if (input.GameMenu.WasPressed)
            {
                // The game menu does not open while the current window is one of the three
                // minigame windows.
                if (MonoBehaviourSingleton<GUIManager>.Instance.currentWindow != MonoBehaviourSingleton<GUIManager>.Instance.windowMinigameFrogger &&
                    MonoBehaviourSingleton<GUIManager>.Instance.currentWindow != MonoBehaviourSingleton<GUIManager>.Instance.windowMinigameKnob &&
                    MonoBehaviourSingleton<GUIManager>.Instance.currentWindow != MonoBehaviourSingleton<GUIManager>.Instance.windowMinigamePipes)
                {
                    input.Interact.ClearInputState();
                    deltaMove = Vector3.zero;

                    MonoBehaviourSingleton<GUIManager>.Instance.ShowGameMenu();
                    MonoBehaviourSingleton<GUIManager>.Instance.VibrateButton();
                }
            }
            else
            {
                // Unless Inventory or GameMenu fired, deltaMove takes the Move value here,
                // replacing any zeroing done by the branches above in the same frame.
                deltaMove = input.Move.Value;
            }

            // Releasing a button re-arms it for the next press; Interact re-arms only while the
            // GUI and ActionSystem do not block input.
            if (!input.Inventory.IsPressed)
            {
                isInventory = false;
            }
            if (!input.Up.IsPressed)
            {
                isUp = false;
            }
            if (!input.Down.IsPressed)
            {
                isDown = false;
            }

            if (!input.Interact.IsPressed && !GUIManager.IsOverridingPlayerControls() && !MonoBehaviourSingleton<SelveFen.ActionSystem>.Instance.IsInputBlocked())
            {
                isInteract = false;
            }
        }
        else
        {
            // Nulling both makes the checks below fade out any shown prompt while a path, a turn
            // or a GUI override is active.
            bottom = null;
            top = null;

            if (!isFollowingPath)
            {
                // Without a path, leftover input is cleared so the player stops instead of moving
                // on an old deltaMove; during a path, FixedUpdate drives the motion.
                deltaMove = lastDeltaMove = Vector2.zero;
                speed = 0f;
                moveDirection = transform.forward;
            } 
            else if (input.GameMenu.WasPressed &&
                    MonoBehaviourSingleton<GUIManager>.Instance.currentWindow != MonoBehaviourSingleton<GUIManager>.Instance.windowMinigameFrogger &&
                    MonoBehaviourSingleton<GUIManager>.Instance.currentWindow != MonoBehaviourSingleton<GUIManager>.Instance.windowMinigameKnob &&
                    MonoBehaviourSingleton<GUIManager>.Instance.currentWindow != MonoBehaviourSingleton<GUIManager>.Instance.windowMinigamePipes)
            {
                input.Interact.ClearInputState();
                deltaMove = Vector3.zero;

                MonoBehaviourSingleton<GUIManager>.Instance.ShowGameMenu();
                MonoBehaviourSingleton<GUIManager>.Instance.VibrateButton();
            }
        }

        // A prompt whose zone is no longer available fades out, and its static reference is
        // cleared so it can be created again later.
        if (top == null && upPrompt != null)
        {
            upPrompt.FadeOut();
            upPrompt = null;
        }

        if (bottom == null && downPrompt != null)
        {
            downPrompt.FadeOut();
            downPrompt = null;
        }
    }

    /// <summary>
    /// Picks one of four modes (following a path, turning toward rotationTarget, free
    /// camera-relative movement, or standing still when blocked), then hands direction, speed and
    /// desired point to MoveInDirection.
    /// </summary>
    private void FixedUpdate()
    {
        float distanceToEnd = -1f;

        if (PlayerControls.isFollowingPath && path != null)
        {
            moveDirection = transform.forward;

            // The current waypoint's y replaces the own y, so waypoint distances are measured only
            // in X and Z.
            this.pathfindingPosition = this.transform.position;

            if (currentWaypoint < path.Count && currentWaypoint >= 0)
            {
                this.pathfindingPosition.y = path[currentWaypoint].y;
            }

            // Skips every waypoint already closer than nextWaypointDistance, but never past the
            // last one; with 0.9, a waypoint 0.8 away (0.64 < 0.81) is passed in the same step.
            while (currentWaypoint < path.Count - 1 && (this.pathfindingPosition - path[currentWaypoint]).sqrMagnitude < nextWaypointDistance * nextWaypointDistance)
            {
                currentWaypoint++;
            }

            // The last point counts as reached only when its squared distance is below
            // float.Epsilon. An empty path, or a one-point search result whose index starts at 1,
            // already equals path.Count and ends on the first step.
            if (currentWaypoint == path.Count - 1 && (this.pathfindingPosition - path[currentWaypoint]).sqrMagnitude < float.Epsilon)
            {
                currentWaypoint++;
            }

            if (currentWaypoint == path.Count)
            {
                // At the path end, movement stops, the current facing becomes the direction for
                // free movement, input is unblocked, and then the pending callback runs.
                deltaMove = lastDeltaMove = Vector2.zero;
                this.lastTargetDirection = this.targetDirection = transform.forward;
                this.speed = 0f;
                PlayerControls.isFollowingPath = false;

                if (this.currentCallback != null)
                {
                    this.currentCallback();
                }

                this.currentCallback = null;
            }
            else
            {
                // Only the direction to the waypoint is flattened; toEnd keeps any height
                // difference between the final point and the current waypoint's y.
                Vector3 toWaypoint = path[currentWaypoint] - this.pathfindingPosition;
                Vector3 toEnd = path[path.Count - 1] - this.pathfindingPosition;
                toWaypoint.y = 0f;

                float actualSlowdownDistance = slowdownDistance;

                if (!isSlowDown)
                {
                    actualSlowdownDistance = 0.0f;
                }

                // A zero slowdown distance, whether set directly or through isSlowDown being
                // false, gives full speed and avoids dividing by zero below.
                if (actualSlowdownDistance == 0f)
                {
                    this.speed = 1f;
                }
                else
                {
                    // Speed falls with distance to the final point. With slowdownDistance 0.6, a
                    // point 0.3 away gives 0.5, and 0.09 away gives 0.15, raised to the 0.33
                    // floor. With alwaysWalk the divisor halves to 0.3, so 0.3 away gives 1, which
                    // the cap below lowers to 0.5.
                    this.speed = Mathf.Clamp((path[path.Count - 1] - this.pathfindingPosition).magnitude / (alwaysWalk ? slowdownDistance / 2.0f : slowdownDistance), 0.33f, 1f);
                }

                distanceToEnd = toEnd.magnitude + 0.01f;
                moveDirection = toWaypoint.normalized;

                // The desired point is the current waypoint at the character's own height.
                this.desiredPosition = path[currentWaypoint];
                this.desiredPosition.y = this.transform.position.y;
            }
        }
        else
        {
            if (isRotating)
            {
                // The target is measured at its own height, so only the horizontal direction is
                // faced; speed 0 keeps the character in place while turning.
                this.pathfindingPosition = this.transform.position;
                this.pathfindingPosition.y = this.rotationTarget.y;

                Vector3 toTarget = (this.rotationTarget - this.pathfindingPosition);
                toTarget.Normalize();

                this.speed = 0f;
                moveDirection = toTarget;
                this.desiredPosition = transform.position;

                // The turn ends once PlayerCharacter reports a turn amount below 0.005 in
                // magnitude; movement is then cleared and the callback runs, as at a path end.
                if (Mathf.Abs(this.playerCharacter.GetTurnAmount(toTarget)) < 0.005f)
                {
                    deltaMove = lastDeltaMove = Vector2.zero;
                    this.lastTargetDirection = this.targetDirection = transform.forward;
                    this.speed = 0f;
                    this.isRotating = false;

                    if (this.currentCallback != null)
                    {
                        this.currentCallback();
                    }

                    this.currentCallback = null;
                }
            }
            else if (!GUIManager.IsOverridingPlayerControls() && !MonoBehaviourSingleton<SelveFen.ActionSystem>.Instance.IsInputBlocked())
            {
                // Applies to (x, 0, y) the rotation that takes world forward onto the flattened
                // camera forward, so pushing up walks away from the camera.
                Vector3 flatForward = Camera.main.transform.forward;
                flatForward.y = 0f;

                Vector3 input = new Vector3(deltaMove.x, 0f, deltaMove.y);
                this.targetDirection = (Quaternion.FromToRotation(Vector3.forward, flatForward) * input).normalized;

                // In a walkable zone, the point one unit ahead is replaced by the zone path's
                // position for it, minus the own position, so motion follows the zone's path and
                // the offset can be shorter than 1.
                if (walkable != null && walkable.currentZone != null)
                {
                    targetDirection = walkable.currentZone.path.GetPositionAt(transform.position + targetDirection) - transform.position;
                }

                targetDirection.y = 0f;

                // Without a zone the direction was normalized, so speed is 1 for any input and 0
                // for none; in a zone, speed is the length of the snapped offset, capped at 1.
                this.speed = Mathf.Min(1f, this.targetDirection.magnitude);
                this.targetDirection.Normalize();

                // Below 0.25 the character stands still but keeps the last direction that moved
                // it; a snapped offset of 0.2 gives speed 0 and the earlier lastTargetDirection.
                if (speed > 0.25f)
                {
                    lastTargetDirection = this.targetDirection;
                    lastDeltaMove = deltaMove;
                }
                else
                {
                    speed = 0f;
                    targetDirection = lastTargetDirection;
                }

                moveDirection = targetDirection;

                this.desiredPosition = transform.position + moveDirection * speed;
                this.desiredPosition.y = transform.position.y;
            }
            else
            {
                // Blocked by the GUI or ActionSystem and not turning: stand still, facing forward.
                this.speed = 0f;
                moveDirection = transform.forward;
                this.desiredPosition = transform.position;
            }
        }

        // alwaysWalk caps speed at 0.5; otherwise speed stays at or below 1.
        if (alwaysWalk)
        {
            speed = Mathf.Min(0.5f, speed);
        }
        else
        {
            Debug.LogError("SPRIN ON");
            speed = Mathf.Min(1.0f, speed);
        }

        this.playerCharacter.MoveInDirection(moveDirection, speed, this.desiredPosition);
    }

    /// <summary>
    /// Lets other code see that a scripted path is in progress; the flag is shared by all
    /// instances.
    /// </summary>
    public static bool IsInputBlocked()
    {
        return isFollowingPath;
    }

    /// <summary>
    /// Runs when the CinematicActor's active zone changes: the current input becomes the remembered
    /// input, and angleCheck switches to BIG_ANGLE_CHECK.
    /// </summary>
    public void ResetMoveDirectionDelta(CinematicZone zone)
    {
        lastDeltaMove = deltaMove;
        angleCheck = BIG_ANGLE_CHECK;
    }

    /// <summary>
    /// Called by Seeker.StartPath when the search ends.
    /// </summary>
    private void OnPathFound(Path p)
    {
        // A failed search ends the move as the path's end would, so the caller and input are released.
        if (p.error)
        {
            Debug.Log("Error while searching for path!");
            PlayerControls.isFollowingPath = false;
            if (this.currentCallback != null)
            {
                this.currentCallback();
            }
            this.currentCallback = null;
            return;
        }

        // Walking starts at index 1, skipping the path's first point; input is cleared and stays
        // blocked while the path is walked.
        path = p.vectorPath;
        speed = 1f;
        PlayerControls.isFollowingPath = true;
        deltaMove = lastDeltaMove = Vector3.zero;
        currentWaypoint = 1;
    }

    /// <summary>
    /// Releases any earlier pending callback first, then either finishes at once, walks a straight
    /// one-point path when forceLine is set, or asks the Seeker for a path and waits for
    /// OnPathFound.
    /// </summary>
    public void MoveTo(Vector3 targetPosition, Action callback, bool isSlowDownAtEnd, bool forceLine)
    {
        Debug.Log("MOVE PLAYER TO " + targetPosition);

        if (this.currentCallback != null)
        {
            this.currentCallback();
        }

        this.currentCallback = callback;

        // Within endReachedDistance (0.15, so sqrMagnitude < 0.0225) the callback fires at once,
        // no path is started and input is not blocked.
        if ((transform.position - targetPosition).sqrMagnitude < endReachedDistance * endReachedDistance)
        {
            PlayerControls.isFollowingPath = false;
            this.currentCallback();
            this.currentCallback = null;
        }
        else
        {
            isSlowDown = isSlowDownAtEnd;

            // A forced line is a one-point path walked from index 0 with no search.
            if (forceLine)
            {
                path = new List<Vector3>();
                path.Add(targetPosition);
                currentWaypoint = 0;
                speed = 1f;
                PlayerControls.isFollowingPath = true;
            }
            else
            {
                // An old path is not walked while the new one is searched for.
                path = null;
                seeker.StartPath(transform.position, targetPosition, OnPathFound);
            }
        }
    }

    /// <summary>
    /// An instant turn faces the target with LookAt and runs the callback right away without
    /// storing it; otherwise the callback waits until FixedUpdate finishes the turn.
    /// </summary>
    public void RotateTo(Vector3 lookAtTarget, bool isInstant, Action callback)
    {
        if (this.currentCallback != null)
        {
            this.currentCallback();
            this.currentCallback = null;
        }

        this.rotationTarget = lookAtTarget;

        if (isInstant)
        {
            transform.LookAt(lookAtTarget, Vector3.up);
            moveDirection = transform.forward;

            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            this.currentCallback = callback;
            isRotating = true;
        }
    }

    /// <summary>
    /// Ends any path, releases the pending callback, moves the transform and ends the look-at;
    /// isRotating is left as it is.
    /// </summary>
    public void TeleportTo(Vector3 targetPosition)
    {
        PlayerControls.isFollowingPath = false;

        if (this.currentCallback != null)
        {
            this.currentCallback();
        }

        this.currentCallback = null;

        transform.position = targetPosition;
        lookAt.ForceEnd();
    }

    /// <summary>
    /// Places the shared interactionObject at the given point. For a single hand it stops that
    /// hand's interaction, reporting its end, before starting the new one; for HandType.Both only
    /// the position changes.
    /// </summary>
    public void InteractWith(HandType type, Vector3 interactionPoint, Vector3 additionalPoint)
    {
        this.interactionObject.transform.position = interactionPoint;

        if (type != HandType.Both)
        {
            FullBodyBipedEffector effector = FullBodyBipedEffector.LeftHand;

            if (type == HandType.Right)
            {
                effector = FullBodyBipedEffector.RightHand;
            }

            // Stopping first means OnInteractionStop is raised for the old interaction before the
            // new one begins on the same effector.
            if (this.interactionSystem.StopInteraction(effector))
            {
                this.InteractionEnded();
            }

            if (!this.interactionSystem.StartInteraction(effector, this.interactionObject, true))
            {
                Debug.Log("ERROR STARTING INTERACTION");
            }
        }
    }

    /// <summary>
    /// Per-button flags for Update's once-per-press checks, each cleared when its button is
    /// released.
    /// </summary>
    private bool isInteract = false;
    private bool isUp = false;
    private bool isDown = false;
    private bool isInventory = false;

    /// <summary>
    /// Raises OnInteractionStop with this instance; nothing happens when there are no subscribers.
    /// </summary>
    public void InteractionEnded()
    {
        if (OnInteractionStop != null)
        {
            OnInteractionStop.Invoke(this);
        }
    }

    /// <summary>
    /// Save and Load use the same key, so the transform written on scene save is read back on scene
    /// load.
    /// </summary>
    public void Save(ES2Writer writer)
    {
        writer.Write(transform, "PlayerTransform");
    }

    public void Load(ES2Reader reader)
    {
        reader.Read("PlayerTransform", transform);
    }

    private static InteractiveSystem.EntityAction _actionDebug;

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(transform.position, transform.position + targetDirection * 10.0f);
    }
}

/// <summary>
/// The game's input action set; one shared instance is created on first use.
/// </summary>
public class PlayerInputActions : PlayerActionSet
{
    private static PlayerInputActions _instance;

    public PlayerAction Interact;
    public PlayerAction Inventory;
    public PlayerAction Hints;
    public PlayerAction GameMenu;
    public PlayerAction Minigame;

    public PlayerAction QTELeft;
    public PlayerAction QTERight;
    public PlayerAction QTEUp;
    public PlayerAction QTEDown;
    public PlayerAction QTEAction;

    public PlayerAction Menu;

    public PlayerAction Accept;
    public PlayerAction Back;

    public PlayerAction Left;
    public PlayerAction Right;
    public PlayerAction Up;
    public PlayerAction Down;
    public PlayerAction Sprint;
    public PlayerTwoAxisAction Move;
    public PlayerOneAxisAction MoveHorizontal;
    public PlayerOneAxisAction MoveVertical;
    public PlayerAction MoveModifier;

    /// <summary>
    /// Private, so instances come only from GetInstance. Move combines the four direction actions
    /// into two axes (Left/Right on X, Down/Up on Y), and MoveHorizontal and MoveVertical expose
    /// each axis alone.
    /// </summary>
    private PlayerInputActions()
    {
        Interact        = CreatePlayerAction("Interact");
        Inventory       = CreatePlayerAction("Inventory");
        Hints           = CreatePlayerAction("Hints");
        GameMenu        = CreatePlayerAction("GameMenu");
        Minigame        = CreatePlayerAction("Minigame");

        QTELeft         = CreatePlayerAction("QTELeft");
        QTERight        = CreatePlayerAction("QTERight");
        QTEUp           = CreatePlayerAction("QTEUp");
        QTEDown         = CreatePlayerAction("QTEDown");
        QTEAction       = CreatePlayerAction("QTEAction");

        Menu = CreatePlayerAction("Menu");

        Accept = CreatePlayerAction("Accept");
        Back = CreatePlayerAction("Back");

        Left            = CreatePlayerAction("Move Left");
        Right           = CreatePlayerAction("Move Right");
        Up              = CreatePlayerAction("Move Up");
        Down            = CreatePlayerAction("Move Down");
        Move            = CreateTwoAxisPlayerAction(this.Left, this.Right, this.Down, this.Up);
        MoveHorizontal  = CreateOneAxisPlayerAction(this.Left, this.Right);
        MoveVertical    = CreateOneAxisPlayerAction(this.Down, this.Up);
        MoveModifier    = CreatePlayerAction("Move Modifier");
    }

    /// <summary>
    /// Creates the shared instance with default bindings on the first call; later calls return that
    /// same object.
    /// </summary>
    public static PlayerInputActions GetInstance()
    {
        if (_instance == null)
        {
            _instance = PlayerInputActions.CreateWithDefaultBindings();
        }

        return _instance;
    }

    private static PlayerInputActions CreateWithDefaultBindings()
    {
        PlayerInputActions playerActions = new PlayerInputActions();

        // Space, E and Return are also bound to QTEAction and Accept, and gamepad Action1 also to
        // QTEAction, Accept and QTEDown, so one press sets each of those actions.
        playerActions.Interact.AddDefaultBinding(Key.Space);
        playerActions.Interact.AddDefaultBinding(Key.E);
        playerActions.Interact.AddDefaultBinding(Key.Return);
        playerActions.Minigame.AddDefaultBinding(Key.O);
        playerActions.Interact.AddDefaultBinding(InputControlType.Action1);

        playerActions.Inventory.AddDefaultBinding(Key.Tab);
        playerActions.Inventory.AddDefaultBinding(Key.I);
        // Gamepad Action3 is shared by Inventory and QTELeft, and Action4 by Hints and QTEUp.
        playerActions.Inventory.AddDefaultBinding(InputControlType.Action3);
        playerActions.GameMenu.AddDefaultBinding(Key.Escape);
        playerActions.GameMenu.AddDefaultBinding(InputControlType.Command);
        playerActions.Hints.AddDefaultBinding(Key.H);
        playerActions.Hints.AddDefaultBinding(InputControlType.Action4);

        playerActions.QTELeft.AddDefaultBinding(Key.A);
        playerActions.QTELeft.AddDefaultBinding(Key.Q);
        playerActions.QTELeft.AddDefaultBinding(Key.LeftArrow);
        playerActions.QTELeft.AddDefaultBinding(InputControlType.Action3);

        playerActions.QTERight.AddDefaultBinding(Key.D);
        playerActions.QTERight.AddDefaultBinding(Key.RightArrow);
        playerActions.QTERight.AddDefaultBinding(InputControlType.Action2);

        playerActions.QTEUp.AddDefaultBinding(Key.W);
        playerActions.QTEUp.AddDefaultBinding(Key.Z);
        playerActions.QTEUp.AddDefaultBinding(Key.UpArrow);
        playerActions.QTEUp.AddDefaultBinding(InputControlType.Action4);

        playerActions.QTEDown.AddDefaultBinding(Key.S);
        playerActions.QTEDown.AddDefaultBinding(Key.DownArrow);
        playerActions.QTEDown.AddDefaultBinding(InputControlType.Action1);

        playerActions.QTEAction.AddDefaultBinding(Key.Space);
        playerActions.QTEAction.AddDefaultBinding(Key.E);
        playerActions.QTEAction.AddDefaultBinding(Key.Return);
        playerActions.QTEAction.AddDefaultBinding(InputControlType.Action1);

        playerActions.Accept.AddDefaultBinding(Key.Space);
        playerActions.Accept.AddDefaultBinding(Key.E);
        playerActions.Accept.AddDefaultBinding(Key.Return);
        playerActions.Accept.AddDefaultBinding(InputControlType.Action1);

        playerActions.Back.AddDefaultBinding(Key.Escape);
        playerActions.Back.AddDefaultBinding(InputControlType.Action2);

        // Direction actions get the arrow keys, W or Z and S for up and down, A or Q and D for
        // left and right, then the left stick and D-pad; Move and PlayerControls' Up and Down zone
        // checks respond to each of these.
        playerActions.Up.AddDefaultBinding(Key.UpArrow);
        playerActions.Down.AddDefaultBinding(Key.DownArrow);
        playerActions.Left.AddDefaultBinding(Key.LeftArrow);
        playerActions.Right.AddDefaultBinding(Key.RightArrow);

        playerActions.Up.AddDefaultBinding(Key.W);
        playerActions.Up.AddDefaultBinding(Key.Z);
        playerActions.Down.AddDefaultBinding(Key.S);
        playerActions.Left.AddDefaultBinding(Key.A);
        playerActions.Left.AddDefaultBinding(Key.Q);
        playerActions.Right.AddDefaultBinding(Key.D);
       

        playerActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        playerActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
        playerActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
        playerActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);

        playerActions.Left.AddDefaultBinding(InputControlType.DPadLeft);
        playerActions.Right.AddDefaultBinding(InputControlType.DPadRight);
        playerActions.Up.AddDefaultBinding(InputControlType.DPadUp);
        playerActions.Down.AddDefaultBinding(InputControlType.DPadDown);

        // Shift drives the Move Modifier action.
        playerActions.MoveModifier.AddDefaultBinding(Key.Shift);

        return playerActions;
    }
}
