/*
 * Toggles a set of UI objects on and off at a fixed interval to make them blink.
 */
using UnityEngine;

public class VHSBlinker : MonoBehaviour
{
    public RectTransform[] transforms;
    private float timer = 0;
    [Range(0.1f, 1)]
    public float time = 0.25f;
    // Update is called once per frame

    void Update()
    {
        // Intervals below the 0.1 minimum of the Range are skipped, which also keeps the loop
        // below from running forever on a zero interval.
        if (time < 0.1)
        {
            return;
        }
        timer += Time.deltaTime;
        // The loop handles frames longer than the interval; with time 0.25 and a 0.6 second frame,
        // the objects toggle twice and 0.1 carries over.
        while (timer > time)
        {
            timer -= time;
            for (int i = 0; i < transforms.Length; i++)
            {
                transforms[i].gameObject.SetActive(!transforms[i].gameObject.activeInHierarchy);
            }
        }
    }


}
