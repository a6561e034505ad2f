using UnityEngine;
using UnityEngine.UI;// Required when Using UI elements.

public class Credits : MonoBehaviour {

	public Text toBeContinued;

	// Use this for initialization
	void Start () {
		Localizator ();
	}


	/// <summary>
	/// Reads key TO_BE_TEXT from the GUI group. It is public, so it can be called again to refresh
	/// the text.
	/// </summary>
	public void Localizator() {
        toBeContinued.text = Language.Get("TO_BE_TEXT", "GUI");
	}
}
