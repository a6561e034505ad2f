/*
 * Shows or hides its game object according to up to two stored conditions, each of which can be
 * negated. It reads the current values from DataStorage when it wakes, then re-evaluates whenever
 * DataStorage reports a condition change. The object is enabled only when both conditions, after
 * negation, hold; if the secondary condition is null, the primary alone decides. SetEnabled is
 * virtual, so subclasses can change what enabling does.
 */
using UnityEngine;

namespace SelveFen
{
    public class ConditionalDisabler : MonoBehaviour
    {
        [Header("Primary condition")]
        public ConditionReference conditionReference;
        public bool isNegated = false;

        [Header("Secondary condition")]
        public ConditionReference secondaryReference;
        public bool secondaryIsNegated = false;

        private void Awake()
        {
            // Subscribing in Awake rather than OnEnable keeps the handler attached while the
            // object is inactive, so a later change can reactivate it; OnDestroy is the only
            // unsubscribe.
            DataStorage.OnConditionChange += OnConditionChanged;

            InitialCheck();
        }

        private void OnDestroy()
        {
            DataStorage.OnConditionChange -= OnConditionChanged;
        }

        private void OnConditionChanged(InteractiveObject parent, Condition condition)
        {
            Debug.Log("Condition check on " + name);

            // Matching uses Condition == on names plus the parent's id, so the bool value
            // does not affect it.
            if (condition == conditionReference.condition && parent.id == conditionReference.parent.id)
            {
                // The value carried by the incoming condition is used directly instead of being
                // re-read from storage.
                bool check = isNegated ? !condition.condition : condition.condition;

                // A false primary disables at once, and only a passing primary lets the secondary
                // decide, giving an AND of the two; e.g. primary true with secondary stored false
                // and negated yields true.
                if (!check || secondaryReference.condition == null)
                {
                    SetEnabled(check, condition);
                }
                else
                {
                    check = DataStorage.Instance.GetCondition(secondaryReference);

                    if (secondaryIsNegated)
                    {
                        check = !check;
                    }

                    // The secondary condition is passed on so a subclass can tell which condition
                    // decided the outcome.
                    SetEnabled(check, secondaryReference.condition);
                }

                Debug.Log("Primary set enabled to " + check + " on " + name);
            }
            else if (condition == secondaryReference.condition && parent.id == secondaryReference.parent.id)
            {
                // This mirrors the primary branch: the changed secondary is tested first, then the
                // stored primary.
                bool check = secondaryIsNegated ? !condition.condition : condition.condition;

                if (!check || conditionReference.condition == null)
                {
                    SetEnabled(check, condition);
                }
                else
                {
                    check = DataStorage.Instance.GetCondition(conditionReference);

                    if (isNegated)
                    {
                        check = !check;
                    }

                    SetEnabled(check, conditionReference.condition);
                }

                Debug.Log("Secondary set enabled to " + check + " on " + name);
            }
        }

        private void InitialCheck()
        {
            // No change event has arrived yet, so both conditions are read from storage.
            bool check = DataStorage.Instance.GetCondition(conditionReference);

            if (isNegated)
            {
                check = !check;
            }

            if (!check || secondaryReference.condition == null)
            {
                SetEnabled(check, conditionReference.condition);
            }
            else
            {
                check = DataStorage.Instance.GetCondition(secondaryReference);

                if (secondaryIsNegated)
                {
                    check = !check;
                }

                SetEnabled(check, secondaryReference.condition);
            }

            Debug.Log("Set enabled to " + check + " on " + name);
        }

        public virtual void SetEnabled(bool check, Condition reference)
        {
            // The base behaviour ignores which condition decided and toggles the whole game
            // object.
            gameObject.SetActive(check);
        }
    }
}
