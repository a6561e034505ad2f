/*
 * Fills the start menu's button labels with "GUI" strings on Start. Localizator can be called
 * again to refresh them.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuGuiStartLocalizator : MonoBehaviour {
    public Text continueButton1, continueButton2, newGameButton, exitButton, OptionsText;

    // Start is called before the first frame update
    void Start () {
        Localizator ();
    }
    public void Localizator () {
        // Both continue buttons get the same "CONTINUE" text.
        continueButton1.text = Language.Get ("CONTINUE", "GUI");
        continueButton2.text = Language.Get ("CONTINUE", "GUI");
        newGameButton.text = Language.Get ("NEW_GAME", "GUI");
        exitButton.text = Language.Get ("EXIT", "GUI");
        OptionsText.text = Language.Get ("MAIN_OPTIONS", "GUI");
    }
}
