/*
 * Holds the runtime state of interactive objects: named boolean conditions, named integer values
 * and item lists, each kept per object id in a serializable dictionary. An object's entry is built
 * from its initial lists on first access; from then on, reads and writes act on the stored entry
 * rather than on the object's own fields. Setters change the stored entry in place and, while
 * notificationsEnabled is set, raise the static change events. Save and Load are hooked to
 * SaveTest's global save events and write or replace all three dictionaries under fixed keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace SelveFen
{
    public class DataStorage : MonoBehaviourSingleton<DataStorage>
    {
        /// <summary>
        /// Static, so handlers subscribe on the type; they receive the object and the stored
        /// Condition after it has changed.
        /// </summary>
        public static Action<InteractiveObject, Condition> OnConditionChange;
        public static Action<InteractiveObject, Value> OnValueChange;

        [SerializeField]
        private ConditionDictionary conditionDictionary = new ConditionDictionary();
        [SerializeField]
        private ValueDictionary valueDictionary = new ValueDictionary();
        [SerializeField]
        private ItemDictionary itemDictionary = new ItemDictionary();

        /// <summary>
        /// When false, setters still change state and log, but they raise no events.
        /// </summary>
        public bool notificationsEnabled = true;

        /// <summary>
        /// Save and Load run only after Start has subscribed them to SaveTest's global events.
        /// </summary>
        public void Start()
        {
            SaveTest.Instance.OnSaveGlobal += Save;
            SaveTest.Instance.OnLoadGlobal += Load;
        }

        public void Save(ES2Writer writer)
        {
            writer.Write(conditionDictionary, "ConditionDictionary");
            writer.Write(valueDictionary, "ValueDictionary");
            writer.Write(itemDictionary, "ItemDictionary");
        }

        /// <summary>
        /// Replaces the dictionaries wholesale, so the keys must match those written by Save. Lists
        /// handed out earlier by GetValues or GetItems still refer to the old data afterwards.
        /// </summary>
        public void Load(ES2Reader reader)
        {
            conditionDictionary = reader.Read<ConditionDictionary>("ConditionDictionary");
            valueDictionary = reader.Read<ValueDictionary>("ValueDictionary");
            itemDictionary = reader.Read<ItemDictionary>("ItemDictionary");
        }

        /// <summary>
        /// The Condition argument only supplies a name; the flip applies to the stored entry for
        /// obj, not to c itself.
        /// </summary>
        public void ToggleCondition(InteractiveObject obj, Condition c)
        {
            ToggleCondition(obj, c.conditionName);
        }
        public void ToggleCondition(InteractiveObject obj, string name)
        {
            Condition storedCondition = GetStoredCondition(obj, name);
            if (storedCondition != null)
            {
                storedCondition.condition = !storedCondition.condition;
                Debug.Log("SET " + name + " to " + storedCondition.condition);

                if (notificationsEnabled && OnConditionChange != null)
                {
                    OnConditionChange(obj, storedCondition);
                }
            }
            else
            {
                Debug.LogWarning("Trying to toggle condition '" + name + "' in object '" + obj.name +
                    "' but the condition doesn't exist");
            }
        }

        public void SetCondition(InteractiveObject obj, Condition c, bool v)
        {
            SetCondition(obj, c.conditionName, v);
        }
        /// <summary>
        /// A missing name only logs a warning; this method never creates a condition, so one must
        /// exist in obj's initial list.
        /// </summary>
        public void SetCondition(InteractiveObject obj, string name, bool v)
        {
            Condition storedCondition = GetStoredCondition(obj, name);
            if (storedCondition != null)
            {
                storedCondition.condition = v;
                Debug.Log("SET " + name + " to " + v);
                Debug.Log("not enabled: "+(notificationsEnabled)+" on condition change null: "+(OnConditionChange == null));
                if (notificationsEnabled && OnConditionChange != null)
                {
                    OnConditionChange(obj, storedCondition);
                }
            }
            else
            {
                Debug.LogWarning("Trying to set condition '" + name + "' in object '" + obj.name + 
                    "' but the condition doesn't exist");
            }
        }

        /// <summary>
        /// A null reference, or one without a condition, reads as false with a warning, just as a
        /// missing name does.
        /// </summary>
        public bool GetCondition(ConditionReference r)
        {
            if (r == null || r.condition==null)
            {
                Debug.LogWarning("Trying to get condition from reference but it was NULL! Returning FALSE instead.");
                return false;
            }

            return GetCondition(r.parent, r.condition.conditionName);
        }

        public bool GetCondition(InteractiveObject obj, Condition c)
        {
            return GetCondition(obj, c.conditionName);
        }
        public bool GetCondition(InteractiveObject obj, string name)
        {
            Condition storedCondition = GetStoredCondition(obj, name);
            if (storedCondition == null)
            {
                Debug.LogWarning("Trying to get condition '" + name + "' in object '" + obj.name + 
                    "' but the condition doesn't exist. Returning FALSE instead.");
                return false;
            }
            else
            {
                return storedCondition.condition;
            }
        }

        /// <summary>
        /// The first name match wins, so with duplicate names only the first entry is ever read or
        /// set; null is returned if nothing matches.
        /// </summary>
        private Condition GetStoredCondition(InteractiveObject obj, string name)
        {
            List<Condition> conditions = GetConditions(obj);

            foreach (Condition c in conditions)
            {
                if (c.conditionName == name)
                    return c;
            }
            return null;
        }

        // Stored Condition Dictionary used when starting the game.
        private List<Condition> GetConditions(InteractiveObject obj)
        {
            // Entries are keyed by obj.id, so objects sharing an id share one list. The first call
            // for an id builds a new Condition from each of obj.initialConditions and stores that
            // list.
            if (!conditionDictionary.ContainsKey(obj.id))
            {
                var newList = new List<Condition>(obj.initialConditions.Count);
                obj.initialConditions.ForEach(item => newList.Add(new Condition(item)));
                conditionDictionary.Add(obj.id, newList);
            }
            return conditionDictionary.Get(obj.id);
        }


        public void SetValue(InteractiveObject obj, Value value, int v)
        {
            SetValue(obj, value.valueName, v);
        }
        /// <summary>
        /// Like SetCondition, this changes only an existing stored value; an unknown name logs a
        /// warning and nothing is added.
        /// </summary>
        public void SetValue(InteractiveObject obj, string name, int v)
        {
            Value storedValue = GetStoredValue(obj, name);
            if (storedValue != null)
            {
                storedValue.value = v;
                Debug.Log("SET " + name + " to " + v);
                if (notificationsEnabled && OnValueChange != null)
                {
                    OnValueChange(obj, storedValue);
                }
            }
            else
            {
                Debug.LogWarning("Trying to set value '" + name + "' in object '" + obj.name +
                    "' but the value doesn't exist");
            }
        }

        private Value GetStoredValue(InteractiveObject obj, string name)
        {
            List<Value> values = GetValues(obj);

            foreach (Value value in values)
            {
                if (value.valueName == name)
                    return value;
            }
            return null;
        }

        // Stored Value Dictionary used when starting the game.
        public List<Value> GetValues(InteractiveObject obj)
        {
            // Same lazy seeding as for conditions: the first call for obj.id builds a new Value
            // from each of obj.initialValues. The returned list is the stored one, so editing it
            // changes saved state.
            if (!valueDictionary.ContainsKey(obj.id))
            {
                var newList = new List<Value>(obj.initialValues.Count);
                obj.initialValues.ForEach(item => newList.Add(new Value(item)));
                valueDictionary.Add(obj.id, newList);
            }
            return valueDictionary.Get(obj.id);
        }



        /// <summary>
        /// -1 marks a missing reference or value, so a caller cannot tell it apart from a stored
        /// -1.
        /// </summary>
        public int GetValue(ValueReference r)
        {
            if (r == null || r.value == null)
            {
                Debug.LogWarning("Trying to get value from reference but it was NULL! Returning -1 instead.");
                return -1;
            }

            return GetValue(r.parent, r.value.valueName);
        }

        public int GetValue(InteractiveObject obj, Value value)
        {
            return GetValue(obj, value.valueName);
        }
        public int GetValue(InteractiveObject obj, string name)
        {
            Value storedValue = GetStoredValue(obj, name);
            if (storedValue == null)
            {
                Debug.LogWarning("Trying to get value '" + name + "' in object '" + obj.name +
                    "' but the value doesn't exist. Returning -1 instead.");
                return -1;
            }
            else
            {
                return storedValue.value;
            }
        }


        /// <summary>
        /// The first call for an owner id copies owner.initialInventory into a new list; later
        /// changes to the returned list are what Save writes.
        /// </summary>
        public List<InteractiveObjectItem> GetItems(InteractiveObjectCharacter owner)
        {
            if (!itemDictionary.ContainsKey(owner.id))
            {
                itemDictionary.Add(owner.id, new List<InteractiveObjectItem>(owner.initialInventory));
            }
            return itemDictionary.Get(owner.id);
        }
    }

    #region Dictionaries
    /// <summary>
    /// Closed generic subclasses give the serialized fields and reader.Read a concrete type to
    /// name.
    /// </summary>
    public class ConditionDictionary : SerializableDictionary<string, List<Condition>>
    {
        public ConditionDictionary() { }
    }
    public class ValueDictionary : SerializableDictionary<string, List<Value>>
    {
        public ValueDictionary() { }
    }

    public class ItemDictionary : SerializableDictionary<string, List<InteractiveObjectItem>>
    {
        public ItemDictionary() { }
    }
    #endregion
}
