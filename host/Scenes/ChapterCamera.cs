// The chapter's main camera: named CameraMain, tagged MainCamera, with the effect components that
// CameraEffectsSystem looks up on it.
using UnityEngine;

static class ChapterCamera
{
    public static GameObject Build()
    {
        var camera = new GameObject("CameraMain");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        camera.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
        camera.AddComponent<UnityStandardAssets.ImageEffects.GlobalFog>();
        camera.AddComponent<AmplifyColorEffect>();
        camera.AddComponent<postVHSPro>();
        camera.transform.position = new Vector3(0, 2, -6);
        return camera;
    }
}
