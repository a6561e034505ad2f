/*
 * Restores stored settings when the main menu starts and keeps the menu's Text labels translated.
 * Start applies the screen mode first, because that sets the screenMode field SetResolution passes
 * to Unity. It then applies the resolution and syncs each slider with its stored index. It sets
 * the voice colors, shows the stored language, translates the labels, applies quality and restores
 * volume. LocalizatorMainMenu and LocalizatorLanguage are public so MainMenuLoader can refresh the
 * text after a language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuLocalization : MonoBehaviour {
    // Start is called before the first frame update
    public Text ContinueText_ON, ContinueText_OFF, NewGameText, OptionsText, ExitText, ScreenResolutionText, GraphicsQualityText, LanguageText, BackText, LanguageValue, VoicesText, VoicesYesText, VoicesNoText, ScreenModeText, ScreenModeValueText, YesMenu, NoMenu, QuestNewGame, VolumeText;
    public SettingDatabaseManager settingDB;
    public Slider ResolutionSlider, QualitySlider, LanguageSlider, VoicesSlider, ScreenModeSlider, VolumeSlider;
    void Start () {
        // Must run before SetResolution, which passes the screenMode field set here.
        SetScreenMode (settingDB.GetSettingScreenMode ());
        SetResolution ();
        ResolutionSlider.value = settingDB.GetSettingResolution ();
        QualitySlider.value = settingDB.GetSettingQuality ();
        VoicesSlider.value = settingDB.GetSettingVoiceActing ();
        ScreenModeSlider.value = settingDB.GetSettingScreenMode ();
        // Same coloring rule as MainMenuLoader.CheckSelectedVoices: 0 paints Yes red, anything
        // else paints No red.
        if (VoicesSlider.value == 0) {
            VoicesYesText.color = new Color (0.8392157f, 0.1764706f, 0.1764706f);
            VoicesNoText.color = new Color (1f, 1f, 1f);
        } else {
            VoicesYesText.color = new Color (1f, 1f, 1f);
            VoicesNoText.color = new Color (0.8392157f, 0.1764706f, 0.1764706f);
        }
        Debug.Log(Screen.currentResolution);
        // Used here only to set the language label and slider. The returned code is not used.
        GetLanguageFromDB (settingDB.GetSettingLanguage ());
        LocalizatorMainMenu ();
        SetQuality ();
        VolumeSlider.value = settingDB.GetSettingSound ();
    }
    /// <summary>
    /// The screen-mode label follows the stored index. An index other than 0–2 leaves the label as
    /// it was.
    /// </summary>
    public void LocalizatorMainMenu () {
        ContinueText_ON.text = Language.Get ("CONTINUE", "GUI");
        ContinueText_OFF.text = Language.Get ("CONTINUE", "GUI");
        NewGameText.text = Language.Get ("NEW_GAME", "GUI");
        OptionsText.text = Language.Get ("MAIN_OPTIONS", "GUI");
        ExitText.text = Language.Get ("EXIT", "GUI");
        ScreenResolutionText.text = Language.Get ("RESOLUTION", "GUI");
        GraphicsQualityText.text = Language.Get ("QUALITY", "GUI");
        LanguageText.text = Language.Get ("LANGUAGE_OPTIONS", "GUI");
        BackText.text = Language.Get ("BTN_RETURN", "GUI");
        VoicesText.text = Language.Get ("VOICES_OPTIONS", "GUI");
        VoicesYesText.text = Language.Get ("YES_MENU", "GUI");
        VoicesNoText.text = Language.Get ("NO_MENU", "GUI");
        ScreenModeText.text = Language.Get ("SCREEN_MODE", "GUI");
        YesMenu.text = Language.Get ("YES_MENU", "GUI");
        NoMenu.text = Language.Get ("NO_MENU", "GUI");
        QuestNewGame.text = Language.Get ("QUEST_NEW_GAME", "GUI");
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
    }
    /// <summary>
    /// Index 0–9 picks that language's display name. Any other index shows the English name.
    /// </summary>
    public void LocalizatorLanguage (int languageCase) {
        switch (languageCase) {
            case 0:
                LanguageValue.text = Language.Get ("LANGUAGE_PL", "GUI");
                break;
            case 1:
                LanguageValue.text = Language.Get ("LANGUAGE_EN", "GUI");
                break;
            case 2:
                LanguageValue.text = Language.Get ("LANGUAGE_FR", "GUI");
                break;
            case 3:
                LanguageValue.text = Language.Get ("LANGUAGE_RU", "GUI");
                break;
            case 4:
                LanguageValue.text = Language.Get ("LANGUAGE_TR", "GUI");
                break;
            case 5:
                LanguageValue.text = Language.Get ("LANGUAGE_IT", "GUI");
                break;
            case 6:
                LanguageValue.text = Language.Get ("LANGUAGE_DE", "GUI");
                break;
            case 7:
                LanguageValue.text = Language.Get ("LANGUAGE_JPN", "GUI");
                break;
            case 8:
                LanguageValue.text = Language.Get ("LANGUAGE_ES", "GUI");
                break;
            case 9:
                LanguageValue.text = Language.Get ("LANGUAGE_ZH_CN", "GUI");
                break;
            default:
                LanguageValue.text = Language.Get ("LANGUAGE_EN", "GUI");
                break;
        }
    }
    /// <summary>
    /// Maps the stored index to a language code, e.g. 3 gives "RU", with "EN" for unknown indexes.
    /// It also sets the label and the slider. The slider gets the raw index, which Unity's Slider
    /// clamps to its range.
    /// </summary>
    public string GetLanguageFromDB (int IDLanguage) {
        string lang = "EN";
        switch (IDLanguage) {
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
        LanguageSlider.value = IDLanguage;
        return lang;
    }
    /// <summary>
    /// Set only by SetScreenMode, so SetScreenMode must run before SetResolution.
    /// </summary>
    public FullScreenMode screenMode;
    /// <summary>
    /// Same index-to-size table as MainMenuLoader.CheckSelectedResolution. An index outside 0–19
    /// leaves the resolution unchanged.
    /// </summary>
    public void SetResolution () {
        switch (settingDB.GetSettingResolution ()) {
            case 0:
                Screen.SetResolution (3840, 2160, screenMode);
                break;
            case 1:
                Screen.SetResolution (3440, 1440, screenMode);
                break;
            case 2:
                Screen.SetResolution (2560, 1080, screenMode);
                break;
            case 3:
                Screen.SetResolution (2560, 1440, screenMode);
                break;
            case 4:
                Screen.SetResolution (1920, 1080, screenMode);
                break;
            case 5:
                Screen.SetResolution (1768, 992, screenMode);
                break;
            case 6:
                Screen.SetResolution (1680, 1050, screenMode);
                break;
            case 7:
                Screen.SetResolution (1600, 1200, screenMode);
                break;
            case 8:
                Screen.SetResolution (1600, 1024, screenMode);
                break;
            case 9:
                Screen.SetResolution (1600, 900, screenMode);
                break;
            case 10:
                Screen.SetResolution (1440, 900, screenMode);
                break;
            case 11:
                Screen.SetResolution (1366, 768, screenMode);
                break;
            case 12:
                Screen.SetResolution (1360, 768, screenMode);
                break;
            case 13:
                Screen.SetResolution (1280, 768, screenMode);
                break;
            case 14:
                Screen.SetResolution (1280, 720, screenMode);
                break;
            case 15:
                Screen.SetResolution (1176, 664, screenMode);
                break;
            case 16:
                Screen.SetResolution (1152, 864, screenMode);
                break;
            case 17:
                Screen.SetResolution (1152, 720, screenMode);
                break;
            case 18:
                Screen.SetResolution (1024, 768, screenMode);
                break;
            case 19:
                Screen.SetResolution (800, 600, screenMode);
                break;
        }
    }
    public void SetQuality () {
        QualitySettings.SetQualityLevel (settingDB.GetSettingQuality ());
    }
    /// <summary>
    /// Index 0–2 sets both the live mode and the field. Other indexes change neither.
    /// </summary>
    public void SetScreenMode (int indexScreenMode) {
        switch (indexScreenMode) {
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
    }
}
