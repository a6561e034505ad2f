/*
 * Runs a dial puzzle with three knobs, each holding one of eight positions 45° apart. Left and
 * Right move a pointer between the knobs. Up and Down turn the selected knob one step and turn the
 * coupled knobs by the Offset values, after which Check lights a lamp for each knob at its answer.
 * When all three match, Check disables input and starts Finish, which clears the lamps, sets
 * finished, returns to gameplay through GM and reports OnEnd(true); Exit reports false instead.
 * Restart loads the Question values as the starting positions.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// For the rotating knobs

public class GUI_Window_Minigame_Knob : GUIWindow
{
    public GameObject knob1;
    public GameObject knob2;
    public GameObject knob3;

    public AudioSource move;
	public AudioSource pointerMove;
	public AudioSource finish;
	public AudioClip moveFile;

	public System.Action<bool> OnEnd;

    public GameObject pointer;
    public GameObject knobHL1;
    public GameObject knobHL2;
    public GameObject knobHL3;

    public GameObject lamp1;
    public GameObject lamp2;
    public GameObject lamp3;

    public GUIManager GM;

	// Minigame settings
	// --------------------------------------------------------------------------
	public int Answer1;
	public int Answer2;
	public int Answer3;
	public int Question1;
	public int Question2;
	public int Question3;
	/// <summary>
	/// Offset1 couples knob 1 to knob 2, Offset2 and Offset3 couple knob 2 to knobs 1 and 3, and
	/// Offset4 couples knob 3 to knob 2, as applied in Rotate.
	/// </summary>
	public int Offset1;
	public int Offset2;
	public int Offset3;
	public int Offset4;

    // Internal variables
    // --------------------------------------------------------------------------
    private int index;
    private int State1;
    private int State2;
    private int State3;
    private bool locked;
    private bool inputEnabled = true;
    public bool finished;
    private float startTime;
    

    // Inputs

    private bool down = false;
    private bool up = false;
    private bool left = false;
    private bool right = false;

    public void Restart() {
        inputEnabled = true;
        finished = false;
        UpdateHighlights(0);
        index = 0;
        State1 = Question1;
        State2 = Question2;
        State3 = Question3;
        lamp1.SetActive(State1 == Answer1);
        lamp2.SetActive(State2 == Answer2);
        lamp3.SetActive(State3 == Answer3);
        // Turning by 0 with zero duration snaps each knob to the angle of its loaded state without
        // changing the state. The final Check finishes at once if the starting positions already
        // match.
        RotateKnob(0, 0, 0f);
        RotateKnob(0, 1, 0f);
        RotateKnob(0, 2, 0f);
        Check();
    }

    public void Exit()
    {
        GM.BackToGameplay();
        // Inform that window ended
        if (OnEnd != null)
        {
            OnEnd(false);
        }
    }

    // Update Highlights
    // --------------------------------------------------------------------------
    public void UpdateHighlights(int n) {
		float pos = 0f;
        // Indices 0, 1 and 2 map to x = -422, 0 and 422; any other value sends the pointer to 0.
        if (n == 0) {
            pos = -422f;
        }
        else if (n == 1) {
            pos = 0f;
        }
        else if (n == 2) {
            pos = 422f;
        }
        pointerMove.Play();
        pointer.transform.DOLocalMoveX(pos,0.5f);
    }

    // Switch Index
    // --------------------------------------------------------------------------
    public void SwitchIndex(bool right) {
        
        index += right?1:-1;
        // Wraps the selection around the three knobs: 2 plus one becomes 0, and 0 minus one
        // becomes 2.
        if (index > 2) {
            index -= 3;           
        }
        if (index < 0) {
            index += 3;
        }
        UpdateHighlights(index);
        
    }

    // Rotate a specific Knob
    // --------------------------------------------------------------------------
    public void RotateKnob(int amount, int localIndex, float duration) {
        if (localIndex == 0) {
            State1 += amount;
            // A single wrap keeps the state in 0..7 for steps between -8 and 8; for example, state
            // 6 plus 3 is 9, which becomes 1, drawn at an angle of 45°.
            if(State1 > 7) {
                State1 -= 8;
            }
            if(State1 < 0) {
                State1 += 8;
            }
            var rotation1 = new Vector3 (0f, 0f, State1*45f);
            // locked is raised while the tween runs and cleared when it completes; when several
            // knobs turn together, the first tween to complete clears it.
            locked = true;
            knob1.transform.DOLocalRotate(rotation1,duration).SetEase(Ease.OutBack).OnComplete(()=>
            {
                locked = false;
            });
        }
        if (localIndex == 1) {
            State2 += amount;
            if(State2 > 7) {
                State2 -= 8;
            }
            if(State2 < 0) {
                State2 += 8;
            }

            var rotation2 = new Vector3 (0f, 0f, State2*45f);
            locked = true;
            knob2.transform.DOLocalRotate(rotation2,duration).SetEase(Ease.OutBack).OnComplete(()=>
            {
                locked = false;
            });

        }
        if (localIndex == 2) {
            State3 += amount;
            if(State3 > 7) {
                State3 -= 8;
            }
            if(State3 < 0) {
                State3 += 8;
            }
            var rotation3 = new Vector3 (0f, 0f, State3*45f);
            locked = true;
            knob3.transform.DOLocalRotate(rotation3,duration).SetEase(Ease.OutBack).OnComplete(()=>
            {
                locked = false;
            });
        }
    }

    // Rotate
    // --------------------------------------------------------------------------
    public void Rotate(bool Up) {
        float moveTime = 0.5f;
		move.PlayOneShot(moveFile);
        // The selected knob moves one step in the pressed direction, and its coupled knobs move by
        // their offsets in the same sense. With Offset1 = 2 and all states at 0, Up on the first
        // knob gives states 1, 2 and 0.
        RotateKnob(Up?1:-1,index,moveTime);
        if (index == 0) {
            RotateKnob(Up?Offset1:-Offset1,1,moveTime);
        }
        if (index == 1) {
            RotateKnob(Up?Offset2:-Offset2,0,moveTime);
            RotateKnob(Up?Offset3:-Offset3,2,moveTime);
        }
        if (index == 2) {
            RotateKnob(Up?Offset4:-Offset4,1,moveTime);
        }
    }

    IEnumerator Finish()
    {
		finish.Play();
        yield return new WaitForSeconds(1f);
        lamp1.SetActive(false);
        lamp2.SetActive(false);
        lamp3.SetActive(false);

        yield return new WaitForSeconds(1f);
        Debug.Log("Finished minigame");
        finished = true;
        GM.BackToGameplay();
        // Inform that window ended
        if (OnEnd != null) {
            OnEnd(true);
        }
    }

    // Check state
    // --------------------------------------------------------------------------
    public void Check() {
        lamp1.SetActive(State1 == Answer1);
        lamp2.SetActive(State2 == Answer2);
        lamp3.SetActive(State3 == Answer3);
        // Input is switched off before the coroutine starts, so no further turn can change the
        // states during the two-second finish.
        if (State1 == Answer1 && State2 == Answer2 && State3 == Answer3) {
            inputEnabled = false;
            startTime = Time.time;
            StartCoroutine(Finish());
        }
    }

    /// <summary>
    /// Without any additional actions or slide away
    /// </summary>
    public override void Hide()
    {
    }

    /// <summary>
    /// Without any additional actions or slide out
    /// </summary>
    public override void Show()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(this.enabled)
        {

            // Input form unity class
            // --------------------------------------------------------------------------

            if (input.Down.WasPressed && inputEnabled && !down) {
                down = true;
                Rotate(false);
                Check();
            }
            if (input.Down.WasReleased) {
                down = false;
            }
            
            if (input.Up.WasPressed && inputEnabled && !up) {
                up = true;
                Rotate(true);
                Check();
            }
            if (input.Up.WasReleased) {
                up = false;
            }
            
            if (input.Right.WasPressed && inputEnabled && !right) {
                right = true;
                SwitchIndex(true);
            }
            if (input.Right.WasReleased) {
                right = false;
            }
            
            if (input.Left.WasPressed && inputEnabled && !left) {
                left = true;
                SwitchIndex(false);
            }
            if (input.Left.WasReleased) {
                left = false;
            }
            
            // Exit works only while input is enabled, so the window cannot be left during Finish.
            if (input.Inventory.WasPressed && inputEnabled) {
                Exit();
            }
        }
    }

    public override void ShowImmediate()
    {
        base.ShowImmediate();
    }

    public override void HideImmediate()
    {
        base.HideImmediate();
    }
}
