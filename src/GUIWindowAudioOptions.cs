/*
 * Audio options window. Each frame it copies the slider, rounded to two decimals, into
 * AudioListener.volume and returns to gameplay on Back or GameMenu. On the first vertical input it
 * selects selectedObject in the EventSystem so the menu can be navigated.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class GUIWindowAudioOptions : GUIWindow
{
    public RectTransform stripCenter;
    private Vector2 deltaMove = Vector3.zero;
    private float moveTimer;
    public AudioClip sfxError;
    //User Interface
    public EventSystem eventSystem;
    public GameObject selectedObject;
    private bool buttonSelected;
    public Slider volumeSlider;
    public float volume = 1.0f;


    void Update()
    {

        //User Interface

        if (input.Back.WasPressed || input.GameMenu.WasPressed) {
            manager.BackToGameplay();
            manager.VibrateButton();
        }

        // moveTimer starts at 0, so the first Up or Down press selects at once; later presses are
        // ignored once buttonSelected is true, until the window is disabled.
        if((input.Down.WasPressed || input.Up.WasPressed) && !buttonSelected)
        {
            if(moveTimer <= 0f)
            {
                MoveUpDown();
                moveTimer = 0.33f;
            } else
            {
                moveTimer -= Time.deltaTime;
            }
        }

        // Raw vertical axis input from Unity's Input class also triggers the first selection.
        if(Input.GetAxisRaw("Vertical") != 0 && buttonSelected == false)
        {
            eventSystem.SetSelectedGameObject(selectedObject);
            buttonSelected = true;
        }

        //Volume


        volume = Mathf.Round(volumeSlider.value * 100.0f)*1.0f/100.0f;
        AudioListener.volume = volume;



    }

    void OnDisable()
    {
        // Cleared so the next time the window opens, the first vertical input selects again.
        buttonSelected = false;
    }

    void MoveUpDown()
    {
        eventSystem.SetSelectedGameObject(selectedObject);
        buttonSelected = true;
    }


    public void ReturnWndOptions()
    {
        // Interact is cleared before switching, so the press that triggered this return is not
        // read again by the options window.
        input.Interact.ClearInputState();
        deltaMove = Vector3.zero;
        GUIManager.Instance.ShowOptions();
        GUIManager.Instance.VibrateButton();

    }

    #region Dont Delete

    public override void Hide()
    {

    }
    public override void Show()
    {

    }
    public override void ShowImmediate() {
        base.ShowImmediate();
       
    }
    public override void HideImmediate() {
        base.HideImmediate();
    }

    #endregion
}
