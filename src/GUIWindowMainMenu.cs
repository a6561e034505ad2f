/*
 * Gives keyboard or gamepad navigation a starting button. The first vertical input selects
 * selectedObject in the event system, and any mouse click clears buttonSelected so the next
 * vertical input selects it again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;// Required when using Event data.

public class GUIWindowMainMenu : MonoBehaviour {


	public EventSystem eventSystem;

	public GameObject selectedObject;

	public GameObject objectSelected;

    public GameObject beforeSelected;

    public GameObject NoNewGame;

	public GameObject[] buttons;

	public bool buttonSelected;

	bool isCombining = false;


	// Use this for initialization
	void Start () {
		buttonSelected = false;
	}
	
	// Update is called once per frame
	void Update () {

		if( Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2) ){
			buttonSelected = false;
		}

		if ( Input.GetAxisRaw("Vertical") != 0 && !buttonSelected)
        {
            eventSystem.SetSelectedGameObject(selectedObject);
			objectSelected = selectedObject;
			buttonSelected = true;
		}
	}

	void OnDisable()
	{
	}
}
