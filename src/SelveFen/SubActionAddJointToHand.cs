/*
 * Attaches joint slot objects to a character's hands with physics joints, or detaches them by
 * removing the hand Rigidbody. OnStart picks a branch by the hand setting. For each side it makes
 * the hand a kinematic Rigidbody, adds a ConfigurableJoint on the slot that pins it to a fixed
 * point of the hand while letting it rotate freely, and links the second CharacterJoint on a
 * helper object to the slot's body. The left side uses the first slot, the first anchor values and
 * connectedHelper1, and the right side uses the second slot, the second anchor values and
 * connectedHelper2.
 */
using UnityEngine;

namespace SelveFen
{
    /// <summary>
    /// Add an object to character's hand.
    /// </summary>
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Characters)]

    public class SubActionAddJointToHand : SubAction
    {

        /// <summary>
        /// Explicit values fix the integer each choice is stored as, so reordering the names would
        /// not change saved selections.
        /// </summary>
        public enum PropHandType { Left = 0, Right = 1, BothHands = 2 }

        /// <summary>
        /// Character whose CharacterProps supplies the hand objects; when null, OnStart does
        /// nothing but end.
        /// </summary>
        public InteractiveObjectCharacter character;
        public PropHandType hand = PropHandType.Right;
         /// <summary>
         /// Slot joined to the left hand; when it is null and Left is chosen, the left hand's
         /// Rigidbody is removed instead.
         /// </summary>
         public GameObject FirstJointSlot;
        /// <summary>
        /// Slot joined to the right hand; the Right branch and the second half of BothHands read
        /// it.
        /// </summary>
        public GameObject SecondJointSLot;

        public Vector3 localPosition = Vector3.zero;
        [HideInInspector]
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Connected anchor for the first slot, in the left hand's local space; with these defaults
        /// the slot hangs on point (1.3, -0.7, -0.1) of the hand.
        /// </summary>
        public float FirstConAnchorX = 1.3f;
        public float FirstConAnchorY = -0.7f;
        public float FirstConAnchorZ = -0.1f;

        /// <summary>
        /// Connected anchor for the second slot in the right hand's local space, (-1.2, -0.7, -0.2)
        /// by default.
        /// </summary>
        public float SecondConAnchorX = -1.2f;
        public float SecondConAnchorY = -0.7f;
        public float SecondConAnchorZ = -0.2f;

        /// <summary>
        /// Must carry at least two CharacterJoint components; the second one (index 1) is pointed
        /// at the first slot's body.
        /// </summary>
        public GameObject connectedHelper1;
        /// <summary>
        /// Same rule as connectedHelper1, for the second slot.
        /// </summary>
        public GameObject connectedHelper2;


         /// <summary>
         /// Builds the editor label from the character name and whichever slots are set, e.g. slots
         /// Rope and Bar give "&lt;name&gt; joint (Rope &amp; Bar)"; a missing character prints
         /// NULL, and no slots give "joint ( NULL )".
         /// </summary>
         public override string GetName()
        {
            if (FirstJointSlot != null && SecondJointSLot == null)
            {
                return (character == null ? "NULL" : character.l_name) + " joint (" + (FirstJointSlot == null ? "NULL" : FirstJointSlot.name) + ")";
            }
            else if (FirstJointSlot != null && SecondJointSLot != null)
            {
                return (character == null ? "NULL" : character.l_name) + " joint (" + ((SecondJointSLot == null && FirstJointSlot == null) ? "NULL" : FirstJointSlot.name + " & " + SecondJointSLot.name) + ")";
            }
            else if (SecondJointSLot != null && FirstJointSlot == null)
            {
                return (character == null ? "NULL" : character.l_name) + " joint (" + (SecondJointSLot == null ? "NULL" : SecondJointSLot.name) + ")";
            }
            return (character == null ? "NULL" : character.l_name) + " joint ( NULL )";
        }

        protected override void OnStart()
        {
            // Marked ended before any work, so the sub-action completes in this single call even
            // when character is null.
            isEnded = true;

            if (character != null)
            {
                // CharacterProps must be on the character's root object; its leftHand and
                // rightHand objects receive the Rigidbody.
                CharacterProps prop = character.transform.GetComponent<CharacterProps>();

                if (hand == PropHandType.Left)
                {
                    // No slot means detach: the left hand's Rigidbody, which the attach path adds,
                    // is destroyed.
                    if (FirstJointSlot == null) 
                    {
                        Destroy(prop.leftHand.GetComponent<Rigidbody>());

                    }

                    if (FirstJointSlot != null)
                    {
                        
                        GameObject leftHand = prop.leftHand;
                        // The hand body is made kinematic so it follows the animated hand rather
                        // than the physics solver; useGravity has no effect while isKinematic
                        // stays true.
                        leftHand.AddComponent(typeof(Rigidbody));
                        Rigidbody leftRgb = leftHand.GetComponent<Rigidbody>();
                        leftRgb.isKinematic = true;
                        leftRgb.useGravity = true;


                        // Adding a joint makes Unity attach a Rigidbody to the slot if it has
                        // none, and that is the body read below for the helper joint.
                        FirstJointSlot.AddComponent(typeof(ConfigurableJoint));
                       
                        ConfigurableJoint leftslot = FirstJointSlot.GetComponent<ConfigurableJoint>();

                        CharacterJoint[] charJointsLeft;
                        charJointsLeft = connectedHelper1.GetComponents<CharacterJoint>();

                        // Index 1 selects the helper's second CharacterJoint; with fewer than two
                        // the lookup throws and the rest of the setup does not run.
                        charJointsLeft[1].connectedBody = leftslot.GetComponent<Rigidbody>();

                        leftslot.connectedBody = leftHand.GetComponent<Rigidbody>();
                        // Turned off so Unity keeps the connected anchor set below instead of
                        // computing it from the current poses.
                        leftslot.autoConfigureConnectedAnchor = false;

                        leftslot.anchor = Vector3.zero;
                        // WithX/WithY/WithZ build the vector (FirstConAnchorX, FirstConAnchorY,
                        // FirstConAnchorZ), expressed in the hand's local space because the hand
                        // is the connected body.
                        leftslot.connectedAnchor = Vector3.zero.WithX(FirstConAnchorX).WithY(FirstConAnchorY).WithZ(FirstConAnchorZ);

                        leftslot.axis = Vector3.back;
                        leftslot.secondaryAxis = Vector3.down;
                        leftslot.enablePreprocessing = true;

                        // Locking all linear motion while leaving angular motion free makes a
                        // ball-and-socket: the slot's origin stays on the hand's anchor point but
                        // the slot can swing in any direction.
                        leftslot.xMotion = ConfigurableJointMotion.Locked;
                        leftslot.yMotion = ConfigurableJointMotion.Locked;
                        leftslot.zMotion = ConfigurableJointMotion.Locked;


                        leftslot.angularXMotion = ConfigurableJointMotion.Free;
                        leftslot.angularYMotion = ConfigurableJointMotion.Free;
                        leftslot.angularZMotion = ConfigurableJointMotion.Free;


                    }


                }
                else if (hand == PropHandType.BothHands)
                {
                    // BothHands acts only when both slots agree: both empty detaches both hands,
                    // both set attaches both, and exactly one set leaves the hands untouched.
                    if (FirstJointSlot == null && SecondJointSLot == null)
                    {
                        Destroy(prop.leftHand.GetComponent<Rigidbody>());
                        Destroy(prop.rightHand.GetComponent<Rigidbody>());

                    }

                    if (FirstJointSlot != null && SecondJointSLot != null)
                    { 
                    GameObject leftHand = prop.leftHand;
                    GameObject rightHand = prop.rightHand;
                    leftHand.AddComponent(typeof(Rigidbody));
                    rightHand.AddComponent(typeof(Rigidbody));
                    Rigidbody leftRgb = leftHand.GetComponent<Rigidbody>();
                    leftRgb.isKinematic = true;
                    leftRgb.useGravity = true;

                    Rigidbody rightRgb = rightHand.GetComponent<Rigidbody>();
                    rightRgb.isKinematic = true;
                    rightRgb.useGravity = true;


                    FirstJointSlot.AddComponent(typeof(ConfigurableJoint));
                    SecondJointSLot.AddComponent(typeof(ConfigurableJoint));

			        // From here the left and right joints get the same settings as the single-hand
			        // branches, differing only in anchor values and helper object.
			        ConfigurableJoint leftslot = FirstJointSlot.GetComponent<ConfigurableJoint>();
                        ConfigurableJoint rightslot = SecondJointSLot.GetComponent<ConfigurableJoint>();

                        CharacterJoint[] charJointsLeft;

                        charJointsLeft = connectedHelper1.GetComponents<CharacterJoint>();

                        CharacterJoint[] charJointsRight;

                        charJointsRight = connectedHelper2.GetComponents<CharacterJoint>();

                    // Each helper's second CharacterJoint (index 1) is linked to its own slot's
                    // body, so both helpers need at least two.
                    charJointsLeft[1].connectedBody = leftslot.GetComponent<Rigidbody>();
                    charJointsRight[1].connectedBody = rightslot.GetComponent<Rigidbody>();

			        leftslot.connectedBody = leftHand.GetComponent<Rigidbody>();
			        rightslot.connectedBody = rightHand.GetComponent<Rigidbody>();


			        leftslot.autoConfigureConnectedAnchor = false;
			        rightslot.autoConfigureConnectedAnchor = false;



			        leftslot.anchor = Vector3.zero;
			        rightslot.anchor = Vector3.zero;


			        leftslot.connectedAnchor = Vector3.zero.WithX(FirstConAnchorX).WithY(FirstConAnchorY).WithZ(FirstConAnchorZ);
			        rightslot.connectedAnchor = (Vector3.zero.WithX(SecondConAnchorX).WithY(SecondConAnchorY).WithZ(SecondConAnchorZ));


			        leftslot.axis = Vector3.back;
			        rightslot.axis = Vector3.back;
			        leftslot.secondaryAxis = Vector3.down;
			        rightslot.secondaryAxis = Vector3.down;
			        leftslot.enablePreprocessing = true;
			        rightslot.enablePreprocessing = true;

			        leftslot.xMotion = ConfigurableJointMotion.Locked;
			        rightslot.xMotion = ConfigurableJointMotion.Locked;
			        leftslot.yMotion = ConfigurableJointMotion.Locked;
			        rightslot.yMotion = ConfigurableJointMotion.Locked;
			        leftslot.zMotion = ConfigurableJointMotion.Locked;
			        rightslot.zMotion = ConfigurableJointMotion.Locked;


			        leftslot.angularXMotion = ConfigurableJointMotion.Free;
			        rightslot.angularXMotion = ConfigurableJointMotion.Free;
			        leftslot.angularYMotion = ConfigurableJointMotion.Free;
			        rightslot.angularYMotion = ConfigurableJointMotion.Free;
			        leftslot.angularZMotion = ConfigurableJointMotion.Free;
			        rightslot.angularZMotion = ConfigurableJointMotion.Free;
                        }

                }
                else
                {
                    // Any hand value other than Left and BothHands lands here, so this is the
                    // Right case; an empty second slot detaches the right hand.
                    if (SecondJointSLot == null)
                    {

                        Destroy(prop.rightHand.GetComponent<Rigidbody>());
                    }
                    if (SecondJointSLot != null)
                    {
                     
                        GameObject rightHand = prop.rightHand;


                        rightHand.AddComponent(typeof(Rigidbody));


                        Rigidbody rightRgb = rightHand.GetComponent<Rigidbody>();

                        rightRgb.isKinematic = true;
                        rightRgb.useGravity = true;


                        SecondJointSLot.AddComponent(typeof(ConfigurableJoint));


                        ConfigurableJoint rightslot = SecondJointSLot.GetComponent<ConfigurableJoint>();

                        CharacterJoint[] charJointsRight;

                        charJointsRight = connectedHelper2.GetComponents<CharacterJoint>();

                        // connectedHelper2 must hold at least two CharacterJoints for index 1 to
                        // exist.
                        charJointsRight[1].connectedBody = rightslot.GetComponent<Rigidbody>();

                        rightslot.connectedBody = rightHand.GetComponent<Rigidbody>();
                        rightslot.autoConfigureConnectedAnchor = false;

                        rightslot.anchor = Vector3.zero;
                        // The default anchor (-1.2, -0.7, -0.2) sits on the opposite side of the
                        // hand's local X axis from the left default of 1.3.
                        rightslot.connectedAnchor = Vector3.zero.WithX(SecondConAnchorX).WithY(SecondConAnchorY).WithZ(SecondConAnchorZ);

                        rightslot.axis = Vector3.back;
                        rightslot.secondaryAxis = Vector3.down;
                        rightslot.enablePreprocessing = true;

                        rightslot.xMotion = ConfigurableJointMotion.Locked;
                        rightslot.yMotion = ConfigurableJointMotion.Locked;
                        rightslot.zMotion = ConfigurableJointMotion.Locked;

                        rightslot.angularXMotion = ConfigurableJointMotion.Free;
                        rightslot.angularYMotion = ConfigurableJointMotion.Free;
                        rightslot.angularZMotion = ConfigurableJointMotion.Free;

                    }
                }
            }
        }

        /// <summary>
        /// Nothing to do per frame; OnStart already marked the sub-action ended.
        /// </summary>
        protected override void OnUpdate() { }
    }
}
