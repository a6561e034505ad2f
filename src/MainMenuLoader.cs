/*
 * Handles the main menu's buttons and option sliders. The new game, continue and chapter buttons
 * all load the loader scene named in sceneToLoad. The chapter choice is passed through
 * SelectChapter, whose selectChapter and whichChapter fields LevelLoader reads. Each option
 * handler reads its slider as an integer index, applies the setting through Screen,
 * QualitySettings, AudioListener or Language, and stores the index through SettingDatabaseManager.
 * The screenMode field is shared between the screen-mode handler and every resolution change, so
 * changing the mode also reapplies the resolution.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SelveFen;

public class MainMenuLoader : MonoBehaviour {
    //Chapter manager
    public ChapterManager chapterManager;
    public ProfileDatabaseManager profileDatabaseManager;
    public GUIWindowMainMenu GUIMenu;
    /// <summary>
    /// Every start path loads this scene, never a chapter scene directly.
    /// </summary>
    public string sceneToLoad = "level_loader"; // Nazwa sceny do za³adowania, scena z up en d
    public float time = 4.0f; // Czas animacji przejúcia
    public Color color = Color.black; // Kolor przejing
    public SelectChapter sChapter;
    public GameObject[] chapterButtons;
    public GameObject ChaptersMenu;
    public GameObject OptionsPanel, MenuPanel;
    public ScrollRect scroll;

    public ChapterManager chapterM;

    public GameObject SelectedSlider;
    public GameObject SelectedChapter;
    /// <summary>
    /// Slider values are read as integer indexes by the Check handlers below. Each handler's switch
    /// defines which values are valid.
    /// </summary>
    public Slider ResolutionSlider, QualitySlider, LanguageSlider, VoicesSlider, ScreenModeSlider, VolumeSlider;
    public float volume;

    public Text ScreenResolutionText, QualityText, LanguageText, ScreenModeValueText, VoicesYes, VoicesNo;
    public string lang;
    public MainMenuLocalization MainMenuLocalization;
    public SettingDatabaseManager settingDB;
    public Text LanguageValue;

    public GameObject wndNewGame, NoNewGame;
    public EventSystem eventSystem;
    public GameObject btnNewGame;

    public void Exit () {
        Application.Quit ();
    }
    void Start () {
        Time.timeScale = 1;
    }
    /// <summary>
    /// With a count above 1, asks for confirmation and focuses the "no" button so a stray press
    /// does not wipe progress. With a count of 0 or 1, starts at once.
    /// </summary>
    public void PreNewGame () {

        if (chapterManager.ChaptersCount () > 1) {
            wndNewGame.SetActive (true);
            eventSystem.SetSelectedGameObject (NoNewGame);
        } else NewGame ();
    }
    /// <summary>
    /// Closes the confirmation window and returns keyboard or gamepad focus to the new game button.
    /// </summary>
    public void BackToMainStartMenu () {
        wndNewGame.SetActive (false);
        eventSystem.SetSelectedGameObject (btnNewGame);
    }
    /// <summary>
    /// The slider value is rounded, stored, and scaled to 0–1 for the listener, e.g. 73.6 becomes
    /// 74 and a listener volume of 0.74.
    /// </summary>
    public void CheckVolumeGame () {
        volume = Mathf.Round (VolumeSlider.value);
        settingDB.SetSettingSound (volume);
        AudioListener.volume = volume / 100f;
    }
    /// <summary>
    /// The fade is only started here. Its callback just logs, and the scene load at the end runs in
    /// this same call without waiting for the fade.
    /// </summary>
    public void NewGame () // Zamiana sceny z MENU
    {
        // Przej˙cie do nowej sceny
        MonoBehaviourSingleton<CameraEffectsSystem>.Instance.FadeOut (color, time, () => {
            Debug.Log ("FADE OUT");
        });

        //Resetuj zapisane rozdzia³y
        for (int i = 0; i <= chapterManager.ChaptersCount(); i++)
        {
            // The bound is inclusive, so a count of 3 resets indices 0 to 3.
            chapterManager.ResetChapterIsFinish(i);
        }

        profileDatabaseManager.ResetPerson();
        // Runs after the resets and the profile reset, so chapter 1 is the only one updated.
        chapterManager.UpdateChapterIsFinish(1);

        SceneManager.LoadScene (sceneToLoad);
    }
 
    public void ContinueGame() // Zamiana sceny z Menu
    {
        // With a count below 2, the button does nothing.
        if (chapterManager.ChaptersCount() >= 2)
        {
            // Przej˙cie do nowej sceny
            MonoBehaviourSingleton<CameraEffectsSystem>.Instance.FadeOut(color, time, () => {
                Debug.Log("FADE OUT");
            });

            SceneManager.LoadScene(sceneToLoad);
        }
    }
    /// <summary>
    /// Points GUIMenu's navigation at the first options slider and clears its previous selection
    /// before swapping panels. It then reloads both sliders from stored settings, so they show
    /// saved values rather than unsaved changes.
    /// </summary>
    public void OpenOptionsMenu () {
        GUIMenu.selectedObject = SelectedSlider;
        GUIMenu.buttonSelected = false;
        GUIMenu.objectSelected = null;
        OptionsPanel.SetActive (true);
        MenuPanel.SetActive (false);

        ResolutionSlider.value = settingDB.GetSettingResolution ();
        QualitySlider.value = settingDB.GetSettingQuality ();
    }
    public void OpenChapters () {
        // Makes LevelLoader load sChapter.whichChapter instead of ChaptersCount()+1.
        sChapter.selectChapter = true;
        SnapTo (chapterButtons[0].GetComponent<RectTransform> ());

        GUIMenu.selectedObject = SelectedChapter;
        GUIMenu.buttonSelected = false;
        GUIMenu.objectSelected = null;
        ChaptersMenu.SetActive (true);
        MenuPanel.SetActive (false);
        for (int i = 0; i < chapterButtons.Length; i++) {
            // Button i shows the name of chapter i+1 on both of its Text children. Passing true to
            // GetComponentsInChildren includes inactive children, because the second label may be
            // hidden.
            chapterButtons[i].GetComponentsInChildren<Text> (true) [0].text = Language.Get(chapterManager.GetChapterName(i+1));
            chapterButtons[i].GetComponentsInChildren<Text> (true) [1].text = Language.Get(chapterManager.GetChapterName(i+1));
            // The second label is shown only for buttons at or past the count, e.g. with a count
            // of 2, buttons 2 and later show it.
            chapterButtons[i].GetComponentsInChildren<Text> (true) [1].gameObject.SetActive (i >= chapterM.ChaptersCount ());
        }
    }
    public void OpenChapter (int chapter) {
        // Accepts 0 to ChaptersCount() inclusive. The stored chapter is shifted by one, e.g.
        // button 0 stores 1.
        if (chapter <= chapterM.ChaptersCount ()) {
            sChapter.whichChapter = chapter + 1;
            SceneManager.LoadScene (sceneToLoad);
        }
    }
    public ScrollRect scrollRect;
    public RectTransform contentPanel;
    /// <summary>
    /// ForceUpdateCanvases makes layout positions current first. The content is then shifted by the
    /// gap between its position and the target's position, both measured in the scroll rect's
    /// space, which brings the target to where the content's pivot was.
    /// </summary>
    public void SnapTo (RectTransform target) {
        Canvas.ForceUpdateCanvases ();
        contentPanel.anchoredPosition =
            (Vector2) scrollRect.transform.InverseTransformPoint (contentPanel.position) -
            (Vector2) scrollRect.transform.InverseTransformPoint (target.position);
    }
    public ScrollRect scrollRect2;
    public RectTransform contentPanel2;
    /// <summary>
    /// Same scroll snap as SnapTo, on the second scroll rect and content pair.
    /// </summary>
    public void SnapTo2 (RectTransform target) {
        Canvas.ForceUpdateCanvases ();
        contentPanel2.anchoredPosition =
            (Vector2) scrollRect2.transform.InverseTransformPoint (contentPanel2.position) -
            (Vector2) scrollRect2.transform.InverseTransformPoint (target.position);
    }
    /// <summary>
    /// Clears selectChapter so a later continue loads ChaptersCount()+1 again. Focus goes to
    /// GUIMenu.buttons[1], so that array needs at least two entries.
    /// </summary>
    public void BackToMenu () {
        GUIMenu.selectedObject = GUIMenu.buttons[1];
        GUIMenu.buttonSelected = false;
        MenuPanel.SetActive (true);
        OptionsPanel.SetActive (false);
        ChaptersMenu.SetActive (false);
        sChapter.selectChapter = false;
    }
    public RectTransform firstSlider;
    /// <summary>
    /// Index 0–19 picks a fixed width and height, largest first, with the current screenMode, and
    /// stores the index. Any other value changes nothing. MainMenuLocalization.SetResolution holds
    /// the same table, so both must change together.
    /// </summary>
    public void CheckSelectedResolution () {
        switch ((int) ResolutionSlider.value) {
            case 0:
                SetResolution (3840, 2160, screenMode);
                settingDB.SetSettingResolution (0);
                break;
            case 1:
                SetResolution (3440, 1440, screenMode);
                settingDB.SetSettingResolution (1);
                break;
            case 2:
                SetResolution (2560, 1080, screenMode);
                settingDB.SetSettingResolution (2);
                break;
            case 3:
                SetResolution (2560, 1440, screenMode);
                settingDB.SetSettingResolution (3);
                break;
            case 4:
                SetResolution (1920, 1080, screenMode);
                settingDB.SetSettingResolution (4);
                break;
            case 5:
                SetResolution (1768, 992, screenMode);
                settingDB.SetSettingResolution (5);
                break;
            case 6:
                SetResolution (1680, 1050, screenMode);
                settingDB.SetSettingResolution (6);
                break;
            case 7:
                SetResolution (1600, 1200, screenMode);
                settingDB.SetSettingResolution (7);
                break;
            case 8:
                SetResolution (1600, 1024, screenMode);
                settingDB.SetSettingResolution (8);
                break;
            case 9:
                SetResolution (1600, 900, screenMode);
                settingDB.SetSettingResolution (9);
                break;
            case 10:
                SetResolution (1440, 900, screenMode);
                settingDB.SetSettingResolution (10);
                break;
            case 11:
                SetResolution (1366, 768, screenMode);
                settingDB.SetSettingResolution (11);
                break;
            case 12:
                SetResolution (1360, 768, screenMode);
                settingDB.SetSettingResolution (12);
                break;
            case 13:
                SetResolution (1280, 768, screenMode);
                settingDB.SetSettingResolution (13);
                break;
            case 14:
                SetResolution (1280, 720, screenMode);
                settingDB.SetSettingResolution (14);
                break;
            case 15:
                SetResolution (1176, 664, screenMode);
                settingDB.SetSettingResolution (15);
                break;
            case 16:
                SetResolution (1152, 864, screenMode);
                settingDB.SetSettingResolution (16);
                break;
            case 17:
                SetResolution (1152, 720, screenMode);
                settingDB.SetSettingResolution (17);
                break;
            case 18:
                SetResolution (1024, 768, screenMode);
                settingDB.SetSettingResolution (18);
                break;
            case 19:
                SetResolution (800, 600, screenMode);
                settingDB.SetSettingResolution (19);
                break;
        }
    }
    /// <summary>
    /// Applies the size and shows it as width "x" height, e.g. "1920x1080".
    /// </summary>
    public void SetResolution (int Width, int Height, FullScreenMode screenMode) {
        Screen.SetResolution (Width, Height, screenMode);

        string ScreenRes = Width.ToString () + "x" + Height.ToString ();
        ScreenResolutionText.text = ScreenRes;
    }
    /// <summary>
    /// Index 0 paints the Yes label red and No white. Any other index reverses them. The index is
    /// stored as is.
    /// </summary>
    public void CheckSelectedVoices () {
        int SelectedVoices = (int) VoicesSlider.value;

        if (SelectedVoices == 0) {
            VoicesYes.color = new Color (0.8392157f, 0.1764706f, 0.1764706f);
            VoicesNo.color = new Color (1f, 1f, 1f);
        } else {
            VoicesYes.color = new Color (1f, 1f, 1f);
            VoicesNo.color = new Color (0.8392157f, 0.1764706f, 0.1764706f);
        }
        settingDB.SetSettingVoiceActing (SelectedVoices);
    }
    /// <summary>
    /// Set by CheckSelectedScreenMode and passed to every resolution change. Until that handler
    /// runs, it keeps its inspector value.
    /// </summary>
    public FullScreenMode screenMode;
    /// <summary>
    /// Indexes 0–2 map to borderless full screen, maximized window and windowed. Other values leave
    /// the screen unchanged but are still stored.
    /// </summary>
    public void CheckSelectedScreenMode () {
        int SelectedScreenMode = (int) ScreenModeSlider.value;

        switch (SelectedScreenMode) {
            case 0:
                Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
                screenMode = FullScreenMode.FullScreenWindow;
                break;
            case 1:
                Screen.fullScreenMode = FullScreenMode.MaximizedWindow;
                screenMode = FullScreenMode.MaximizedWindow;
                break;
            case 2:
                Screen.fullScreenMode = FullScreenMode.Windowed;
                screenMode = FullScreenMode.Windowed;
                break;
        }
        settingDB.SetSettingScreenMode (SelectedScreenMode);

        // The label is chosen from the stored value read back from settingDB, not from the local
        // index.
        switch (settingDB.GetSettingScreenMode ()) {
            case 0:
                ScreenModeValueText.text = Language.Get ("FULLSCREEN", "GUI");
                break;
            case 1:
                ScreenModeValueText.text = Language.Get ("MAXIMIZED_WINDOW", "GUI");
                break;
            case 2:
                ScreenModeValueText.text = Language.Get ("WINDOWED", "GUI");
                break;
        }
        // Reapplies the resolution from the resolution slider so the new screenMode takes effect
        // right away.
        CheckSelectedResolution ();
    }
    /// <summary>
    /// Only 0–2 are applied, but any value is stored.
    /// </summary>
    public void CheckSelectedQuality () {
        int SelectedQuality = (int) QualitySlider.value;

        switch (SelectedQuality) {
            case 0:
                SetQuality (0);
                break;
            case 1:
                SetQuality (1);
                break;
            case 2:
                SetQuality (2);
                break;
        }
        settingDB.SetSettingQuality (SelectedQuality);
    }
    /// <summary>
    /// The label comes from QualitySettings.names, so the index must be within the project's
    /// quality levels or the lookup throws.
    /// </summary>
    public void SetQuality (int indexQuality) {
        QualitySettings.SetQualityLevel (indexQuality);

        string QualityValue = QualitySettings.names[indexQuality];
        QualityText.text = QualityValue;
    }
    /// <summary>
    /// Maps index 0–9 to a language code. Any other index falls back to "EN" but still stores the
    /// raw index. The label is first written in the old language, then rewritten by
    /// LocalizatorLanguage after SwitchLanguage. Relocalizing must come after the switch.
    /// </summary>
    public void CheckSelectedLanguage () {
        int SelectedLanguage = (int) LanguageSlider.value;

        switch (SelectedLanguage) {
            case 0:
                lang = "PL";
                LanguageValue.text = Language.Get ("LANGUAGE_PL", "GUI");
                break;
            case 1:
                lang = "EN";
                LanguageValue.text = Language.Get ("LANGUAGE_EN", "GUI");
                break;
            case 2:
                lang = "FR";
                LanguageValue.text = Language.Get ("LANGUAGE_FR", "GUI");
                break;
            case 3:
                lang = "RU";
                LanguageValue.text = Language.Get ("LANGUAGE_RU", "GUI");
                break;
            case 4:
                lang = "TR";
                LanguageValue.text = Language.Get ("LANGUAGE_TR", "GUI");
                break;
            case 5:
                lang = "IT";
                LanguageValue.text = Language.Get ("LANGUAGE_IT", "GUI");
                break;
            case 6:
                lang = "DE";
                LanguageValue.text = Language.Get ("LANGUAGE_DE", "GUI");
                break;
            case 7:
                lang = "JA";
                LanguageValue.text = Language.Get ("LANGUAGE_JPN", "GUI");
                break;
            case 8:
                lang = "ES";
                LanguageValue.text = Language.Get ("LANGUAGE_ES", "GUI");
                break;
            case 9:
                lang = "ZH_CN";
                LanguageValue.text = Language.Get ("LANGUAGE_ZH_CN", "GUI");
                break;
            default:
                lang = "EN";
                LanguageValue.text = Language.Get ("LANGUAGE_EN", "GUI");
                break;
        }
        settingDB.SetSettingLanguage (SelectedLanguage);
        Language.SwitchLanguage (lang);
        this.MainMenuLocalization.LocalizatorMainMenu ();
        this.MainMenuLocalization.LocalizatorLanguage (SelectedLanguage);
    }
    /// <summary>
    /// Starts the fade without loading anything. The callback only logs.
    /// </summary>
    public void FadeOut () {
        MonoBehaviourSingleton<CameraEffectsSystem>.Instance.FadeOut (color, time, () => {
            Debug.Log ("FADE OUT");
        });
    }
}
