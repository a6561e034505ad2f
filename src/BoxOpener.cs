/*
 * Toggles box1 for index 0 and box2 for any other index.
 */
using UnityEngine;

public class BoxOpener : MonoBehaviour {
	public ToggableTransform box1;
	public ToggableTransform box2;

	public void ToggleBox(int i) {
		if (i == 0) {
			box1.Toggle ();
		} else {
			box2.Toggle ();
		}
	}
}
