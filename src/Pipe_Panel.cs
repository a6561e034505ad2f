/*
 * Holds a pipe tile's state and sets its version number from the name of the pipe image's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pipe_Panel : MonoBehaviour {

	public GameObject highlight;
	public GameObject pipe;
	public int ver;
	public int rot;
	public bool Checked;
	public bool beingChecked;

	//Check the version of this pipe's graphic
	public void CheckVer () {

		// Names other than Pipes_0 to Pipes_4 leave ver unchanged.
		if (pipe.GetComponent<Image> ().sprite.name == "Pipes_0") {
			ver = 0;
		}
		if (pipe.GetComponent<Image> ().sprite.name == "Pipes_1") {
			ver = 1;				
		}
		if (pipe.GetComponent<Image> ().sprite.name == "Pipes_2") {
			ver = 2;				
		}
		if (pipe.GetComponent<Image> ().sprite.name == "Pipes_3") {
			ver = 3;				
		}
		if (pipe.GetComponent<Image> ().sprite.name == "Pipes_4") {
			ver = 4;				
		}
	}
}
