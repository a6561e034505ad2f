/*
 * Drives an NPC from commands raised by characterObject (move, rotate, teleport, start and end
 * follow) and turns them into per-step input for PlayerCharacter. Each FixedUpdate picks one mode:
 * following a path, turning in place, or standing still. It then passes a direction, a speed from
 * 0 to 1 and a desired position to MoveInDirection. Paths come from the Seeker through
 * OnPathFound, or are a one-point straight line. One pending callback, currentCallback, is shared
 * by all commands: a new command usually fires the old one before storing its own, and the stored
 * one fires when the path ends or the turn completes.
 */
using UnityEngine;
using Pathfinding;
using Pathfinding.RVO;
using System;
using System.Collections.Generic;
using RootMotion.FinalIK;

[RequireComponent(typeof(PlayerCharacter))]
public class NPCControls : MonoBehaviour
{
    /// <summary>
    /// Recomputed in every FixedUpdate branch and handed to PlayerCharacter.MoveInDirection at the
    /// end of the step.
    /// </summary>
    private Vector3 moveDirection;
    private float speed;
    private PlayerCharacter playerCharacter;
    public Vector3 targetDirection = Vector3.zero;
    public float targetSpeed = 1;
    public bool isSlowDown = true;

    public Transform interactionPoint;
    public InteractionObject interactionObject;
    private InteractionSystem interactionSystem;
    public event System.Action<NPCControls> OnInteractionStop;

    /// <summary>
    /// The only pending completion action; it is cleared after it fires, so it runs at most once
    /// per command.
    /// </summary>
    private System.Action currentCallback;

    public Transform followTarget;
    /// <summary>
    /// Counts down only while followTarget is set; a path is requested at most once per FOLLOW_STEP
    /// seconds.
    /// </summary>
    public float followTimer = 0;
    public const float FOLLOW_STEP = 1;
    /// <summary>
    /// With the defaults, a path starts only beyond 3.5 units and stops inside 1.75, so the NPC
    /// does not start and stop at one boundary.
    /// </summary>
    public float startFollowDistance = 3.5f;
    public float endFollowDistance = 1.75f;


    public Transform pathfindingTest;

    public bool alwaysWalk = false;

	void Awake () {
        rvo = GetComponent<RVOController>();
        interactionSystem = GetComponent<InteractionSystem>();
       
        playerCharacter = GetComponent<PlayerCharacter>();
        seeker = GetComponent<Seeker>();
        lookAt = GetComponent<CustomLookAt>();
        // Awake runs before OnEnable, so the command object already points at this transform when
        // the handlers below subscribe.
        characterObject.transform = transform;
	}

    private void OnEnable()
    {
        characterObject.OnMoveToCommand += MoveTo;
        characterObject.OnRotateToCommand += RotateTo;
        characterObject.OnTeleportToCommand += TeleportTo;
        characterObject.OnFollowStartCommand += StartFollow;
        characterObject.OnFollowEndCommand += EndFollow;
    }

    private void OnDisable()
    {
        characterObject.OnMoveToCommand -= MoveTo;
        characterObject.OnRotateToCommand -= RotateTo;
        characterObject.OnTeleportToCommand -= TeleportTo;
        characterObject.OnFollowStartCommand -= StartFollow;
        characterObject.OnFollowEndCommand -= EndFollow;
    }

    private void OnDestroy()
    {
        // Removing a handler that is no longer subscribed has no effect on a C# event, so
        // repeating OnDisable's removals here is harmless.
        characterObject.OnMoveToCommand -= MoveTo;
        characterObject.OnRotateToCommand -= RotateTo;
        characterObject.OnTeleportToCommand -= TeleportTo;
        characterObject.OnFollowStartCommand -= StartFollow;
        characterObject.OnFollowEndCommand -= EndFollow;
    }

    bool isRotating = false;
    Vector3 rotationTarget;

    Vector3 pathfindingPosition;

    Seeker seeker;
    List<Vector3> path;
    bool isFollowingPath = false;
    int currentWaypoint = 0;
    public float nextWaypointDistance = 0.9f;
    /// <summary>
    /// MoveTo fires its callback at once if the target is within this distance.
    /// </summary>
    public float endReachedDistance = 0.15f;
    public float slowdownDistance = 0.6f;

    public SelveFen.InteractiveObjectCharacter characterObject;
    public Vector3 lastPathfindingPosition = Vector3.zero;
    CustomLookAt lookAt;

    public Vector3 desiredPosition;
    RVOController rvo;

