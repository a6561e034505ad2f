/*
 * Sub-action that changes one stored integer value of an interactive object. OnStart reads the
 * current value from the DataStorage singleton, combines it with an operand from GetValue using
 * the chosen operator, writes the outcome back, then ends. The operand is a fixed number, a random
 * number or another object's stored value, depending on typeToSet. GetName and GetValueName build
 * the matching label.
 */
using SelveFen;
using System;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Conditionals)]
    public class SubActionSetValue : SubAction
    {
        #region Public types

        public enum ValueSetType
        {
            Number, Value, Random
        }

        public enum ValueSetOperator
        {
            Set, Add, Substract, Multiply, Divide
        }

        #endregion

        #region Public fields

        /// <summary>
        /// Symbols in ValueSetOperator order: Set "=", Add "+", Substract "-", Multiply "*", Divide
        /// "\\".
        /// </summary>
        public static readonly string[] OPERATORS = { "=", "+", "-", "*", "\\" };

        public ValueSetType typeToSet = ValueSetType.Number;

        public UnityEngine.Object objectToSet;
        public Value valueToSet;
        /// <summary>
        /// Operand in Number mode.
        /// </summary>
        public int equalsIntToSet;
        /// <summary>
        /// Lower bound in Random mode; both bounds are inclusive.
        /// </summary>
        public int equalsMinToSet;
        public int equalsMaxToSet;
        /// <summary>
        /// Operand source in Value mode; its value is looked up by equalsValueToSet's name.
        /// </summary>
        public UnityEngine.Object equalsObjectToSet;
        public Value equalsValueToSet;

        public ValueSetOperator operatorToSet = ValueSetOperator.Set;

        #endregion

        #region Public methods

        public override string GetName()
        {
            if (valueToSet == null)
            {
                return "Set value...";
            }
            if (operatorToSet == ValueSetOperator.Set)
            {
                return "Set " + valueToSet.valueName + " to " + GetValueName();
            }
            else if (operatorToSet == ValueSetOperator.Add)
            {
                return "Add " + GetValueName() + " to " + valueToSet.valueName;
            }
            else if (operatorToSet == ValueSetOperator.Substract)
            {
                return "Substract " + GetValueName() + " from " + valueToSet.valueName;
            }
            else if (operatorToSet == ValueSetOperator.Multiply)
            {
                return "Multiply " + valueToSet.valueName + " by " + GetValueName();
            }
            else
            {
                return "Divide " + valueToSet.valueName + " by " + GetValueName();
            }
        }

        /// <summary>
        /// Label text for the operand; it follows the same three modes as GetValue but never reads
        /// storage.
        /// </summary>
        private string GetValueName()
        {
            if (typeToSet == ValueSetType.Number)
            {
                return equalsIntToSet.ToString();
            }
            if (typeToSet == ValueSetType.Value)
            {
                return equalsValueToSet != null ? equalsValueToSet.valueName : "NULL";
            }
            return "Random(" + equalsMinToSet + "," + equalsMaxToSet + ")";
        }

        /// <summary>
        /// Picks the operand by typeToSet; Value mode is the fall-through case after Number and
        /// Random.
        /// </summary>
        private int GetValue()
        {
            if (typeToSet == ValueSetType.Number)
            {
                return equalsIntToSet;
            }
            if (typeToSet == ValueSetType.Random)
            {
                // Unity's integer Range excludes its upper bound, hence the +1: min 1 and max 6
                // give 1 to 6.
                return UnityEngine.Random.Range(equalsMinToSet, equalsMaxToSet + 1);
            }

            if(equalsValueToSet != null)
            {
                InteractiveObject interactiveObject = InteractiveObject.GetInteractiveObject(equalsObjectToSet);
                if (interactiveObject != null)
                {
                    // Looked up by valueName, whereas the target is read and written through the
                    // Value reference itself.
                    return MonoBehaviourSingleton<DataStorage>.Instance.GetValue(interactiveObject, equalsValueToSet.valueName);
                }
            }

            // Value mode with no equalsValueToSet, or an unresolved equalsObjectToSet, gives 0, so
            // Set writes 0 and Add leaves the value unchanged.
            return 0;
        }

        #endregion

        #region Protected methods

        protected override void OnStart()
        {
            // When objectToSet does not resolve, nothing is read or written, and the sub-action
            // still ends.
            InteractiveObject interactiveObject = InteractiveObject.GetInteractiveObject(objectToSet);
            if (interactiveObject != null)
            {
                int valueToSetValue = MonoBehaviourSingleton<DataStorage>.Instance.GetValue(interactiveObject, valueToSet);

                if (operatorToSet == ValueSetOperator.Set)
                {
                    // Example: stored 10 with Number 3 gives 3 for Set, 13 for Add, 7 for
                    // Substract and 30 for Multiply.
                    valueToSetValue = GetValue();
                }
                else if (operatorToSet == ValueSetOperator.Add)
                {
                    valueToSetValue += GetValue();
                }
                else if (operatorToSet == ValueSetOperator.Substract)
                {
                    valueToSetValue -= GetValue();
                }
                else if (operatorToSet == ValueSetOperator.Multiply)
                {
                    // int arithmetic in C# is unchecked by default, so a product past int range
                    // wraps rather than throwing.
                    valueToSetValue *= GetValue();
                }
                else if (operatorToSet == ValueSetOperator.Divide)
                {
                    // Integer division truncates toward zero: 7 / 2 gives 3, -7 / 2 gives -3. A zero
                    // operand leaves the value unchanged.
                    int divisor = GetValue();
                    if (divisor != 0)
                    {
                        valueToSetValue /= divisor;
                    }
                }
                // Writes through the same Value key that was read at the start, so Set replaces
                // the value and the other operators update it in place.
                MonoBehaviourSingleton<DataStorage>.Instance.SetValue(interactiveObject, valueToSet, valueToSetValue);
            }
            isEnded = true;
        }

        protected override void OnUpdate()
        {
        }

        #endregion
    }
}
