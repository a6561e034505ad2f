/*
 * When checkerMenu is active at start, shows the options menu and hides the start menu; otherwise
 * the reverse, so one of the two is visible.
 */
using UnityEngine;
using UnityEngine.UI;// Required when Using UI elements.

public class CheckerMenu : MonoBehaviour {

    public ConditionReference condition;

    public GameObject startMainMenu;
    public GameObject optionMainMenu;
    public GameObject checkerMenu;

	// Use this for initialization
	void Start () {

        if (checkerMenu.active)
        {
            startMainMenu.SetActive(false);
            optionMainMenu.SetActive(true);
        }
        else
        {
            startMainMenu.SetActive(true);
            optionMainMenu.SetActive(false);
        }
	}
}
