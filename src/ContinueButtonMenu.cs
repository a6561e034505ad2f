using UnityEngine;
using UnityEngine.UI;// Required when Using UI elements.

public class ContinueButtonMenu : MonoBehaviour {

    public Button continueButton;

	public GameObject textOn;
	public GameObject textOff;

	public ChapterManager chapterManager;

	// Use this for initialization
	void Start () {

		// With fewer than two chapters the off text is shown; otherwise the on text is shown.
		if (chapterManager.ChaptersCount () < 2) {
			continueButton.enabled = false;
			textOff.SetActive (true);
			textOn.SetActive (false);
		} else {
			continueButton.enabled = true;
			textOff.SetActive (false);
			textOn.SetActive (true);
		}

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
