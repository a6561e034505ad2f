/*
 * One serializable entry in a condition list: the object whose stored condition is read, the
 * condition itself, whether its outcome is inverted, and the operator that joins it to the entry
 * after it. GetCopy builds a new entry with the same settings.
 */
using System;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
	public class ConditionCheck
    {
        #region Public fields

        public enum ConditionOperator { AND, OR }

        public UnityEngine.Object objectToCheck;

        public Condition conditionToCheck;

        public bool isNegated;

        public ConditionOperator nextOperator = ConditionOperator.AND;

        #endregion

        #region Public methods

        public ConditionCheck GetCopy()
        {
            ConditionCheck conditionCheckCopy = new ConditionCheck();
            // The object and condition references are shared with the original; only the entry
            // holding them is new.
            conditionCheckCopy.objectToCheck = objectToCheck;
            conditionCheckCopy.conditionToCheck = conditionToCheck;
            conditionCheckCopy.isNegated = isNegated;
            conditionCheckCopy.nextOperator = nextOperator;
            return conditionCheckCopy;
        }

        #endregion
    }
}
