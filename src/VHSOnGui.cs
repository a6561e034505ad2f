/*
 * Draws a render texture over this camera's pixel area during the IMGUI pass.
 */
using UnityEngine;

public class VHSOnGui : MonoBehaviour
{
    private Camera cam;
    private postVHSPro vhs;
    public RenderTexture tex;
    private Camera trueCam;
    private Rect rect;

    void Start()
    {
        cam = GetComponent<Camera>();
        // The rectangle is fixed at Start, so later changes to the camera's pixel size don't
        // resize it.
        rect = new Rect(0, 0, cam.pixelWidth, cam.pixelHeight);
    }

    private void OnGUI()
    {
        GUI.DrawTexture(rect, tex);
    }

}
