/*
 * Each frame, turns a ToggableTransform on while any EntityCharacter in the list shared by all
 * instances is within distance of this object, and off otherwise.
 */
using SelveFen;
using UnityEngine;

public class ProximityToggle : MonoBehaviour
{
    public static EntityCharacter[] actors = new EntityCharacter[0];
    public ToggableTransform toggable;
    public float distance = 5;

    private void Update ()
    {
        bool isNear = false;
        foreach (EntityCharacter actor in actors)
        {
            if (actor == null)
            {
                actors = FindObjectsOfType<EntityCharacter>();
            }
            
            if (actor != null)
            {
                // Squared lengths avoid a square root, so distance 5 compares against 25.
                if ((actor.transform.position - transform.position).sqrMagnitude < distance * distance)
                {
                    isNear = true;
                    break;
                }
            }
        }

        toggable.SetOn(isNear);
    }

}
