/*
 * Variant of the set-condition sub-action whose written value comes from a GameObject rather than
 * the chosen option. OnStart resolves objectToSet. With Toggle it flips the condition; for True
 * and False alike it stores whether alt is active itself. It then ends at once, and an
 * unresolvable object leaves storage untouched.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Conditionals)]
    public class SubActionSetConditionAlt : SubAction
    {
        #region Public types

        public enum SetConditionOption
        {
            True, False, Toggle
        }

        #endregion

        #region Public fields

        public UnityEngine.Object objectToSet;

        /// <summary>
        /// Its own active flag is what gets stored, not whether it is active in the hierarchy.
        /// </summary>
        public GameObject alt;

        public Condition conditionToSet;

        public SetConditionOption equalsToSet = SetConditionOption.True;

        public static Action<InteractiveObject, Condition> OnConditionChange;

        #endregion

        #region Public methods

        public override string GetName()
        {
            if (conditionToSet == null || objectToSet == null)
            {
                return "Set Condition...";
            }
            else
            {
                if (equalsToSet == SetConditionOption.Toggle)
                {
                    return "Toggle " + conditionToSet.conditionName;
                }
                // The label shows the equalsToSet option, while the value actually written comes
                // from alt.
                return "Set " + objectToSet.name + "." + conditionToSet.conditionName + " to " + equalsToSet.ToString();
            }
        }

        #endregion

        #region Protected methods

        protected override void OnStart()
        {
            if (objectToSet != null)
            {
                InteractiveObject interactiveObject = InteractiveObject.GetInteractiveObject(objectToSet);

                if (interactiveObject != null)
                {
                    if (equalsToSet == SetConditionOption.Toggle)
                    {
                        MonoBehaviourSingleton<DataStorage>.Instance.ToggleCondition(interactiveObject, conditionToSet);
                    }
                    else
                    {
                        // Example: alt switched on while its parent is inactive still gives true,
                        // since activeSelf ignores parents.
                        MonoBehaviourSingleton<DataStorage>.Instance.SetCondition(interactiveObject, conditionToSet, alt.activeSelf);
                    }
                }
            }

            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }

        #endregion
    }
}
