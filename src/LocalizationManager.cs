/*
 * Fills the in-game menu's Text labels with translated strings from the "GUI" group of Language.
 * It runs once in Start, and Localizator is public so it can be run again to refresh the labels.
 * Each label gets a fixed key, except the info quest label, whose key is read from
 * InfoQuestManager.tagInfoQuest when the method runs. All labels except the two helper labels must
 * be assigned. Those two are skipped when they are missing.
 */
using SelveFen;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationManager : MonoBehaviour {
    public Text TextBtnReturnGame;
    public Text TextBtnOptions;
    public Text TextBtnExitGame;
    public Text TextBtnReturnToGameMenu;
    public Text TextBtnLanguageOptions;
    public Text TextBtnReturnGameMenu;
    public Text TextOptionsPanel;
    public Text TextBtnVideoReturnToGameMenu;
    public Text TextVideoOptionsPanel;
    public Text TextContrastLabel;
    public Text TextBrightnessLabel;
    public Text TextAudioOptionsPanel;
    public Text TextBtnReturnAudioToGameMenu;
    public Text TextSfxLabel;
    public Text TextMusicLabel;
    public Text TextVoiceLabel;
    public Text TextLanguageLabel;
    public Text TextLanguageOptionsPanel;
    public Text TextBtnLanguageReturnToGameMenu;
    public Text TextInfoQuestLabel;
    public Text YesVoiceActing;
    public Text NoVoiceActing;
    public Text TextExitToMainMenu;
    public Text TextExitYes;
    public Text TextExitNo;
    public Text HelperLeft;
    public Text HelperRight;
    /// <summary>
    /// Supplies the key for TextInfoQuestLabel, so that label follows whatever quest tag is current
    /// when Localizator runs.
    /// </summary>
    public InfoQuestManager infoQuestManager;

    // Start is called before the first frame update
    void Start () {
        Localizator();
    }
    /// <summary>
    /// Several labels share one key, e.g. every return button uses "BTN_RETURN", so renaming a key
    /// changes all of them.
    /// </summary>
    public void Localizator () {
        TextBtnReturnGame.text = Language.Get ("BTN_RETURN", "GUI");
        TextBtnOptions.text = Language.Get ("MAIN_OPTIONS", "GUI");
        TextBtnExitGame.text = Language.Get ("EXIT", "GUI");
        TextBtnReturnToGameMenu.text = Language.Get ("BTN_RETURN", "GUI");
        TextBtnLanguageOptions.text = Language.Get ("LANGUAGE_OPTIONS", "GUI");
        TextOptionsPanel.text = Language.Get ("MAIN_OPTIONS", "GUI");
        TextBtnVideoReturnToGameMenu.text = Language.Get ("BTN_RETURN", "GUI");
        TextVideoOptionsPanel.text = Language.Get ("VIDEO_OPTIONS", "GUI");
        TextContrastLabel.text = Language.Get ("CONTRAST_OPTIONS", "GUI");
        TextBrightnessLabel.text = Language.Get ("HIGHLIGHT_OPTIONS", "GUI");
        TextAudioOptionsPanel.text = Language.Get ("AUDIO_OPTIONS", "GUI");
        TextBtnReturnAudioToGameMenu.text = Language.Get ("BTN_RETURN", "GUI");
        TextSfxLabel.text = Language.Get ("SOUNDS_OPTIONS", "GUI");
        TextMusicLabel.text = Language.Get ("MUSIC_OPTIONS", "GUI");
        TextVoiceLabel.text = Language.Get ("VOICES_OPTIONS", "GUI");
        TextLanguageLabel.text = Language.Get ("LANGUAGE_OPTIONS", "GUI");
        TextLanguageOptionsPanel.text = Language.Get ("LANGUAGE_OPTIONS", "GUI");
        TextBtnLanguageReturnToGameMenu.text = Language.Get ("BTN_RETURN", "GUI");
        TextBtnReturnGameMenu.text = Language.Get ("BTN_RETURN", "GUI");
        // The key is read at call time, so calling Localizator after the quest tag changes shows
        // the new quest text.
        TextInfoQuestLabel.text = Language.Get (infoQuestManager.tagInfoQuest, "GUI");
        YesVoiceActing.text = Language.Get ("YES_MENU", "GUI");
        NoVoiceActing.text = Language.Get ("NO_MENU", "GUI");
        TextExitToMainMenu.text = Language.Get ("QUEST_EXIT", "GUI");
        TextExitYes.text = Language.Get ("YES_MENU", "GUI");
        TextExitNo.text = Language.Get ("NO_MENU", "GUI");
        // Unity's implicit bool check skips the helper label when it is unassigned or destroyed,
        // so scenes without helpers still localize the rest.
        if (HelperLeft) {
            HelperLeft.text = Language.Get ("HELPER_LEFT", "GUI");
        }
        if (HelperRight) {
            HelperRight.text = Language.Get ("HELPER_RIGHT", "GUI");
        }
    }
}
