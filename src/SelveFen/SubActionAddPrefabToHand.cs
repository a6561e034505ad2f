/*
 * Puts an instance of a prefab on a character's left hand, right hand or mouth, replacing any prop
 * that spot held. OnStart reads the CharacterProps on the character and destroys the stored
 * instance for the chosen spot. It then instantiates the prefab under the matching bone and
 * applies either the stored local transform or the separate position and rotation values. The new
 * Transform is stored back into CharacterProps so the next call can replace it, and with no prefab
 * set the old prop is only removed.
 */
using UnityEngine;

namespace SelveFen
{
    /// <summary>
    /// Add an object to character's hand.
    /// </summary>
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Characters)]

    public class SubActionAddPrefabToHand : SubAction
    {

        public enum PropAnatomyType { Left = 0, Right = 1, Mouth = 2 }
        public InteractiveObjectCharacter character;
        public GameObject prefab;

        /// <summary>
        /// Chooses which bone and which CharacterProps slot are used; Mouth uses mouthBone and
        /// mouthPrefab.
        /// </summary>
        public PropAnatomyType bodyPart = PropAnatomyType.Right;
        /// <summary>
        /// False applies localPosition, localRotation and localScale; true builds the position from
        /// the three floats below and rotates by setRotate.
        /// </summary>
        public bool setTransform;
        [Header("Positing Object")]
        public float XPositionValue;
        public float YPositionValue;
        public float ZPositionValue;
		
        public Vector3 localPosition = Vector3.zero;
        public Vector3 setRotate = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

         /// <summary>
         /// Label like "&lt;name&gt; prop (&lt;prefab&gt;)", with NULL for a missing character or
         /// prefab.
         /// </summary>
         public override string GetName()
        {
            return (character == null ? "NULL" : character.l_name) + " prop (" + (prefab == null ? "NULL" : prefab.name) + ")";
        }

        protected override void OnStart()
        {
            // Ended up front, so the sub-action completes within this call.
            isEnded = true;

            if (character != null)
            {
                CharacterProps prop = character.transform.GetComponent<CharacterProps>();

                if (bodyPart == PropAnatomyType.Left)
                {
                    if (prop.leftHandPrefab != null)
                    {
                        // DestroyImmediate removes the old prop at once rather than at frame end,
                        // so it is gone before the new one is added; if no new prop replaces it,
                        // the stored reference then compares equal to null under Unity's object
                        // equality.
                        DestroyImmediate(prop.leftHandPrefab.gameObject);
                    }

                    if (prefab != null)
                    {
                        // Instantiating with a parent keeps the prefab's local transform relative
                        // to the bone until it is overwritten below.
                        Transform t = Instantiate(prefab, prop.leftHandBone).transform;

                        if (!setTransform)
                        {
                            t.localPosition = localPosition;
                            t.localRotation = localRotation;
                            t.localScale = localScale;
                        }
                        else if (setTransform)
                        {

                            // Builds (XPositionValue, YPositionValue, ZPositionValue) as the local
                            // position.
                            t.localPosition = Vector3.zero.WithX(XPositionValue).WithY(YPositionValue).WithZ(ZPositionValue);
                            // Rotate adds setRotate as Euler degrees in the prop's own space on
                            // top of the prefab's rotation instead of replacing it; e.g. (0, 90,
                            // 0) turns the prop a quarter turn about its local Y axis.
                            t.Rotate(setRotate);
                            t.localScale = localScale;
                        }

                        // The instance is renamed "PROP: " plus the prefab name, and the reference
                        // is kept so a later call can destroy it.
                        t.name = "PROP: " + prefab.name;
                        prop.leftHandPrefab = t;
                    }
                }
                else if (bodyPart == PropAnatomyType.Right)
                {
                    if (prop.rightHandPrefab != null)
                    {
                        DestroyImmediate(prop.rightHandPrefab.gameObject);
                    }

                    if (prefab != null)
                    {
                        Transform t = Instantiate(prefab, prop.rightHandBone).transform;

                        if (!setTransform)
                        {
                            t.localPosition = localPosition;
                            t.localRotation = localRotation;
                            t.localScale = localScale;
                        }
                        else if (setTransform)
                        {

                            t.localPosition = Vector3.zero.WithX(XPositionValue).WithY(YPositionValue).WithZ(ZPositionValue);
                            t.Rotate(setRotate);
                            t.localScale = localScale;
                        }

						t.name = "PROP: " + prefab.name;
                        prop.rightHandPrefab = t;
                    }
                }
                else if (bodyPart == PropAnatomyType.Mouth)
                {
                    if (prop.mouthPrefab != null)
                    {
                        DestroyImmediate(prop.mouthPrefab.gameObject);
                    }

                    if (prefab != null)
                    {
                        // Same steps as the hand branches, parented to the mouth bone.
                        Transform t = Instantiate(prefab, prop.mouthBone).transform;

                        if (!setTransform)
                        {
                            t.localPosition = localPosition;
                            t.localRotation = localRotation;
                            t.localScale = localScale;
                        }
                        else if (setTransform)
                        {

                            t.localPosition = Vector3.zero.WithX(XPositionValue).WithY(YPositionValue).WithZ(ZPositionValue);
                            t.Rotate(setRotate);
                            t.localScale = localScale;
                        }

                        t.name = "PROP: " + prefab.name;
                        prop.mouthPrefab = t;
                    }
                }
            }
        }

        protected override void OnUpdate() { }
    }
}
