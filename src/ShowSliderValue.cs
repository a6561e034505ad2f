/*
 * Shows a 0–1 value as a whole-number percentage on this object's Text, so 0.44 becomes "44%".
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ShowSliderValue : MonoBehaviour {
    public void UpdateLabel(float value)
    {
        Text labelText = GetComponent<Text>();
        if (labelText != null)
        {
            labelText.text = (Mathf.RoundToInt (value * 100)) + "%";
        }
    }
}
