/*
 * A discrete minigame where left and right choices move a wireframe highlight across option
 * transforms and store the chosen index in a named global variable; Interact triggers a configured
 * action and cancelling clears the highlight.
 */
using UnityEngine;
using SelveFen;

public class SelectableMinigame : MinigameBase {

    [SerializeField]
    public string optionVariableName;

    public Transform[] options;

    public ActionReference actionToCall;

    private const string PATH_TO_VARIABLES = "SelveFenGlobal/globalVariables";
    private InteractiveObjectGlobal globalVariables;


    public void Awake() {
        globalVariables = Resources.Load<InteractiveObjectGlobal>(PATH_TO_VARIABLES);
        // Set in Awake, before PlayMinigame, so the base shows option UI only when there is more
        // than one option and never uses continuous mode.
        numOptions = options.Length;
        isContinous = false;
    }

    protected override void OnAction() {
        Debug.Log("Bar action");

        if (actionToCall != null && actionToCall.action != null) {
            ActionSystem.Instance.Trigger(actionToCall.action);
        }
    }

    protected override void OnOptionChange(int newOption) {
        Debug.Log("Bar option changed to: " + newOption);

        // Out-of-range indices are ignored, leaving both highlight and stored value unchanged.
        if (newOption < options.Length && newOption >= 0) {
            WireframeHighlighter.Instance.Highlight(options[newOption]);
            DataStorage.Instance.SetValue(globalVariables, optionVariableName, newOption);
        }

    }

    protected override void OnStart() {
        Debug.Log("Start bar minigame");
    }

    protected override void OnDirectionPress(bool isLeft) {
        
    }

    protected override void OnUpdate(PlayerInputActions input) {
        
    }

    protected override void OnCancel() {
        WireframeHighlighter.Instance.Highlight(null);
    }

    public void OnGUI() {

        // Draws a Play button after a 64-pixel gap to start the minigame by hand.
        GUILayout.Space(64);
        if(GUILayout.Button("Play")) {
            PlayMinigame();
        }              
    }
}
