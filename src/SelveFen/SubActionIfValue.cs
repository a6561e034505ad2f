/*
 * Conditional sub-action that compares one stored integer value of an interactive object against
 * either a fixed number or another object's stored value. OnStart gets the object's value list
 * from the DataStorage singleton and finds the entry equal to valueToCheck. It picks the
 * right-hand number, applies the chosen operator and stores the outcome in result. It ends in
 * OnStart, and GetResult returns what was stored. GetName renders the comparison with the
 * OPERATORS symbols.
 */
using SelveFen;
using System;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionNoWait]
    [SubActionGroup(SubActionGroup.Conditionals)]
    public class SubActionIfValue : SubActionIf
    {
        #region Public types

        public enum ValueIfType
        {
            Number, Value
        }

        public enum ValueIfOperator
        {
            Equal, NotEqual, Grater, Smaller, GraterOrEqual, SmallerOrEqual
        }

        #endregion

        #region Public fields

        /// <summary>
        /// Indexed by the ValueIfOperator ordinal, so its order must match the enum: Grater maps to
        /// "&gt;" at index 2, SmallerOrEqual to "&lt;=" at index 5.
        /// </summary>
        public static readonly string[] OPERATORS = { "=", "!=", ">", "<", ">=", "<=" };

        public ValueIfOperator operatorToCheck = ValueIfOperator.Equal;
        public ValueIfType typeToCheck = ValueIfType.Number;

        public UnityEngine.Object objectToCheck;
        public Value valueToCheck;
        /// <summary>
        /// Right-hand number in Number mode.
        /// </summary>
        public int equalsToCheck = 0;

        public bool result;

        /// <summary>
        /// Read only in Value mode, together with valueToCompare.
        /// </summary>
        public UnityEngine.Object objectToCompare;
        public Value valueToCompare;

        #endregion

        #region Public methods

        public override string GetName()
        {
            if (valueToCheck == null)
            {
                return "If Value...";
            }
            if (typeToCheck == ValueIfType.Number)
            {
                // Number mode label, for example "If score > 10" for a value named score, Grater
                // and 10.
                return "If " + (valueToCheck != null ? valueToCheck.valueName : "NULL") + " " + OPERATORS[(int)operatorToCheck] + " " + equalsToCheck;
            }
            else
            {
                // Value mode label shows the compared value's name, or NULL if none is set; the
                // object it comes from is not shown.
                return "If " + (valueToCheck != null ? valueToCheck.valueName : "NULL") + " " + OPERATORS[(int)operatorToCheck] + " " + (valueToCompare != null ? valueToCompare.valueName : "NULL");
            }
        }


        #endregion

        #region Protected methods

        protected override void OnStart()
        {
            // If objectToCheck is null, does not resolve, or holds no entry equal to valueToCheck,
            // result is left as it was and the sub-action still ends.
            if (objectToCheck != null)
            {
                InteractiveObject interactiveObject = InteractiveObject.GetInteractiveObject(objectToCheck);

                if (interactiveObject != null)
                {
                    var values = MonoBehaviourSingleton<DataStorage>.Instance.GetValues(interactiveObject);

                    foreach (Value value in values)
                    {
                        // Compared with ==; the first entry equal to valueToCheck is used and the
                        // loop stops at the break below.
                        if (value == valueToCheck)
                        {
                            // equalsToCheck is also the fallback in Value mode. If objectToCompare
                            // does not resolve or lacks valueToCompare, comparedValue stays equalsToCheck.
                            int comparedValue = equalsToCheck;

                            if (typeToCheck == ValueIfType.Value)
                            {
                                // Value mode reads the right-hand number from a second object's
                                // stored values, searched the same way.
                                InteractiveObject interactiveObjectCompare = InteractiveObject.GetInteractiveObject(objectToCompare);

                                if (interactiveObjectCompare != null)
                                {
                                    var valuesCompare = MonoBehaviourSingleton<DataStorage>.Instance.GetValues(interactiveObjectCompare);

                                    foreach (Value valueCompare in valuesCompare)
                                    {
                                        if (valueCompare == valueToCompare)
                                        {
                                            // Example: objectToCompare holds valueToCompare at 3,
                                            // so comparedValue becomes 3 instead of equalsToCheck.
                                            comparedValue = valueCompare.value;
                                            break;
                                        }
                                    }
                                }
                            }

                            // Stored 5 with Grater and comparedValue 3 gives true; with SmallerOrEqual it
                            // gives false.
                            if (operatorToCheck == ValueIfOperator.Equal)
                            {
                                result = value.value == comparedValue;
                            }
                            else if (operatorToCheck == ValueIfOperator.NotEqual)
                            {
                                result = value.value != comparedValue;
                            }
                            else if (operatorToCheck == ValueIfOperator.Grater)
                            {
                                result = value.value > comparedValue;
                            }
                            else if (operatorToCheck == ValueIfOperator.Smaller)
                            {
                                result = value.value < comparedValue;
                            }
                            else if (operatorToCheck == ValueIfOperator.GraterOrEqual)
                            {
                                result = value.value >= comparedValue;
                            }
                            else if (operatorToCheck == ValueIfOperator.SmallerOrEqual)
                            {
                                result = value.value <= comparedValue;
                            }

                            // Stops after the first matching entry, so any later equal entries are
                            // not compared.
                            break;
                        }
                    }
                }
            }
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
