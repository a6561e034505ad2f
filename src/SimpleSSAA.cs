/*
 * Renders the child camera off-screen at scale times the screen size and feeds that texture to the
 * renderer's material.
 */
using UnityEngine;

public class SimpleSSAA : MonoBehaviour
{
    public SimpleSSAARenderer ssaaRenderer;
    public float scale = 1f;

    private Camera myCamera;
    private RenderTexture rt;

    public void Awake()
    {
        myCamera = GetComponentInChildren<Camera>();

        // A scale of 2 on a 1920x1080 screen gives 3840x2160, with no depth buffer.
        rt = new RenderTexture(Mathf.RoundToInt(Screen.width * scale), Mathf.RoundToInt(Screen.height * scale), 0);
        myCamera.targetTexture = rt;

        ssaaRenderer.renderMaterial.SetTexture("_MainTex", rt);
    }

    public void OnDestroy()
    {
        Destroy(rt);
    }

}
