/*
 * Named boolean flag whose identity is its name alone: Equals, == and GetHashCode all look only at
 * conditionName, never at the stored value. The name "NULL", set by the parameterless constructor,
 * marks an empty condition that compares equal to a null reference. The copy constructor
 * duplicates both fields.
 */
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    public class Condition
    {
        public string conditionName;
        public bool condition;

        public Condition()
        {
            conditionName = "NULL";
            condition = false;
        }

        public Condition(string name, bool value)
        {
            conditionName = name;
            condition = value;
        }

        public Condition(Condition conditionToClone)
        {
            conditionName = conditionToClone.conditionName;
            condition = conditionToClone.condition;
        }

        public override bool Equals(object o)
        {
            // A "NULL"-named condition equals null; any other name compares unequal to null.
            if (conditionName == "NULL" && o == null)
            {
                return true;
            }

            if (o == null)
            {
                return false;
            }

            if (!(o is Condition))
            {
                return false;
            }

            // Two conditions with the same name are equal even if their values differ, e.g.
            // ("Enabled", true) and ("Enabled", false).
            if ((o as Condition).conditionName != conditionName)
            {
                return false;
            }

            return true;
        }

        public bool Equals(Condition o)
        {
            if (conditionName == "NULL" && o == null)
            {
                return true;
            }

            if (o == null)
            {
                return false;
            }

            if (o.conditionName != conditionName)
            {
                return false;
            }

            return true;
        }

        public static bool operator ==(Condition a, Condition b)
        {
            // The reference check handles the both-null and same-instance cases before any member
            // is read.
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            // The casts to object keep these null tests from recursing into this operator; a null
            // on either side equals a "NULL"-named condition on the other.
            if ((object)a == null && (object)b != null && b.conditionName == "NULL")
            {
                return true;
            }

            if ((object)b == null && (object)a != null && a.conditionName == "NULL")
            {
                return true;
            }

            if ((object)a == null || (object)b == null)
            {
                return false;
            }

            return a.conditionName == b.conditionName;
        }

        public static bool operator !=(Condition a, Condition b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // Hashing the name keeps GetHashCode consistent with Equals, so conditions sharing a
            // name land on the same dictionary key.
            return conditionName.GetHashCode();
        }

        public override string ToString()
        {
            return "Condition " + conditionName + " (" + condition + ")";
        }
    }
}
