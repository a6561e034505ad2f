/*
 * Cycles a Projector material's shadow texture through frames at fps, showing the first frame at
 * once and wrapping after the last.
 */
using UnityEngine;

public class AnimatedProjector : MonoBehaviour {

	public Texture2D[] frames;
	public float fps = 30f;

	private int frameIndex;
	private Projector projector;

	// Use this for initialization
	void Start () {
		projector = GetComponent<Projector>();
		NextFrame();
		InvokeRepeating("NextFrame", 1 / fps, 1 / fps);
	}


	void NextFrame() {
		projector.material.SetTexture("_ShadowTex", frames[frameIndex]);
		frameIndex = (frameIndex+ 1) % frames.Length;
	}
}