    public void FixedUpdate()
    {       
        if (followTarget != null)
        {
            followTimer -= Time.fixedDeltaTime;

            if (followTimer <= 0)
            {              
                Vector3 toFollowTarget = (followTarget.position - transform.position);
                toFollowTarget.y = 0;

                // When the target is still close, the timer is not reset and this check repeats on
                // every physics step.
                if (toFollowTarget.sqrMagnitude > startFollowDistance * startFollowDistance)
                {
                    followTimer = FOLLOW_STEP;
                    seeker.StartPath(transform.position, followTarget.position, OnPathFound);
                }
            } 
        }


        if (isFollowingPath)
        {
            pathfindingPosition = transform.position;
            if (currentWaypoint < path.Count)
            {
                // Using the waypoint's own height makes the distance checks below horizontal only.
                pathfindingPosition.y = path[currentWaypoint].y;
            }

            float nextDistSqr = nextWaypointDistance * nextWaypointDistance;

            // Skips every waypoint within nextWaypointDistance but never moves past the last one;
            // the last is consumed only on an exact horizontal match or by the follow check below.
            while (currentWaypoint < path.Count - 1 && (pathfindingPosition - path[currentWaypoint]).sqrMagnitude < nextDistSqr)
            {
                currentWaypoint++;
            }

            if (currentWaypoint == (path.Count - 1) && (pathfindingPosition - path[currentWaypoint]).sqrMagnitude < float.Epsilon)
            {
                currentWaypoint++;
            }


            if (followTarget != null)
            {
                Vector3 toFollowTarget = (followTarget.position - transform.position);
                toFollowTarget.y = 0;

                if (toFollowTarget.sqrMagnitude < endFollowDistance * endFollowDistance)
                {
                    // Marks the path as finished so the end branch below runs in this same step.
                    currentWaypoint = path.Count;
                }
            }

            if (currentWaypoint == path.Count)
            {
                Debug.Log("PATH END");
                isFollowingPath = false;
                if (currentCallback != null)
                {
                    currentCallback();
                }
                currentCallback = null;
            }
            else 
            {
                Vector3 diff = path[currentWaypoint] - pathfindingPosition;
                Vector3 toPathEnd = path[path.Count - 1] - pathfindingPosition;
                diff.y = 0;
                toPathEnd.y = 0;

                // For example, with slowdownDistance 0.6 and 0.3 left to the end, speed is 0.3/0.6
                // = 0.5; with 0.9 left it clamps to 1. With alwaysWalk the divisor is 0.3, so
                // speed only drops below 1 within 0.3 of the end.
                var slowDownD = isSlowDown ? slowdownDistance : 0;

                if (slowDownD == 0)
                {
                    speed = 1;
                }
                else
                {
                    speed = Mathf.Clamp(toPathEnd.magnitude 
                        / 
                        (alwaysWalk ? 
                            slowdownDistance / 2 
                            : 
                            slowdownDistance)
                        , 0.5f, 1);
                }
                moveDirection = diff.normalized;

                if(rvo != null)
                {
                    // The RVO agent may go up to 1.5 times the nominal speed to steer around
                    // others.
                    rvo.SetTarget(path[currentWaypoint], speed, speed * 1.5f);
                }

                desiredPosition = path[currentWaypoint];
                // Keeps the current height so the desired position only constrains horizontal
                // movement.
                desiredPosition.y = transform.position.y;             
            }
        } else if(isRotating)
        {
            pathfindingPosition = transform.position;
            pathfindingPosition.y = rotationTarget.y;           
            Vector3 diff = rotationTarget - pathfindingPosition;
            speed = 0;
            if (rvo != null)
            {
                rvo.SetTarget(transform.position, 0, 1);
            }
            moveDirection = diff.normalized;
            desiredPosition = transform.position;

            // GetTurnAmount is the signed horizontal angle in radians to diff; below 0.005 the
            // turn counts as finished.
            if (Mathf.Abs(playerCharacter.GetTurnAmount(diff)) < 0.005f)
            {
                isRotating = false;
                if (currentCallback != null)
                {
                    currentCallback();
                }
                currentCallback = null;
                
            }
        } else
        {
            // Idle: the NPC holds its place and facing.
            speed = 0;
            moveDirection = transform.forward;
            desiredPosition = transform.position;
            if (rvo != null)
            {
                rvo.SetTarget(transform.position, 0, 1);
            }
        }

        if(alwaysWalk)
        {
            // Applied after every branch, so alwaysWalk caps all modes at half speed.
            speed = Mathf.Min(0.5f, speed);
        }
        
        playerCharacter.MoveInDirection(moveDirection, speed, desiredPosition) ;
    }

