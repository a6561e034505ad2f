/*
 * Makes a character look at another character, a transform or a fixed point, and can also turn its
 * body toward it. LookAtExecute picks the first set target in the order targetCharacter,
 * targetObject, targetPosition, hands it to the character's CustomLookAt and applies headWeight to
 * the LookAtIK solver. RotateExecute uses the same target order for RotateTo. isEnded is set
 * inside OnStart, so neither the look nor the turn is waited for.
 */
using UnityEngine;
using RootMotion.FinalIK;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Movement)]
    [SubActionNoWait]
    public class SubActionLookAt : SubAction
    {
        public InteractiveObjectCharacter character;

        public LookAtType lookType = LookAtType.Full;

        public InteractiveObjectCharacter targetCharacter;

        public Transform targetObject;

        public Vector3 targetPosition = Vector3.zero;

        public float headWeight = 0.5f;

        public bool overrideCutscenes = false;
        public bool withRotation = false;

        public override string GetName()
        {
            // The label follows the same priority as the target choice. With no targetCharacter
            // and no targetObject, it shows targetPosition's text and then the look type in upper
            // case.
            return (character != null ? character.l_name : "NULL") + " look at " + (targetCharacter != null ? targetCharacter.l_name : (targetObject != null ? targetObject.name : targetPosition.ToString())) + " (" + lookType.ToString().ToUpper() + ")";
        }

        protected override void OnStart()
        {
            // With no character nothing is turned, but isEnded is still set.
            if (character != null)
            {
                LookAtExecute();

                // The body turns only when withRotation is on and the Animator's
                // CutsceneStateBehaviour reports no cutscene. The look-at above has already run
                // either way, and this check expects the character to carry an Animator with that
                // behaviour.
                if (withRotation == true && character.transform.GetComponent<Animator>().GetBehaviour<CutsceneStateBehaviour>().IsCutscene() == false)
                {
                    RotateExecute();
                }
            }

            isEnded = true;
        }

        protected void RotateExecute()
        {
            // RotateExecute also needs a CustomLookAt on the character, even though it only calls
            // RotateTo, and it passes false to every RotateTo call.
            CustomLookAt lookAt = character.transform != null ? character.transform.GetComponent<CustomLookAt>() : null;

            if (lookAt != null)
            {
                if (targetCharacter != null)
                {
                    character.RotateTo(targetCharacter.transform.position,false);
                }
                else if (targetObject != null)
                {
                    character.RotateTo(targetObject.position,false);
                }
                else
                {
                    character.RotateTo(targetPosition,false);
                }
            }
        }

        protected void LookAtExecute()
        {
            CustomLookAt lookAt = character.transform != null ? character.transform.GetComponent<CustomLookAt>() : null;

            if (lookAt != null)
            {
                if (targetCharacter != null)
                {
                    // A target character is tracked by its LookAtIK head bone rather than its
                    // root, so the target needs a LookAtIK component.
                    lookAt.LookAt(lookType, targetCharacter.transform.GetComponent<LookAtIK>().solver.head.transform, overrideCutscenes);
                }
                else if (targetObject != null)
                {
                    lookAt.LookAt(lookType, targetObject, overrideCutscenes);
                }
                else
                {
                    lookAt.LookAt(lookType, targetPosition, overrideCutscenes);
                }

                // headWeight is written after whichever LookAt call ran, only when CustomLookAt
                // exists, and it expects LookAtIK on the same character.
                character.transform.GetComponent<LookAtIK>().solver.headWeight = headWeight;
            }
        }

        protected override void OnUpdate()
        {

        }
    }
}
