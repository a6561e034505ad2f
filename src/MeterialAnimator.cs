/*
 * Scrolls a texture on the first child Renderer's material at a constant rate per second along X
 * and Y.
 */
using UnityEngine;

public class MeterialAnimator : MonoBehaviour
{
    public float speedX;
    public float speedY;
    private Material material;
    private Vector2 offset;
    public string textureName = "_MainTex";
    // Use this for initialization
    void Start()
    {
        // Reading .material gives this renderer its own material instance, so other objects
        // sharing the asset are not scrolled.
        material = GetComponentInChildren<Renderer>().material;
        offset = material.GetTextureOffset(textureName);
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime makes the speeds units per second; with speedX 0.5 the X offset
        // grows by 0.5 each second.
        offset.x += Time.deltaTime * speedX;
        offset.y += Time.deltaTime * speedY;

        material.SetTextureOffset(textureName, offset);
    }
}
