/*
 * Replaces this camera's image with renderMaterial drawn full-screen, ignoring the source image.
 */
using UnityEngine;

public class SimpleSSAARenderer : MonoBehaviour
{
    public Material renderMaterial;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(null, destination, renderMaterial);
    }
}
