/*
 * Asks the player to confirm leaving the game, then either loads the menu scene or returns to the
 * in-game menu. It remembers which button the controller last focused and hands it back to the
 * EventSystem when keys or the horizontal axis are used. Any mouse activity drops the focus flag,
 * so the next horizontal input reselects the remembered button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GUIWindowExitGame : GUIWindow
{
	public RectTransform stripCenter;

	[Header("Quit")]
	public string sceneToLoad = "test_menu";
	public float time = 4f;
	public Color color = Color.black;

    //Navigation
    private float moveTimer = 0;
    public EventSystem eventSystem;
    public GameObject selectedObject;
    public GameObject objectSelected;
    public GUIWindowGameMenu gwm;
    public bool buttonSelected;
    private Vector2 deltaMove = Vector3.zero;

    private void Update()
    {
        // Holding, pressing or releasing any of the three mouse buttons restores selectedObject
        // from the last focused object and clears buttonSelected, so key or pad input reselects it
        // next.
        if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
        {
            this.selectedObject = this.objectSelected;
            buttonSelected = false;
        }
        if (Input.GetMouseButton(1) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonUp(1))
        {
            this.selectedObject = this.objectSelected;
            buttonSelected = false;
        }
        if (Input.GetMouseButton(2) || Input.GetMouseButtonDown(2) || Input.GetMouseButtonUp(2))
        {
            this.selectedObject = this.objectSelected;
            buttonSelected = false;
        }

        if ((this.input.Left.WasPressed || this.input.Right.WasPressed) && !buttonSelected)
        {
            // The 0.33-second repeat timer only counts down on frames where Left or Right was
            // pressed while focus is not held.
            if (moveTimer <= 0f)
            {
                MoveLeftRight();
                moveTimer = 0.33f;
            }
            else
            {
                moveTimer -= Time.deltaTime;
            }

        }


        // A nonzero raw horizontal axis grabs focus once; buttonSelected then blocks repeats until
        // mouse use or OnDisable clears it.
        if (Input.GetAxisRaw("Horizontal") != 0 && !buttonSelected)
        {
            eventSystem.SetSelectedGameObject(selectedObject);
            this.objectSelected = this.selectedObject;
            buttonSelected = true;
        }

    }

    /// <summary>
    /// Clearing the flag lets the remembered button be focused again the next time the window is
    /// enabled.
    /// </summary>
    private void OnDisable()
    {
        this.buttonSelected = false;
    }

    private void MoveLeftRight()
    {
        eventSystem.SetSelectedGameObject(selectedObject);
        buttonSelected = true;
    }

	public void ExitToMainMenu()
	{
		input.ClearInputState();
		SceneManager.LoadScene(this.sceneToLoad);
	}

	public void BackToGameMenu()
	{
        // Clears the game menu's focus flag, so that menu's own Update refocuses its button on the
        // first vertical input.
        this.gwm.buttonSelected = false;

		input.Interact.ClearInputState();
		deltaMove = Vector3.zero;
		MonoBehaviourSingleton<GUIManager>.Instance.ShowGameMenu();
		MonoBehaviourSingleton<GUIManager>.Instance.VibrateButton();
	}

	public override void Hide()
	{

	}
	public override void Show()
	{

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
