/*
 * Sub-action that writes one condition of an interactive object in the DataStorage singleton.
 * OnStart resolves objectToSet, then either toggles the condition or sets it to true or false
 * according to equalsToSet, and ends at once. An unset or unresolvable object leaves storage
 * untouched. GetName describes the same choice.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Conditionals)]
	public class SubActionSetCondition : SubAction
    {
        #region Public types

        public enum SetConditionOption
        {
            True, False, Toggle
        }

        #endregion

        #region Public fields

        public UnityEngine.Object objectToSet;

        public Condition conditionToSet;

        /// <summary>
        /// Toggle flips the stored state through ToggleCondition instead of writing a fixed value.
        /// </summary>
        public SetConditionOption equalsToSet = SetConditionOption.True;

        /// <summary>
        /// Static, so one delegate is shared by every instance of this class.
        /// </summary>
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
                    // The toggle label leaves out the object name, unlike the set label below.
                    return "Toggle " + conditionToSet.conditionName;
                }
                return "Set " + objectToSet.name + "." + conditionToSet.conditionName + " to " + equalsToSet.ToString();
            }
        }

        #endregion

        #region Protected methods

        protected override void OnStart()
        {
            if(objectToSet != null)
            {
                InteractiveObject interactiveObject = InteractiveObject.GetInteractiveObject(objectToSet);

                if (interactiveObject != null)
                {
                    if(equalsToSet == SetConditionOption.Toggle)
                    {
                        MonoBehaviourSingleton<DataStorage>.Instance.ToggleCondition(interactiveObject, conditionToSet);
                    }
                    else
                    {
                        // Only True writes true and False writes false; Toggle never reaches this
                        // branch.
                        MonoBehaviourSingleton<DataStorage>.Instance.SetCondition(interactiveObject, conditionToSet, equalsToSet == SetConditionOption.True ? true : false);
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
