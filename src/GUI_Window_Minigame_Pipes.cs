/*
 * Runs a pipe-connecting puzzle on a grid of tiles stored row by row in ver1, with width tiles per
 * row. A cursor moves over the grid with wraparound, and Interact turns the selected tile a
 * quarter turn through Use. Use clears every tile's fill state and traces the flow again from
 * enterVector. The trace alternates between Check, which decides from a tile's kind and rotation
 * whether entering flow passes and which directions it leaves in, and SingleSideCheck, which
 * records matching exits and hands the flow to a neighbour. When the recorded exits reach the
 * number of exitVectors, Finish returns to gameplay and reports OnEnd(true).
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class GUI_Window_Minigame_Pipes : GUIWindow
{
    public System.Action<bool> OnEnd;

	// Minigame settings
	// --------------------------------------------------------------------------
	public int width;
	public int height;
	public List<Pipe_Panel> ver1 = new List<Pipe_Panel>();
	/// <summary>
	/// enterVector holds the first tile's index in x and the direction of the flow entering it in
	/// y. Each exitVector pairs a tile index with the direction in which flow must leave it, and
	/// exits gets one entry per match during the current trace.
	/// </summary>
	public Vector2 enterVector = new Vector2();
	public List<Vector2> exitVectors = new List<Vector2>();
	public List<bool> exits = new List<bool>();
	public bool finished;
	public Sprite ver1_A;
	public Sprite ver1_B;
	public Sprite ver2_A;
	public Sprite ver2_B;
	public Sprite ver3_A;
	public Sprite ver3_B;
	public Sprite ver4_A;
	public Sprite ver4_B;

	public AudioSource move;
	public AudioSource rotate;
	public AudioSource fin;

    public GUIManager GM;

	// Internal variables
	// --------------------------------------------------------------------------
	private int index;
	private bool inputEnabled = true;


	// Inputs

	private bool down = false;
	private bool up = false;
	private bool left = false;
	private bool right = false;
	private bool interact = false;


	public void Restart() {
		inputEnabled = true;
		index = 0;
		highlights();
		foreach(Pipe_Panel pp in ver1) {
			pp.CheckVer();
		}
		// Clears the exits from any earlier trace so that a new count starts from zero.
		exits.Clear();		
	}

	/// <summary>
	/// Clearing inputEnabled first stops Update, so no tile can be turned while the three-second finish
	/// runs.
	/// </summary>
	IEnumerator Finish() {
		inputEnabled = false;
		yield return new WaitForSeconds(1f);
		fin.Play();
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
	public void Exit()
	{
		GM.BackToGameplay();
		// Inform that window ended
		if (OnEnd != null)
		{
			OnEnd(false);
		}
	}

	private static TweenCallback iv;


	// Highlight prompt
	// --------------------------------------------------------------------------
	public void highlights() {
		// The move sound plays on every cursor update, including the one made by Restart.
		move.Play();
		for(int i = 0; i < ver1.Count; i++) {
			ver1[i].highlight.SetActive(i == index);
		}
	}

	public void moveVertical(bool up) {
		// Moving up subtracts one row and moving down adds one, wrapping over the whole list; with
		// width 4 and 12 tiles, down from 10 gives 14, which becomes 2.
		index += up?-width:width;
		if (index >= ver1.Count) {
			index -= ver1.Count;
		}
		if (index < 0) {
			index += ver1.Count;
		}
		highlights();
	}
	
	public void moveHorizontal(bool right) {
		// The cursor stays in its row and wraps within it; with width 4, right from 7 gives row 1
		// and column 4, which wraps to column 0, so the index becomes 4.
		int line = Mathf.FloorToInt(index/width);
		int target = Mathf.RoundToInt(index%width);
		target += right?1:-1;
		if (target >= width) {
			target -= width;
		}
		if (target < 0) {
			target += width;
		}
		index = line*width + target;
		highlights();
	}
	public void RotatePanel() {
		rotate.Play();
		// The image is turned to -rot × 90°, so rot 1 shows at -90°, matching the rotation that
		// Check reads.
		ver1[index].pipe.transform.DOLocalRotate(new Vector3 (0f, 0f, -ver1[index].rot*90f),0.5f).SetEase(Ease.OutBack).OnComplete(()=>{
		});
	}

	public void Use() {
		// rot only counts up here, so it cycles through 0, 1, 2, 3 and back to 0.
		ver1[index].rot ++;
		if (ver1[index].rot > 3) {
			ver1[index].rot -= 4;
		}
		if (ver1[index].rot < 0) {
			ver1[index].rot += 4;
		}
		RotatePanel();
		// Every tile is reset to unfilled before the new trace, so tiles cut off by the turn show
		// their empty image again.
		foreach (Pipe_Panel pp in ver1) {
			pp.Checked = false;
			pp.beingChecked = false;
			SetImage(false, ver1.IndexOf(pp));
		}
		exits.Clear();
		// The trace starts at the entry tile with its entry direction and rebuilds exits from
		// empty.
		Check(Mathf.RoundToInt(enterVector.x), Mathf.RoundToInt(enterVector.y)); 
	}

	public void SingleSideCheck(int pipeIndex, int rot) {
		// An exit is recorded before the neighbour check, so it can point off the grid. Each match
		// adds one entry, and Finish starts once the count reaches the number of exit vectors.
		foreach (Vector2 v in exitVectors) {
			if (pipeIndex == Mathf.RoundToInt(v.x) && rot == Mathf.RoundToInt(v.y)){
				exits.Add(true);
				if(exits.Count >= exitVectors.Count) {
					StartCoroutine(Finish());
				}
			}
		}
		//Top Side
		if (rot == 0) {
			if (width*(height-1) > pipeIndex) {
				// beingChecked is raised on the neighbour before it is traced and stays up until
				// SetImage finishes that tile, so a path looping back to a tile still being traced
				// is not followed into it again.
				if (!ver1[pipeIndex + width].beingChecked) {
					ver1[pipeIndex + width].beingChecked = true;
					Check(pipeIndex + width, rot); 
				}
			}
		//Left Side	
		} else if (rot == 1) {
			if (pipeIndex%width != 0) {
					if (!ver1[pipeIndex - 1].beingChecked) {
						ver1[pipeIndex - 1].beingChecked = true;
						Check(pipeIndex - 1, rot); 
				}
			}
		//Bottom Side	
		} else if (rot == 2) {
			if (pipeIndex >= width) {
				if (!ver1[pipeIndex - width].beingChecked) {
					ver1[pipeIndex - width].beingChecked = true;
					Check(pipeIndex - width, rot); 
				}
			}
		//Right Side	
		} else if (rot == 3) {
			if ((pipeIndex + 1)%width != 0) {
					if (!ver1[pipeIndex + 1].beingChecked) {
						ver1[pipeIndex + 1].beingChecked = true;
						Check(pipeIndex + 1, rot); 
				}
			}
		}

		
	}

	// Sets the right image of stone or colored pipe based on if it's on the right path
	public void SetImage(bool filled, int index) {
		// Marks the tile as done with the given fill and clears its in-progress mark. An unfilled
		// tile is left unchecked, so flow that reaches it later from another side is tested again.
		ver1[index].Checked = filled;
		ver1[index].beingChecked = false;
		if (ver1[index].ver == 1) {
			ver1[index].pipe.GetComponent<Image>().sprite = filled?ver1_B:ver1_A;
		} else if (ver1[index].ver == 2) {
			ver1[index].pipe.GetComponent<Image>().sprite = filled?ver2_B:ver2_A;
		} else if (ver1[index].ver == 3) {
			ver1[index].pipe.GetComponent<Image>().sprite = filled?ver3_B:ver3_A;
		} else if (ver1[index].ver == 4) {
			ver1[index].pipe.GetComponent<Image>().sprite = filled?ver4_B:ver4_A;
		}
	}

	public void Check(int pipeIndex, int rot) {
		int arot = ver1[pipeIndex].rot;
		if(!ver1[pipeIndex].Checked) {
        // Kind 0 never carries flow and keeps its image.
        if (ver1[pipeIndex].ver == 0) {
        } else if (ver1[pipeIndex].ver == 1){
            // Kind 1 passes flow straight through: directions 0 and 2 need rotation 0 or 2,
            // directions 1 and 3 need rotation 1 or 3, and the flow leaves in the direction it
            // entered.
            if (rot == 0){
                if (arot == 0 || arot == 2) {
					// The neighbours are traced before this tile is marked filled, so during that
					// recursion this tile still counts as unchecked.
					SingleSideCheck(pipeIndex, rot);
                    SetImage(true, pipeIndex);
                } else {
                    SetImage(false, pipeIndex);
                }
            } else if (rot == 1) {
                if (arot == 1 || arot == 3){
					SingleSideCheck(pipeIndex, rot);
                    SetImage(true, pipeIndex);
                } else {
                    SetImage(false, pipeIndex);
                }
            } else if (rot == 2) {
                if (arot == 0 || arot == 2){
					SingleSideCheck(pipeIndex, rot);
                    SetImage(true, pipeIndex);
                } else {
                    SetImage(false, pipeIndex);
                }
            } else if (rot == 3) {
                if (arot == 1 || arot == 3){
					SingleSideCheck(pipeIndex, rot);
                    SetImage(true, pipeIndex);
                } else {
                    SetImage(false, pipeIndex);
                }
            }
            } else if (ver1[pipeIndex].ver == 2){
            if (rot == 0){
                if (arot == 0){
					SingleSideCheck(pipeIndex, 3);
                    SetImage(true, pipeIndex);
                } else if (arot == 3){
					SingleSideCheck(pipeIndex, 1);
                    SetImage(true, pipeIndex);
                } else {
                    SetImage(false, pipeIndex);
                }
            } else if (rot == 1) {
               if (arot == 0){
					SingleSideCheck(pipeIndex, 2);
                    SetImage(true, pipeIndex);
                } else if (arot == 1){
					SingleSideCheck(pipeIndex, 0);
                    SetImage(true, pipeIndex);
                } else {
                    SetImage(false, pipeIndex);
                }
            } else if (rot == 2) {
                if (arot == 1){
					SingleSideCheck(pipeIndex, 3);
                    SetImage(true, pipeIndex);
                } else if (arot == 2){
					SingleSideCheck(pipeIndex, 1);
                    SetImage(true, pipeIndex);
                } else {
                    SetImage(false, pipeIndex);
                }
            } else if (rot == 3) {
                if (arot == 2){
					SingleSideCheck(pipeIndex, 0);
                    SetImage(true, pipeIndex);
                } else if (arot == 3){
					SingleSideCheck(pipeIndex, 2);
                    SetImage(true, pipeIndex);
                } else {
                    SetImage(false, pipeIndex);
                }
            }
            } else if (ver1[pipeIndex].ver == 3){
            if (rot == 0){
                if (arot == 0){
					SingleSideCheck(pipeIndex, 0);
					SingleSideCheck(pipeIndex, 3);
                    SetImage(true, pipeIndex);
                } else if (arot == 2){
					SingleSideCheck(pipeIndex, 0);
					SingleSideCheck(pipeIndex, 1);
                    SetImage(true, pipeIndex);
                } else if (arot == 3){
					SingleSideCheck(pipeIndex, 1);
					SingleSideCheck(pipeIndex, 3);
                    SetImage(true, pipeIndex);
                } else {
                    SetImage(false, pipeIndex);
                }
            } else if (rot == 1) {
               if (arot == 0){
					SingleSideCheck(pipeIndex, 0);
					SingleSideCheck(pipeIndex, 2);
                    SetImage(true, pipeIndex);
                } else if (arot == 1){
					SingleSideCheck(pipeIndex, 1);
					SingleSideCheck(pipeIndex, 0);
                    SetImage(true, pipeIndex);
                } else if (arot == 3){
					SingleSideCheck(pipeIndex, 2);
					SingleSideCheck(pipeIndex, 1);
                    SetImage(true, pipeIndex);
                } else {
                    SetImage(false, pipeIndex);
                }
            } else if (rot == 2) {
                if (arot == 0){
					SingleSideCheck(pipeIndex, 2);
					SingleSideCheck(pipeIndex, 3);
                    SetImage(true, pipeIndex);
                } else if (arot == 1){
					SingleSideCheck(pipeIndex, 1);
					SingleSideCheck(pipeIndex, 3);
                    SetImage(true, pipeIndex);
                } else if (arot == 2){
					SingleSideCheck(pipeIndex, 2);
					SingleSideCheck(pipeIndex, 1);
                    SetImage(true, pipeIndex);
                } else {
                    SetImage(false, pipeIndex);
                }
            } else if (rot == 3) {
                if (arot == 1){
					SingleSideCheck(pipeIndex, 0);
					SingleSideCheck(pipeIndex, 3);
                    SetImage(true, pipeIndex);
                } else if (arot == 2){
					SingleSideCheck(pipeIndex, 0);
					SingleSideCheck(pipeIndex, 2);
                    SetImage(true, pipeIndex);
                } else if (arot == 3){
					SingleSideCheck(pipeIndex, 2);
					SingleSideCheck(pipeIndex, 3);
                    SetImage(true, pipeIndex);
                } else {
                    SetImage(false, pipeIndex);
                }
            }
            } else if (ver1[pipeIndex].ver == 4){
            	if (rot != 0){
					SingleSideCheck(pipeIndex, 2);
				}
				if (rot != 1){
					SingleSideCheck(pipeIndex, 3);
				}
				if (rot != 2){
					SingleSideCheck(pipeIndex, 0);
				}
				if (rot != 3){
					SingleSideCheck(pipeIndex, 1);
				}       
            	SetImage(true, pipeIndex);
        	}
		}
	}

    // Without any additional actions or slide away
    // --------------------------------------------------------------------------
    public override void Hide()
    {
    }

    // Without any additional actions or slide out
    // --------------------------------------------------------------------------
    public override void Show()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    // --------------------------------------------------------------------------
    void Update()
    {
        // Input is read only while inputEnabled, which Finish clears.
        if(this.enabled && inputEnabled)
        {

            // Input form unity class
            // --------------------------------------------------------------------------
            if (input.Down.WasPressed && !down) {
                down = true;
                moveVertical(false);
            }
            if (input.Down.WasReleased) {
                down = false;
            }
            
            if (input.Up.WasPressed && !up) {
                up = true;
                moveVertical(true);
            }
            if (input.Up.WasReleased) {
                up = false;
            }
            
            if (input.Right.WasPressed && !right) {
                right = true;
                moveHorizontal(true);
            }
            if (input.Right.WasReleased) {
                right = false;
            }
            
            if (input.Left.WasPressed && !left) {
                left = true;
                moveHorizontal(false);
            }
            if (input.Left.WasReleased) {
                left = false;
            }
            
            if (input.Interact.WasPressed && !interact) {
                interact = true;
                Use();
            }
            if (input.Interact.WasReleased) {
                interact = false;
            }
            
            // Exit is reachable only while input is enabled, so the window cannot be left during
            // Finish.
            if (input.Inventory.WasPressed) {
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
