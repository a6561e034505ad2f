/*
 * Owns the game's GUI windows and switches between them, keeping one as currentWindow. It also
 * swaps controller prompt icons, applies saved settings at start and times controller vibration.
 * OnEnable activates every window so its Awake runs, collects the tagged icons and shows the
 * starting icon set. It then gives each window this manager and the shared input object, and hides
 * all but gameplay. Every Show method goes through ShowWindow, which hides the old window, shows
 * the new one and blocks player movement through the static canPlayerMove; menu windows also set
 * Time.timeScale to 0, and BackToGameplay frees movement and sets it back to 1.
 */
using InControl;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GUIManager : MonoBehaviourSingleton<GUIManager> {
    private enum IconSet {
        PC,
        Xbox,
        PS4
    }

    /// <summary>
    /// Left at its default, PC, until an input event calls CalculateIconSet, so the SetIcons call
    /// in OnEnable shows the keyboard icons first.
    /// </summary>
    private IconSet currentIconSet;
    private PlayerInputActions input;

    /// <summary>
    /// Static so IsOverridingPlayerControls works without an instance; it starts true,
    /// InitializeWindows and BackToGameplay set it true, and ShowWindow sets it false.
    /// </summary>
    private static bool canPlayerMove = true;
    public Text speechText;
    public Image speechSprite;
    [SerializeField] public Image speechBackground;
    [SerializeField] public AudioSource audioSource;

    /// <summary>
    /// FindIcons overwrites these three arrays on every enable, so objects assigned in the
    /// Inspector are replaced by the tagged objects found in the scene.
    /// </summary>
    public GameObject[] xboxIcons;
    public GameObject[] playstationIcons;
    public GameObject[] keyboardIcons;

    [Header("Windows")]
    public GUIWindow windowInventory;
    public GUIWindow windowGameplay;
    public GUIWindow windowDecision;
    public GUIWindow windowGameMenu;
    public GUIWindow windowOptions;
    public GUIWindow windowLanguageOptions;
    public GUIWindow windowDecisionGameplay;
    public GUIWindow windowDecisionWithEq;
    public GUIWindow windowExitGame;
    public GUIWindow windowMinigameKnob;
    public GUIWindow windowMinigamePipes;
    public GUIWindow windowMinigameFrogger;
    public GUIWindow windowLeftRight;
    public GUIWindow windowJournal;
    public GUIWindow windowVideoOptions;
    public GUIWindow windowAudioOptions;
    [SerializeField] public Slider VoiceActingSlider;

    [Header("GUI Panels")]
    [SerializeField] public GUIPanelFate fatePanel;

    public GUIWindow currentWindow;

    /// <summary>
    /// Seconds of vibration left; Update counts it down and stops the motors once it reaches zero
    /// or less.
    /// </summary>
    private float vibrationTime = 0f;
    private bool isVibrating = false;

    [SerializeField] public Canvas chatBubbleCanvas;

    [SerializeField] public SettingDatabaseManager settingDB;

    void OnEnable() {
        input = PlayerInputActions.GetInstance();
        input.OnLastInputTypeChanged += InputTypeChanged;
        InputManager.OnActiveDeviceChanged += ActiveDeviceChanged;

        //Enable windows once to call on awake and onDisable

        windowDecision.gameObject.SetActive(true);
        windowInventory.gameObject.SetActive(true);
        windowGameMenu.gameObject.SetActive(true);
        windowGameplay.gameObject.SetActive(true);
        windowOptions.gameObject.SetActive(true);
        windowLanguageOptions.gameObject.SetActive(true);
        windowDecisionGameplay.gameObject.SetActive(true);
        windowDecisionWithEq.gameObject.SetActive(true);
        windowExitGame.gameObject.SetActive(true);
        windowMinigameKnob.gameObject.SetActive(true);
        windowMinigamePipes.gameObject.SetActive(true);
        windowMinigameFrogger.gameObject.SetActive(true);
        windowLeftRight.gameObject.SetActive(true);
        windowJournal.gameObject.SetActive(true);
        windowVideoOptions.gameObject.SetActive(true);
        windowAudioOptions.gameObject.SetActive(true);

        FindIcons();
        SetIcons();
        InitializeWindows();
    }

    void OnDisable() {
        // Removing a handler that is not subscribed has no effect, so repeating this in OnDestroy
        // after OnDisable changes nothing.
        input.OnLastInputTypeChanged -= InputTypeChanged;
        InputManager.OnActiveDeviceChanged -= ActiveDeviceChanged;
    }

    private void OnDestroy() {
        input.OnLastInputTypeChanged -= InputTypeChanged;
        InputManager.OnActiveDeviceChanged -= ActiveDeviceChanged;
    }

    private void Start() {
        // The stored voice acting value sets the slider and then picks the speech path: 0 gives
        // the Speech/EN/ folder, any other value the string NULL.
        VoiceActingSlider.value = settingDB.GetSettingVoiceActing();

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        if (settingDB.GetSettingVoiceActing() == 0) {
            DialogueSystem.Instance.pathNew = "Speech/EN/";
        } 
        else {
            DialogueSystem.Instance.pathNew = "NULL";
        }


        //Brightness

        float brightUnRounded = settingDB.GetSettingBrightness();
        // Stored brightness is rounded and divided by 100: 49.6 rounds to 50 and gives 0.5, so
        // ambient light becomes grey (0.5, 0.5, 0.5) at full alpha.
        float brightRounded = Mathf.Round(brightUnRounded);
        float finalBrightValue = brightRounded / 100;
        RenderSettings.ambientLight = new Color(finalBrightValue, finalBrightValue, finalBrightValue, 1);


        //Sound

        float soundUnrounded = settingDB.GetSettingSound();
        // Same scaling for master volume: a stored 80.3 rounds to 80 and sets AudioListener.volume
        // to 0.8.
        float soundRounded = Mathf.Round(soundUnrounded);

        float finalSoundValue = soundRounded / 100;
        AudioListener.volume = finalSoundValue;
    }

    void Update() {
        if (SmartConsole.IsShown()) {
            // While the console is open, InControl input is cleared every frame so typing there
            // does not also drive game actions.
            InputManager.ClearInputState();
        }

        // The countdown uses unscaled time, so it also runs out while a menu has Time.timeScale at
        // 0. Vibration stops on the first frame the remaining time is at or below zero.
        if (isVibrating) {
            if (vibrationTime > 0f) {
                vibrationTime -= Time.unscaledDeltaTime;
            } else {
                InputManager.ActiveDevice.StopVibration();
                isVibrating = false;
            }
        }
    }

    /// <summary>
    /// Every window gets this manager and the shared input before it can run Update; all but
    /// gameplay are then hidden, so gameplay is the only active window afterwards.
    /// </summary>
    private void InitializeWindows() {
        windowInventory.Initialize(this, input);
        windowDecision.Initialize(this, input);
        windowGameplay.Initialize(this, input);
        windowGameMenu.Initialize(this, input);
        windowOptions.Initialize(this, input);
        windowLanguageOptions.Initialize(this, input);
        windowDecisionGameplay.Initialize(this, input);
        windowDecisionWithEq.Initialize(this, input);
        windowExitGame.Initialize(this, input);
        windowMinigameKnob.Initialize(this, input);
        windowMinigamePipes.Initialize(this, input);
        windowMinigameFrogger.Initialize(this, input);
        windowLeftRight.Initialize(this, input);
        windowJournal.Initialize(this, input);
        windowVideoOptions.Initialize(this, input);
        windowAudioOptions.Initialize(this, input);

        windowInventory.HideImmediate();
        windowDecision.HideImmediate();
        windowGameMenu.HideImmediate();
        windowOptions.HideImmediate();
        windowLanguageOptions.HideImmediate();
        windowDecisionGameplay.HideImmediate();
        windowDecisionWithEq.HideImmediate();
        windowExitGame.HideImmediate();
        windowMinigameKnob.HideImmediate();
        windowMinigamePipes.HideImmediate();
        windowMinigameFrogger.HideImmediate();
        windowLeftRight.HideImmediate();
        windowJournal.HideImmediate();
        windowVideoOptions.HideImmediate();
        windowAudioOptions.HideImmediate();

        // Gameplay becomes the first current window, with the player free to move. ShowWindow
        // calls HideImmediate on currentWindow, so it must never be null.
        currentWindow = windowGameplay;
        canPlayerMove = true;
        windowGameplay.ShowImmediate();
    }

    public void ShowInventory() {
        ShowWindow(windowInventory);
    }

    public void ShowDecision() {
        ShowWindow(windowDecision);
    }

    /// <summary>
    /// Menu windows pause scaled time; inventory, decision and the minigame windows leave it
    /// running.
    /// </summary>
    public void ShowGameMenu() {
        ShowWindow(windowGameMenu);
        Time.timeScale = 0;
    }

    public void ShowOptions() {
        Time.timeScale = 0;
        ShowWindow(windowOptions);
    }

    public void ShowLanguageOptions() {
        Time.timeScale = 0;
        ShowWindow(windowLanguageOptions);
    }

    public void ShowJournal() {
        Time.timeScale = 0;
        ShowWindow(windowJournal);
    }

    public void ShowVideoOptions() {
        Time.timeScale = 0;
        ShowWindow(windowVideoOptions);
    }

    public void ShowAudioOptions() {
        Time.timeScale = 0;
        ShowWindow(windowAudioOptions);
    }

    public void ShowDecisionGameplay() {
        Time.timeScale = 0;
        ShowWindow(windowDecisionGameplay);
    }

    public void ShowDecisionWithEq() {
        Time.timeScale = 0;
        ShowWindow(windowDecisionWithEq);
    }

    public void ShowExitGame() {
        Time.timeScale = 0;
        ShowWindow(windowExitGame);
    }

    public void ShowMinigameKnob() {
        ShowWindow(windowMinigameKnob);
    }

    public void ShowMinigamePipes() {
        ShowWindow(windowMinigamePipes);
    }

    public void ShowMinigameFrogger() {
        ShowWindow(windowMinigameFrogger);
    }

    /// <summary>
    /// ShowWindow always clears canPlayerMove, so movement must be set true after it; when gameplay
    /// is already current ShowWindow returns early, yet movement and time scale are still restored.
    /// </summary>
    public void BackToGameplay() {
        ShowWindow(windowGameplay);
        canPlayerMove = true;
        Time.timeScale = 1;
    }

    private void ShowWindow(GUIWindow window) {
        // Asking for the current window changes nothing, not even canPlayerMove, and does not
        // rerun that window's ShowImmediate.
        if (currentWindow == window) return;

        currentWindow.HideImmediate();
        currentWindow = window;
        currentWindow.ShowImmediate();

        canPlayerMove = false;
    }

    private void FindIcons() {
        xboxIcons = GameObject.FindGameObjectsWithTag("XboxOnly");
        playstationIcons = GameObject.FindGameObjectsWithTag("PlaystationOnly");
        keyboardIcons = GameObject.FindGameObjectsWithTag("PCOnly");
    }

    private void CalculateIconSet() {
        // Any device binding counts as a gamepad: a lowercased name containing playstation, such
        // as "PlayStation 4 Controller", picks PS4, and every other device name picks Xbox.
        if (currentInputType == BindingSourceType.DeviceBindingSource) {
            string controllerName = InputManager.ActiveDevice.Name.ToLower();
            if (controllerName.Contains("playstation")) {
                currentIconSet = IconSet.PS4;
            } else {
                currentIconSet = IconSet.Xbox;
            }
        } else {
            currentIconSet = IconSet.PC;
        }
    }

    private void SetIcons() {
        // Each tagged group is active only when it matches the current set, so the other two
        // groups are hidden after the call.
        foreach (GameObject go in keyboardIcons) {
            go.SetActive(currentIconSet == IconSet.PC);
        }

        foreach (GameObject go in xboxIcons) {
            go.SetActive(currentIconSet == IconSet.Xbox);
        }

        foreach (GameObject go in playstationIcons) {
            go.SetActive(currentIconSet == IconSet.PS4);
        }
    }

    /// <summary>
    /// Only recomputes icons; currentInputType is not changed here, so while the last input was a
    /// key binding the PC icons remain after a device switch.
    /// </summary>
    private void ActiveDeviceChanged(InputDevice device) {
        Debug.Log("New controller: " + device.Name);

        CalculateIconSet();
        SetIcons();
    }

    /// <summary>
    /// Starts as a key binding, so icons stay PC and Vibrate does nothing until InputTypeChanged
    /// reports device input.
    /// </summary>
    private BindingSourceType currentInputType = BindingSourceType.KeyBindingSource;

    private void InputTypeChanged(BindingSourceType lastInputType) {
        if (lastInputType == BindingSourceType.DeviceBindingSource) {
            Debug.Log("New controller: " + InputManager.ActiveDevice.Name);
        } else {
            Debug.Log("New controller: " + lastInputType);
        }

        currentInputType = lastInputType;

        CalculateIconSet();
        SetIcons();
    }
    #region Vibration

    /// <summary>
    /// Drives both motors at the same intensity and replaces any remaining time, so a new call
    /// restarts the countdown instead of adding to it. With VibrateButton's 0.05 s at about 60
    /// frames per second, Update stops the motors after roughly three or four frames.
    /// </summary>
    public void Vibrate(float time, float intensity) {
        if (currentInputType != BindingSourceType.DeviceBindingSource) return;

        InputManager.ActiveDevice.Vibrate(intensity, intensity);
        vibrationTime = time;
        isVibrating = true;
    }

    public void VibrateButton() {
        Vibrate(0.05f, 0.1f);
    }

    #endregion

    /// <summary>
    /// True whenever the last ShowWindow call showed a window other than gameplay.
    /// </summary>
    public static bool IsOverridingPlayerControls() {
        return !canPlayerMove;
    }

    /// <summary>
    /// ShowWindow runs first so the left/right window is active before its GUIWindowLeftRight
    /// component receives the option count, starting option and callback.
    /// </summary>
    public void ShowLeftRightOptions(int numOptions, int currentOption, System.Action<int> callback) {
        ShowWindow(windowLeftRight);
        windowLeftRight.GetComponent<GUIWindowLeftRight>().SetOptionsSelection(numOptions, currentOption, callback);
    }

    public void ShowLeftRightContinous(System.Action<bool> callback) {
        ShowWindow(windowLeftRight);
        windowLeftRight.GetComponent<GUIWindowLeftRight>().SetContinousSelection(callback);
    }

}
