/*
 * Runs a shutdown window. The first vertical input selects selectedObject, and public handlers
 * quit the application, load the scene named by sceneToLoad, or start a camera fade to color.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GUIWindowShutdown : MonoBehaviour {

	/// <summary>
	/// Scene name passed to SceneManager.LoadScene by LoadSceneMenu.
	/// </summary>
	public string sceneToLoad = "menu_gui";

	public EventSystem eventSystem;


    public GameObject selectedObject;
    public GameObject objectSelected;

    public GameObject beforeSelected;

    public Button[] buttons;
    private bool buttonSelected;

    private bool isCombining = false;

    public float time = 4;

	public Color color = Color.black;

	// Use this for initialization
	void Start () {
        buttonSelected = false;
    }
	
	// Update is called once per frame
	void Update () {

		// While isCombining is set, keyboard selection is skipped entirely.
		if (isCombining) {
			return;
		}

		// buttonSelected is reset in Start and OnDisable, so this selection happens once per enable
		// cycle.
		if ( Input.GetAxisRaw("Vertical") != 0 && !buttonSelected){          
            eventSystem.SetSelectedGameObject(selectedObject);
            objectSelected = selectedObject;
            buttonSelected = true;
		}
	}

	void OnDisable()
	{
		buttonSelected = false;
	}

    public void Exit()
    {
        Application.Quit();
    }

    public void LoadSceneMenu()
    {
		SceneManager.LoadScene(sceneToLoad);
    }

	public void FadeOut () {
        // Fades the camera to color over time seconds through the CameraEffectsSystem singleton;
        // the completion callback only logs.
        MonoBehaviourSingleton<CameraEffectsSystem>.Instance.FadeOut(color, time, 
        () => {
            Debug.Log("FADE OUT");
        }
        );
	}
}
