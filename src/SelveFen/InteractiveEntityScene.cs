/*
 * Supplies a scene interactive object, creating an empty one on first request, and mirrors the
 * component's enabled state into that object's isActive flag.
 */
using UnityEngine;

namespace SelveFen
{
    public class InteractiveEntityScene : InteractiveObjectContainer
    {
        [SerializeField]
        private InteractiveObjectScene sceneObject;

        public void OnEnable()
        {
            // Unlike the hotspot entity, OnEnable does not create the object, so one created later
            // does not get isActive set here.
            if (sceneObject != null)
            {
                sceneObject.isActive = true;
            }
        }

        public void OnDisable()
        {
            if (sceneObject != null)
            {
                sceneObject.isActive = false;
            }
        }

        public override InteractiveObject GetInteractiveObject()
        {
            if (sceneObject == null)
            {
                sceneObject = (InteractiveObjectScene)ScriptableObject.CreateInstance(typeof(InteractiveObjectScene));
            }

            return sceneObject;
        }
    }
}