    public Vector3 targetPosition = Vector3.zero;

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    private void OnPathFound(Path p)
    {
        if (p.error)
        {
            Debug.Log("Error while searching for path!");
        }
        else
        {
            // The first vectorPath point is the start position, so following begins at index 1. On
            // error nothing changes and any stored callback stays pending.
            path = p.vectorPath;
            speed = 1;
            isFollowingPath = true;
            currentWaypoint = 1;
        }
        
    }

    private void MoveTo(Vector3 targetPosition, System.Action callback, bool isSlowDownAtEnd, bool forceLine)
    {
        Debug.Log("MOVE PLAYER TO " + targetPosition);

        if (currentCallback != null)
        {
            currentCallback();
        }
        currentCallback = callback;

        // Runs after the previous callback has already fired, so a move to a point that is already
        // close completes at once.
        if ((transform.position - targetPosition).sqrMagnitude < endReachedDistance * endReachedDistance)
        {
            if (currentCallback != null)
            {
                currentCallback();
            }
            currentCallback = null;
        }
        else
        {
            isSlowDown = isSlowDownAtEnd;
            if (forceLine)
            {
                // A straight line to the target with no pathfinding; index 0 is the target itself.
                path = new List<Vector3>();
                path.Add(targetPosition);
                currentWaypoint = 0;
                speed = 1;
                isFollowingPath = true;
            }
            else
            {
                // The path arrives later through OnPathFound; until then the previous mode keeps
                // running.
                seeker.StartPath(transform.position, targetPosition, OnPathFound);
            }


        }
    }

    private void RotateTo(Vector3 lookAtTarget, bool isInstant, System.Action callback)
    {
        if (currentCallback != null)
        {
            Debug.Log("There was an old callback");
            currentCallback();
            currentCallback = null;
        }

        // Set even for an instant turn, although only the non-instant branch reads it.
        rotationTarget = lookAtTarget;

        if (isInstant)
        {
            // An instant turn does not store the callback; it runs it here and leaves isRotating
            // unchanged.
            transform.LookAt(lookAtTarget, Vector3.up);
            moveDirection = transform.forward;

           
            if(callback != null)
            {
                Debug.Log("Instant callback");
                callback();
            }

        } else
        {
            currentCallback = callback;
            isRotating = true;
        }
    }
   

    private void TeleportTo(Vector3 targetPosition)
    {
        // Stops path following and fires any pending callback before moving, then resets the
        // look-at state.
        isFollowingPath = false;
        if(currentCallback != null)
        {
            currentCallback();
        }
        currentCallback = null;
        Debug.Log("teleport to: " + targetPosition);
        transform.position = targetPosition;
        lookAt.ForceEnd();
    }

    public void InteractWith(SelveFen.HandType type, Vector3 interactionPoint, Vector3 additionalPoint)
    {
        // One interaction object is shared by both hands, so it is moved before each interaction
        // starts.
        interactionObject.transform.position = interactionPoint;

        switch (type)
        {
            case SelveFen.HandType.Left:

                // If the hand was already busy, OnInteractionStop is raised before the new
                // interaction begins. Both hands only moves the object.
                if (interactionSystem.StopInteraction(FullBodyBipedEffector.LeftHand))
                {
                    InteractionEnded();
                }

                if (!interactionSystem.StartInteraction(FullBodyBipedEffector.LeftHand, interactionObject, true))
                {
                    Debug.Log("ERROR STARTING INTERACTION");
                }

                break;
            case SelveFen.HandType.Right:

                if (interactionSystem.StopInteraction(FullBodyBipedEffector.RightHand))
                {
                    InteractionEnded();
                }

                if (!interactionSystem.StartInteraction(FullBodyBipedEffector.RightHand, interactionObject, true))
                {
                    Debug.Log("ERROR STARTING INTERACTION");
                }

                break;
            case SelveFen.HandType.Both:
                break;
        }
    }

    public void InteractionEnded()
    {
        if(OnInteractionStop != null)
        {
            OnInteractionStop(this);
        }
    }

    public void EndFollow()
    {
        // Unlike the other commands, the pending callback is dropped here without being invoked.
        currentCallback = null;
        if (followTarget != null)
        {            
            followTarget = null;
            isFollowingPath = false;
        }

    }

    /// <summary>
    /// The stored callback fires when a follow path ends, for example once the target comes within
    /// endDistance.
    /// </summary>
    public void StartFollow(Transform target, float startDistance, float endDistance, System.Action callback)
    {
        if (currentCallback != null)
        {
            currentCallback();
        }
        currentCallback = callback;

        followTarget = target;
        startFollowDistance = startDistance;
        endFollowDistance = endDistance;
        currentCallback = callback;


    }

}
