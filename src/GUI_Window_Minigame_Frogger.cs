/*
 * Runs a crossing minigame in which a pawn is steered from the left edge past vertically scaled
 * obstacle pairs towards a finish line. In each enabled frame, Update first handles a hit reported
 * by FP with a sound and a Restart. It then advances every obstacle's phase and turns held
 * directions into a velocity on the pawn's Rigidbody2D. Passing x = 435 while input is enabled
 * starts Finish, which returns to gameplay through GM and reports OnEnd(true); Exit does the same
 * but reports OnEnd(false).
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GUI_Window_Minigame_Frogger : GUIWindow
{
    
    public System.Action<bool> OnEnd;

    public float obstacleGap = 2f;
    public float obstacleSpeed = 2f;

    public GUIManager GM;
    public GameObject Pawn;
    public FroggerPawn FP;
    public GameObject ObstacleUp;
    public GameObject ObstacleDown;

	// Minigame settings
	// --------------------------------------------------------------------------
	public int length;
	public float speed;

    // Internal variables
    // --------------------------------------------------------------------------
    private int horizontal;
    private int vertical;

    private float obstaclePos;

    private bool inputEnabled = true;
    private bool updating;
    private Tween moveFade;
    
    [System.Serializable]
    public struct Obstacle{
        public bool enabled;
        public GameObject Obstacle_Up;
        public GameObject Obstacle_Down;
        public float obstacle_Gap;
        public float obstacle_Speed;
        public float obstacle_Pos;
    };

    /// <summary>
    /// Update writes through obstacles[i] by index, which changes the struct stored in the array;
    /// copying an element into a local first would lose the changes.
    /// </summary>
    public Obstacle[] obstacles = new Obstacle[10];

    private Collider2D[] collisions = new Collider2D[0];
	

	public AudioSource finish;
	public AudioSource move;
	public AudioSource zap;

	public void Restart() {
		inputEnabled = true;
		horizontal = 0;
		vertical = 0;
		// A zero-length tween puts the pawn back at x = -500, the same left limit at which
		// Update's Left check stops.
		Pawn.GetComponent<RectTransform>().DOLocalMoveX(-500f, 0f);
		Pawn.GetComponent<RectTransform>().DOLocalMoveY(0f, 0f);
		Pawn.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
	}

	/// <summary>
	/// Clearing inputEnabled first stops Update from reading input and from starting this coroutine again
	/// on later frames. OnEnd(true) follows after two seconds.
	/// </summary>
	IEnumerator Finish() {
		inputEnabled = false;
		finish.Play();
		yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(1f);
		Debug.Log("Finished minigame");
		GM.BackToGameplay();
		// Inform that window ended
		if (OnEnd != null)
		{
			OnEnd(true);
		}
	}

    void Start()
    {

    }

    // Moving platforms
    void moveHorizontal(bool right) {
        Pawn.GetComponent<Rigidbody2D>().AddForce(new Vector2((right?1:-1)*speed, 0f));
	}

    // Moving lanes
    void moveUp(bool up) {
		// The lane index steps by one and is clamped to -3..3, so the target y stays within
		// -300..300; stepping up from 3 stays at 3.
		vertical = Mathf.FloorToInt(Mathf.Clamp(vertical + (up?1:-1), -3f, 3f));
        Pawn.GetComponent<RectTransform>().DOLocalMoveY(vertical*100, speed);
	}

    void Update()
    {
        if (this.enabled)
        {
            // Sanity Check for FP.hit error
            // --------------------------------------------------------------------------
            Pawn.GetComponent<Collider2D>().OverlapCollider(new ContactFilter2D(),collisions);
            Debug.Log("colliders: " + collisions.Length);
            // Clearing the flag after the reset makes each hit play the zap and reset the pawn
            // only once.
            if(FP.hit){
                zap.Play();
                Restart();
                FP.hit = false;
            }    

            // Moving obstacles
            // --------------------------------------------------------------------------
            for(int i = 0; i < obstacles.Length; i++) {
                if(obstacles[i].enabled) {
                    obstacles[i].obstacle_Pos = obstacles[i].obstacle_Pos + (Time.deltaTime*obstacles[i].obstacle_Speed);
                    // Adding one full period before the modulo keeps the phase between 0 and 8
                    // plus the gap, even after a small negative step. With a gap of 2 the period
                    // is 10, so a phase of 9.9 advanced by 0.2 becomes (10.1 + 10) % 10 = 0.1.
                    obstacles[i].obstacle_Pos = (obstacles[i].obstacle_Pos+(4f*2)+obstacles[i].obstacle_Gap)%((4f*2)+obstacles[i].obstacle_Gap);
                    // The upper part scales as pos minus the gap and the lower part as 8 minus
                    // pos, both clamped to 0..8. With a gap of 2, pos 1 gives 0 and 7, pos 5 gives
                    // 3 and 3, and pos 9 gives 7 and 0.
                    obstacles[i].Obstacle_Up.transform.DOScaleY(Mathf.Clamp(obstacles[i].obstacle_Pos-obstacles[i].obstacle_Gap,0,4*2), 0);
                    obstacles[i].Obstacle_Down.transform.DOScaleY(Mathf.Clamp((4*2)-(obstacles[i].obstacle_Pos), 0, 4*2), 0);
                } else {
                    obstacles[i].Obstacle_Up.transform.DOScaleY(0, 0);
                    obstacles[i].Obstacle_Down.transform.DOScaleY(0, 0);
                }
            }
            // Rest
            // --------------------------------------------------------------------------
            horizontal = 0;
            vertical = 0;

            if(inputEnabled) {
                // A direction is allowed only inside the window: y between -350 and 350, x between
                // -500 and 650. Later checks overwrite earlier ones, so Up wins over Down and Left
                // wins over Right when both are held.
                if (input.Down.IsPressed) {

                    if(Pawn.transform.localPosition.y > -350) {
                        vertical = -1;
                    }
                }
                
                if (input.Up.IsPressed) {

                    if(Pawn.transform.localPosition.y < 350) {
                        vertical = 1;
                    }
                }
                
                if (input.Right.IsPressed) {

                    if(Pawn.transform.localPosition.x < 650) {
                        horizontal = 1;
                    }
                }
                
                if (input.Left.IsPressed) {

                    if(Pawn.transform.localPosition.x > -500) {
                        horizontal = -1;
                    }
                }
                
                if (input.Inventory.WasPressed) {
                    Exit();
                }

                if (horizontal != 0 || vertical != 0)
                {
                    if (!move.isPlaying)
                    {
                        move.Play();
                    }
                }
                else
                {
                    // The fade starts only once, because moveFade stays set until it completes.
                    // Its callback stops the clip and restores the volume captured here, so the
                    // next Play starts at the earlier level.
                    if (move.isPlaying && moveFade == null)
                    {
                        float volume = move.volume;
                        moveFade = move.DOFade(0f, 0.5f).OnComplete(() => { move.Stop(); move.volume = volume; moveFade = null; });
                    }
                }

					
                // Inside the inputEnabled block, so Finish starts once; it clears inputEnabled on its first step.
                if(Pawn.transform.localPosition.x > 435) {
                    StartCoroutine(Finish());
                }
            }

			Pawn.GetComponent<Rigidbody2D>().velocity = new Vector2(horizontal*speed, vertical*speed);
		}
	}

    public override void ShowImmediate()
    {
        updating = true;
        base.ShowImmediate();
    }

    public override void HideImmediate()
    {
        updating = false;
        base.HideImmediate();
    }

    // Out of View
    // --------------------------------------------------------------------------

    public override void Show()
    {
    }

    public override void Hide()
    {
    }


    /// <summary>
    /// Leaves without finishing, so listeners receive false rather than the true that Finish sends.
    /// </summary>
    public void Exit() {
        GM.BackToGameplay();
        // Inform that window ended
        if (OnEnd != null)
        {
            OnEnd(false);
        }
    }
}
