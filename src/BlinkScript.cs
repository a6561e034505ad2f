/*
 * Makes a blend shape blink forever: after a random wait the weight tweens quickly to 100, then
 * back to 0, and each tween's completion starts the other.
 */
using DG.Tweening;
using UnityEngine;

public class BlinkScript : MonoBehaviour {

	private const float MIN_BLINK_INTERVAL = 2f;
	private const float MAX_BLINK_INTERVAL = 8f;
	private const float EYE_CLOSE_DURATION = 0.025f;
	private const float EYE_OPEN_DURATION = 0.2f;
	
	public SkinnedMeshRenderer skinnedMesh;
	public int blinkShapeIndex;

	private void Start() {
		skinnedMesh.SetBlendShapeWeight(blinkShapeIndex, 0f);
		DoBlink();
	}

	private void OpenEyes() {
		DOTween.To (() => skinnedMesh.GetBlendShapeWeight(blinkShapeIndex), x => skinnedMesh.SetBlendShapeWeight(blinkShapeIndex, x), 0f, EYE_OPEN_DURATION)
			.OnComplete(DoBlink);
	}

	private void DoBlink() {
		// Random.value 0.5 gives a delay of 0.5 * (8 - 2) + 2 = 5 seconds; delays range from 2 to
		// 8 seconds.
		DOTween.To (() => skinnedMesh.GetBlendShapeWeight(blinkShapeIndex), x => skinnedMesh.SetBlendShapeWeight(blinkShapeIndex, x), 100f, EYE_CLOSE_DURATION)
			.SetDelay(Random.value * (MAX_BLINK_INTERVAL - MIN_BLINK_INTERVAL) + MIN_BLINK_INTERVAL)
			.OnComplete(OpenEyes);
	}
}
