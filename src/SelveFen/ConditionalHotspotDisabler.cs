/*
 * Variant of ConditionalDisabler for objects with an InteractiveObjectContainer. Depending on
 * which condition decided the outcome and that condition's hotspot-only flag, it toggles either
 * just the container component or both the container and the whole game object.
 */
using UnityEngine;

namespace SelveFen
{
    public class ConditionalHotspotDisabler : ConditionalDisabler
    {
        [Header("Hotspot")]
        public bool disableHotspotOnly = false;
        public bool secondaryDisableHotspotOnly = false;

        public override void SetEnabled(bool check, Condition reference)
        {
            // The flag that applies follows the condition passed in, matched by name through
            // Condition ==.
            if ((reference == conditionReference.condition && disableHotspotOnly) ||
                (reference == secondaryReference.condition && secondaryDisableHotspotOnly))
            {
                Debug.Log("CONDITIONAL DISABLER: " + transform.name + " TO " + check);

                // Hotspot condition contains disable only

                GetComponent<InteractiveObjectContainer>().enabled = check;
            }
            else
            {
                Debug.Log("CONDITIONAL DISABLER: " + transform.name + " TO " + check);

                GetComponent<InteractiveObjectContainer>().enabled = check;
                gameObject.SetActive(check);
            }
        }
    }
}
