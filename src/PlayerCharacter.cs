using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Animator))]
public class PlayerCharacter : MonoBehaviour
{
    [SerializeField]
    float turnSpeedMoving = 630;
    [SerializeField]
    float turnSpeedStationary = 540;
    [Range(1, 4)]
    [SerializeField]
    float gravityMultiplier = 3f;
    [SerializeField]
    public float moveSpeedMultiplier = 1f;
    [SerializeField]
    public float animationSpeedMultiplier = 1f;
    [SerializeField]
    float groundCheckDistance = 0.25f;
    


    private Rigidbody playerRigidbody;
    private Animator playerAnimator;
    private bool isGrounded;
    private float initialGroundCheckDistance;
    private float turnAmount;
    private float forwardAmount;
    private Vector3 groundNormal;
    Vector3 lastDirection = Vector3.zero;

    float maxMoveDelta = -1;

    private float cutsceneTurn;
    CutsceneStateBehaviour cutsceneBehaviour;
    

    void Awake()
    {
        playerAnimator = GetComponent<Animator>();
        cutsceneBehaviour = playerAnimator.GetBehaviour<CutsceneStateBehaviour>();
        playerAnimator.speed = animationSpeedMultiplier;

        playerRigidbody = GetComponent<Rigidbody>();
        playerRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        initialGroundCheckDistance = groundCheckDistance;
    }

    public float GetTurnAmount(Vector3 direction)
    {
        direction.Normalize();
        direction = transform.InverseTransformDirection(direction);
        direction = Vector3.ProjectOnPlane(direction, Vector3.up);
        return Mathf.Atan2(direction.x, direction.z);
    }

    protected virtual void RotateTowards(Vector3 dir)
    {
        if (dir == Vector3.zero)
        {
            turnAmount = 0;
            return;
        }

        this.turnAmount = Mathf.Clamp(Vector3.SignedAngle(transform.forward, dir, Vector3.up) * Mathf.Deg2Rad * 5, -1f, 1f);

        this.transform.forward = Vector3.RotateTowards(this.transform.forward, dir, (2f * Mathf.PI) * Time.deltaTime, 1);
        
        
        
    }

    Vector3 desiredPosition;

    public void MoveInDirection(Vector3 direction, float speed, Vector3 desiredPosition)
    {
        this.desiredPosition = desiredPosition;
        
        CheckGroundStatus();
        direction.y = 0;
        if (direction.sqrMagnitude > 1)
        {
            direction.Normalize();            
        }
        this.lastDirection = direction;

        this.RotateTowards(direction);
        direction = transform.InverseTransformDirection(direction);
        direction = Vector3.ProjectOnPlane(direction, groundNormal);
        forwardAmount = speed;

        if (!isGrounded)
        {
            HandleFalling();
        }

        this.UpdateAnimator(speed > 0);
    }

    private void UpdateAnimator(bool isMoving)
    {
        playerAnimator.SetFloat("Forward", forwardAmount, 0.1f, Time.deltaTime);
        playerAnimator.SetFloat("Turn", turnAmount, 0.1f, Time.deltaTime);
        playerAnimator.SetBool("OnGround", isGrounded);

        if (!isGrounded)
        {
            playerAnimator.SetFloat("Jump", playerRigidbody.velocity.y);
        }

        if (isGrounded && isMoving)
        {
            playerAnimator.speed = animationSpeedMultiplier;
        } else
        {
            playerAnimator.speed = 1;
        }
    }

    public void OnAnimatorMove()
    {
        if (isGrounded)
        {
            if(Time.deltaTime > 0)
            {
                if (forwardAmount == 0)
                {
                    if (cutsceneBehaviour.IsCutscene())
                    {
                        var v = playerAnimator.velocity;
                        playerRigidbody.velocity = new Vector3(v.x, playerRigidbody.velocity.y, v.z);
                    } else
                    {
                        desiredPosition.y = transform.position.y + playerRigidbody.velocity.y * Time.deltaTime;
                        playerRigidbody.MovePosition(desiredPosition);
                    }
                } else
                {
                    Vector3 diff = desiredPosition - transform.position;
                    diff.y = 0;
                    Vector3 animationVelocity = playerAnimator.deltaPosition * moveSpeedMultiplier;
                    float y = animationVelocity.y;
                    animationVelocity.y = 0;

                    if (diff.sqrMagnitude <= animationVelocity.sqrMagnitude)
                    {
                        desiredPosition.y = transform.position.y + playerRigidbody.velocity.y * Time.deltaTime;
                        playerRigidbody.MovePosition(desiredPosition);
                    } else
                    {
                        animationVelocity.y = y;

                        float velocityMagnitude = animationVelocity.magnitude;

                        var vel = (this.lastDirection * velocityMagnitude) / Time.deltaTime;
                        vel.y = playerRigidbody.velocity.y;
                        playerRigidbody.velocity = vel;
                    }                  
                }
                
                playerRigidbody.angularVelocity = Vector3.zero;

                if(cutsceneBehaviour.IsCutscene())
                {
                    cutsceneTurn = playerAnimator.angularVelocity.y;
                } else
                {
                    cutsceneTurn = 0;
                }
               
            }            
        }
    }

    void HandleFalling()
    {
        Vector3 extraGravityForce = (Physics.gravity * gravityMultiplier) - Physics.gravity;
        playerRigidbody.AddForce(extraGravityForce);

        groundCheckDistance = playerRigidbody.velocity.y < 0 ? initialGroundCheckDistance : 0.1f;
    }

    private void CheckGroundStatus()
    {
        RaycastHit hitInfo;
#if UNITY_EDITOR
        // helper to visualise the ground check ray in the scene view
        Debug.DrawLine(transform.position + (Vector3.up * 0.1f), transform.position + (Vector3.up * 0.1f) + (Vector3.down * groundCheckDistance));
#endif
        // 0.1f is a small offset to start the ray from inside the character
        // it is also good to note that the transform position in the sample assets is at the base of the character
        if (Physics.Raycast(transform.position + (Vector3.up * 0.1f), Vector3.down, out hitInfo, groundCheckDistance + 0.1f))
        {
            groundNormal = hitInfo.normal;
            isGrounded = true;
            playerAnimator.applyRootMotion = false;
        }
        else
        {
            isGrounded = false;
            groundNormal = Vector3.up;
            playerAnimator.applyRootMotion = false;
        }
    }
}
