/*
 * Folds a list of condition checks into one boolean. OnStart walks the list in order and reads
 * each check's stored condition from the DataStorage singleton. It compares that condition with
 * equalsToCheck and inverts the outcome when the check is negated. It then combines the outcome
 * into result strictly left to right, with no precedence between AND and OR. The sub-action ends
 * within OnStart, so GetResult can be read once OnStart has run. GetName builds the same chain as
 * readable text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Conditionals)]
	public class SubActionIfCondition : SubActionIf
    {
        #region Public fields

        public bool result;

        public List<ConditionCheck> conditionChecks = new List<ConditionCheck>();

        /// <summary>
        /// Applied to every check before that check's own negation: a check counts as true when its
        /// stored condition equals this value.
        /// </summary>
        public bool equalsToCheck = true;

        #endregion

        #region Public methods

        public override string GetName()
        {
            if (conditionChecks.Count == 0)
            {
                return "If Condition...";
            }
            else
            {
                foreach (ConditionCheck conditionCheck in conditionChecks)
                {
                    // One check without an object turns the whole label into "null object", even
                    // when the other checks are complete.
                    if (conditionCheck.objectToCheck == null)
                    {
                        return "null object";
                    }
                }
                
                string s = string.Empty;

                for (int i = 0; i < conditionChecks.Count; i++)
                {
                    if (conditionChecks[i].isNegated)
                    {
                        s += "NOT ";
                    }

                    // A check with no condition shows as NULL; the object name is read only when a
                    // condition is set.
                    s += conditionChecks[i].conditionToCheck != null ? conditionChecks[i].objectToCheck.name + "." + conditionChecks[i].conditionToCheck.conditionName : "NULL";

                    if (i < conditionChecks.Count - 1)
                    {
                        s += " " + conditionChecks[i].nextOperator.ToString() + " ";
                    }
                }
                return "If " + s + " == " + equalsToCheck.ToString();
            }
        }

        #endregion

        #region Protected methods

        protected override void OnStart()
        {
            for (int i = 0; i < conditionChecks.Count; i++)
            {
                ConditionCheck conditionCheck = conditionChecks[i];

                // A check whose object is null, or that does not resolve to an interactive object,
                // is passed over and changes nothing in result.
                if (conditionCheck.objectToCheck != null)
                {
                    InteractiveObject interactiveObject = InteractiveObject.GetInteractiveObject(conditionCheck.objectToCheck);

                    if (interactiveObject != null)
                    {
                        // Example: stored true with equalsToCheck false gives false; with
                        // isNegated set, that becomes true.
                        bool conditionResult = MonoBehaviourSingleton<DataStorage>.Instance.GetCondition(interactiveObject, conditionCheck.conditionToCheck) == equalsToCheck;
                        if (conditionCheck.isNegated)
                        {
                            conditionResult = !conditionResult;
                        }

                        // Only the check at index 0 assigns result directly; every later evaluated
                        // check is combined with the value already held.
                        if (i == 0)
                        {
                            result = conditionResult;
                        }
                        else
                        {
                            // Each later check is joined by the nextOperator of the check before
                            // it, the operator shown between them; the last check's is never used.
                            if (conditionChecks[i - 1].nextOperator == ConditionCheck.ConditionOperator.AND)
                            {
                                // AND: a false result stays false; otherwise the new check
                                // decides. For A true AND B false OR C true, result goes true,
                                // then false, then true.
                                result = result == true ? conditionResult : false;
                            }
                            else
                            {
                                // OR: a true result stays true; otherwise the new check decides.
                                result = result == true ? true : conditionResult;
                            }
                        }
                    }
                }
            }
            // Ends in the same call even when some checks were passed over.
            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }

        public override bool GetResult()
        {
            return result;
        }


        #endregion
    }
}
