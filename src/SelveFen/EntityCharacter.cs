/*
 * Binds a character interactive object to this transform and mirrors the component's enabled state
 * into the object's isActive flag. It also registers itself as the player entity when marked main.
 */
using UnityEngine;

namespace SelveFen
{
    public class EntityCharacter : MonoBehaviour
    {
        public InteractiveObjectCharacter characterObject;
        public bool isMain;

        public void OnEnable()
        {
            characterObject.isActive = true;
        }

        public void OnDisable()
        {
            characterObject.isActive = false;
        }

        public InteractiveObject GetInteractiveObject()
        {
            return characterObject;
        }

        public void Awake()
        {
            if (characterObject != null)
            {
                characterObject.transform = transform;

                if (isMain)
                {
                    // This is a static reference, so a later main character's Awake overwrites it.
                    InteractiveSystem.playerEntity = this;
                }
            }
        }
    }
}
