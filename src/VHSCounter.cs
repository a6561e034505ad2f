/*
 * Shows a running counter as h:mm:ss text that advances sixty counted seconds per real second.
 */
using UnityEngine;
using UnityEngine.UI;

public class VHSCounter : MonoBehaviour
{
    private Text text;
    private float timer;

    void Start()
    {
        text = GetComponent<Text>();
        text.text = "0:00:00";
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime * 60; // *60 because framerates

        // With timer 3725: hours 1, minutes (3725 - 3600) / 60 = 2, seconds 5, shown as 1:02:05.
        int hours = Mathf.FloorToInt(timer / 3600);
        int minutes = Mathf.FloorToInt((timer - hours * 60 * 60) / 60);
        int seconds = Mathf.FloorToInt(timer - hours * 60 * 60 - minutes * 60);
        text.text = string.Format("{0:0}:{1:00}:{2:00}", hours, minutes, seconds);
    }
}
