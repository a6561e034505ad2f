/*
 * Raises onEnter and onLeave when a matching character's collider enters or exits this trigger.
 */
using UnityEngine;
using SelveFen;
using UnityEngine.Events;

public class EventTrigger : MonoBehaviour
{
    public UnityEvent onEnter;
    public UnityEvent onLeave;
    public InteractiveObjectCharacter character;

    public void OnTriggerEnter(Collider other)
    {
        var entity = other.gameObject.GetComponentInChildren<EntityCharacter>();
        // The entity is searched in the collider's object and its children. It matches if its
        // characterObject equals the assigned character or, when none is assigned, if it is
        // flagged isMain.
        if (entity != null && entity.characterObject == character)
        {
            Debug.Log("simple trigger enter");
            onEnter.Invoke();
        }
        else if (character == null && entity != null && entity.isMain)
        {
            Debug.Log("simple trigger enter");
            onEnter.Invoke();
        }
    }

    public void OnTriggerExit(Collider other)
    {
        var entity = other.gameObject.GetComponentInChildren<EntityCharacter>();
        if (entity != null && entity.characterObject == character) onLeave.Invoke();
        else if (character == null && entity != null && entity.isMain) onLeave.Invoke();
    }
}
