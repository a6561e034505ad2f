/*
 * Runs the pause menu during gameplay. Back or GameMenu input closes it back to gameplay, and the
 * options and exit-confirmation windows are opened through the GUIManager singleton. Focus is
 * shared across selectedObject, objectSelected and the buttonSelected flag: mouse use clears the
 * flag, and the next vertical axis input hands the remembered object to the EventSystem. Whenever
 * the mouse is used or focus moves, ChangeColorButton resets all button images to white.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GUIWindowGameMenu : GUIWindow
{
	public RectTransform stripCenter;
	public Button btnReturnGame;
	public Button btnOptions;
	public Button btnExitGame;
    public AudioClip sfxError;

    //Navigation
    private float moveTimer = 0;
    public EventSystem eventSystem;
    public GameObject selectedObject;
    public GameObject objectSelected;
    public GameObject beforeSelected;
    public DescChapterManager descChapterManager;
    public GameObject chatOutput;

    public Button[] buttons;

    public bool buttonSelected;

	private Vector2 deltaMove = Vector3.zero;

	/// <summary>
	/// While true, Update returns before handling any mouse, menu or navigation input.
	/// </summary>
	private bool isCombining;
	public bool isOpen;

    /// <summary>
    /// isOpen starts true here and is cleared whenever the menu closes through Back, GameMenu or
    /// ReturnGame.
    /// </summary>
    private void Start()
    {
        this.isOpen = true;
    }

    private void Update()
	{
		if (this.isCombining)
		{
			return;
		}

        if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
        {
            this.selectedObject = this.objectSelected;
            buttonSelected = false;
            ChangeColorButton();
        }
        if (Input.GetMouseButton(1) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonUp(1))
        {
            this.selectedObject = this.objectSelected;
            buttonSelected = false;
            ChangeColorButton();
        }
        if (Input.GetMouseButton(2) || Input.GetMouseButtonDown(2) || Input.GetMouseButtonUp(2))
        {
            this.selectedObject = this.objectSelected;
            buttonSelected = false;
            ChangeColorButton();
        }
        // Back and GameMenu share one close path: clear the flags, return to gameplay, vibrate,
        // and re-enable the chat output object.
        if (this.input.Back.WasPressed || this.input.GameMenu.WasPressed)
        {
            this.isOpen = false;
            this.buttonSelected = false;
            this.manager.BackToGameplay();
            manager.VibrateButton();
            chatOutput.SetActive(true);
        }

        // Same 0.33-second repeat timer as the exit window; it only counts down on frames where Up
        // or Down was pressed.
        if (this.input.Down.WasPressed || this.input.Up.WasPressed)
        {
            if (moveTimer <= 0f)
            {
                MoveUpDown();
                moveTimer = 0.33f;
            }
            else
            {
                moveTimer -= Time.deltaTime;
            }
        }

        // A nonzero raw vertical axis focuses the remembered button once, then buttonSelected
        // blocks further grabs until the mouse or OnDisable clears it.
        if (Input.GetAxisRaw("Vertical") != 0 && !buttonSelected)
        {
            eventSystem.SetSelectedGameObject(selectedObject);
            this.objectSelected = this.selectedObject;
            this.buttonSelected = true;
            ChangeColorButton();
            Debug.Log("BUTTON SELECTED");
        }

        
	}

    private void OnDisable()
    {
        this.buttonSelected = false;
    }

    /// <summary>
    /// When nothing is focused, focus falls back to objectSelected; in both branches selectedObject
    /// ends equal to objectSelected, because the second assignment replaces the first.
    /// </summary>
    private void MoveUpDown()
    {
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(objectSelected);
            this.selectedObject = this.objectSelected;
            ChangeColorButton();
        }
        else
        {
            this.selectedObject = EventSystem.current.currentSelectedGameObject;
            this.selectedObject = this.objectSelected;
            ChangeColorButton();
        }
    }


	/// <summary>
	/// Performs the same close sequence as the Back/GameMenu branch in Update.
	/// </summary>
	public void ReturnGame()
    {



        this.isOpen = false;
        this.buttonSelected = false;
		this.manager.BackToGameplay();
		manager.VibrateButton();
        chatOutput.SetActive(true);

    }



	/// <summary>
	/// Clears the Interact input state first, so the press that triggered this does not also
	/// register in the exit window.
	/// </summary>
	public void Quit()
	{
		input.Interact.ClearInputState();
		deltaMove = Vector3.zero;
		MonoBehaviourSingleton<GUIManager>.Instance.ShowExitGame();
		MonoBehaviourSingleton<GUIManager>.Instance.VibrateButton();
	}

	public void OpenOptions()
	{
		input.Interact.ClearInputState();
		deltaMove = Vector3.zero;
		MonoBehaviourSingleton<GUIManager>.Instance.ShowOptions();
		MonoBehaviourSingleton<GUIManager>.Instance.VibrateButton();
	}

    /// <summary>
    /// Records the EventSystem's current selection as the button to restore after mouse use.
    /// </summary>
    public void CheckSelectedButton()
    {
        this.objectSelected = EventSystem.current.currentSelectedGameObject;
    }

    /// <summary>
    /// Stores the new selection in both objectSelected and beforeSelected; OutSelected later reads
    /// beforeSelected and needs it to carry a Button.
    /// </summary>
    public void OnSelected(BaseEventData eventData)
    {
        this.objectSelected = EventSystem.current.currentSelectedGameObject;
        this.beforeSelected = this.objectSelected;

        // Accessing the component, getting the current state.
        ColorBlock textColor = this.objectSelected.GetComponent<Button>().colors;
        // The color used for the normal state of the button.
        Color32 normalColor = textColor.normalColor;

        normalColor = new Color32(222, 29, 29, 255);
    }

    public void OutSelected()
    {
        ColorBlock textColor = this.beforeSelected.GetComponent<Button>().colors;
        Color32 normalColor = textColor.normalColor;
        normalColor = new Color32(255, 255, 255, 255);
    }

    /// <summary>
    /// Applies the tint (222, 29, 9) to selectedObject's Image; selectedObject must be set and
    /// carry an Image.
    /// </summary>
    public void ChangeOnStartColorButton(GameObject selectedButton)
    {
        Color newColor = selectedButton.GetComponent<Image>().color;
        newColor = new Color32(222, 29, 9, 255);
        this.selectedObject.GetComponent<Image>().color = newColor;
    }

    /// <summary>
    /// Resets every entry in buttons to an opaque white image; each entry needs both Button and
    /// Image components.
    /// </summary>
    public void ChangeColorButton()
    {
        for (int i = 0; i < this.buttons.Length; i++)
        {
            Button button = this.buttons[i].GetComponent<Button>();
            Color newColor = button.GetComponent<Image>().color;
            newColor = new Color32(255, 255, 255, 255);
            button.GetComponent<Image>().color = newColor;
        }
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
