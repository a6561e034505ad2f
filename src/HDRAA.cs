/*
 * Each frame, renders the camera into a temporary HDR texture, using 8x multisampling when AA is
 * true, then copies that texture to the screen and releases it.
 */
using UnityEngine;


[RequireComponent(typeof(Camera))]
public class HDRAA:MonoBehaviour
{
    public RenderTexture temp;
    public bool AA = false;
    void OnPreRender() 
    {
        Camera camera = GetComponent<Camera>();
        temp = RenderTexture.GetTemporary(camera.pixelWidth, 
            camera.pixelHeight,
            24,
            RenderTextureFormat.DefaultHDR,
            RenderTextureReadWrite.Default,
            AA?8:1);
        camera.targetTexture = temp;
    }
    void OnPostRender()
    {
        Camera camera = GetComponent<Camera>();
        // The camera target must be detached before Blit, so that the null destination draws to
        // the screen.
        camera.targetTexture = null;
        Graphics.Blit( temp, null );
        RenderTexture.ReleaseTemporary(temp);
    }
}
