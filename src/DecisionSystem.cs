using UnityEngine;

//handles the decisions the player can make during the dialogue
public class DecisionSystem : MonoBehaviourSingleton<DecisionSystem>
{
    public System.Action<string> OnOptionChosen;

    private string[] currentOptions;
    [SerializeField]
    private string lastDecision = "NULL";

    public void SetOptions (string[] options)
    {
        //if there is anything still connected, end it.
        if (currentOptions != null && OnOptionChosen != null)
        {
            // Replacing open options first sends an empty string to listeners, which ends the
            // earlier choice.
            OnOptionChosen(string.Empty);
        }

        currentOptions = options;
    }

    public string GetLastDecision()
    {
        return lastDecision;
    }

    public bool IsDecision ()
    {
        return currentOptions != null;
    }

    public string[] GetOptions ()
    {
        return currentOptions;
    }

    public void ChooseOption (string decision)
    {
        // lastDecision is stored even when the choice is not among the current options.
        lastDecision = decision;
        //if there are current choices, check if the choice exists in these and end the choice connection. Otherwise return a wrong message.
        if (currentOptions != null)
        {
            for (int i = 0; i < currentOptions.Length; i++)
            {
                if (currentOptions[i].Equals(decision))
                {
                    if (OnOptionChosen != null)
                    {
                        // The options are cleared before the callback, so a handler can call
                        // SetOptions without triggering the empty-string cancel.
                        currentOptions = null;

                        OnOptionChosen(decision);

                        return;
                    }
                }
            }
        }

        // This is reached for an unlisted choice, when no options are open, or when no listener is
        // attached. Listeners still receive the decision.
        Debug.LogError("MAKING DECISION THAT IS NOT ON THE LIST OF CURRENT OPTIONS: " + decision);

        if (OnOptionChosen != null)
            OnOptionChosen(decision);
        currentOptions = null;
    }
}
