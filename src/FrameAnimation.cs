/*
 * Shows one texture from frames chosen by elapsed game time, looping, by setting the renderer
 * material's main texture every frame.
 */
using UnityEngine;

public class FrameAnimation : MonoBehaviour {
	public Texture[] frames;
	public float framesPerSecond = 10f;
	
	private Renderer r;
	
	public void Awake() {
		r = GetComponent<Renderer>();
	}
	
	public void Update() {
		int index = (int)((Time.time * framesPerSecond) % frames.Length);
		r.material.mainTexture = frames[index];
	}
}
