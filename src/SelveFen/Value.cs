/*
 * Named integer that, like Condition, takes its identity from its name alone: Equals, == and
 * GetHashCode look only at valueName. The name "NULL", given by the parameterless constructor,
 * marks an empty value that compares equal to a null reference. The copy constructor duplicates
 * the name and the number.
 */
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    public class Value
    {
        public string valueName;
        public int value;

        public Value()
        {
            valueName = "NULL";
            value = 0;
        }

        public Value(string name, int v)
        {
            valueName = name;
            value = v;
        }

        public Value(Value valueToClone)
        {
            valueName = valueToClone.valueName;
            value = valueToClone.value;
        }

        public override bool Equals(object o)
        {
            if (valueName == "NULL" && o == null)
            {
                return true;
            }

            if (o == null)
            {
                return false;
            }

            if (!(o is Value))
            {
                return false;
            }

            // ("Score", 3) equals ("Score", 5) because the integer is ignored.
            if ((o as Value).valueName != valueName)
            {
                return false;
            }

            return true;
        }

        public bool Equals(Value o)
        {
            if (valueName == "NULL" && o == null)
            {
                return true;
            }

            if (o == null)
            {
                return false;
            }

            if (o.valueName != valueName)
            {
                return false;
            }

            return true;
        }

        public static bool operator ==(Value a, Value b)
        {
            // The same-instance and both-null cases return here before any member is read.
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            // The casts to object keep these null tests from calling back into this operator.
            if ((object)a == null && (object)b != null && b.valueName == "NULL")
            {
                return true;
            }

            if ((object)b == null && (object)a != null && a.valueName == "NULL")
            {
                return true;
            }

            if ((object)a == null || (object)b == null)
            {
                return false;
            }

            return a.valueName == b.valueName;
        }

        public static bool operator !=(Value a, Value b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // Hash and equality both use the name, so two values differing only in number collapse
            // to one HashSet entry.
            return valueName.GetHashCode();
        }

        public override string ToString()
        {
            return "Value " + valueName + " (" + value + ")";
        }
    }
}
