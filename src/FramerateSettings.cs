/*
 * Applies the inspector's vSync count and target frame rate once, at Awake.
 */
using UnityEngine;

public class FramerateSettings : MonoBehaviour
{
    public int vSync = 0;
    public int framerate = 90;

    private void Awake()
    {
        QualitySettings.vSyncCount = vSync;
        Application.targetFrameRate = framerate;
    }
}
