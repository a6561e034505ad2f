/*
 * Triggers the assigned action through ActionSystem when CallAction is invoked, but only if
 * objectToCall resolves to an interactive object.
 */
using UnityEngine;

using SelveFen;

public class ActionCaller : MonoBehaviour
{
    public Object objectToCall;
    public ActionMain actionToCall;

    public void CallAction()
    {
        if (objectToCall != null)
        {
            InteractiveObject interactiveObject = InteractiveObject.GetInteractiveObject(objectToCall);

            if (interactiveObject != null)
            {
                // The resolved object only gates the call; it is not passed to Trigger.
                ActionSystem.Instance.Trigger(actionToCall);
            }
        }
    }
}
