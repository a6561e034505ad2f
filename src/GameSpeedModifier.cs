/*
 * Editor-only debug GUI that unlocks the cursor, maps a slider to Time.timeScale and toggles the
 * static isAutoSkip flag.
 */
using UnityEngine;
public class GameSpeedModifier : MonoBehaviour {
	private float scale;

	private float lastTimeScale=1.0f;

	public static bool isAutoSkip;

	void OnGUI(){
		if(Application.isEditor){
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;

			GUILayout.Label("Timescale");
			scale = GUILayout.HorizontalSlider(scale, -20.0f, 20.0f, GUILayout.Width(200.0f));
			if (GUILayout.Button("Reset")){ 
				scale = 0.0f;
			}

			// Maps the slider's -20..20 to a time scale of 1/21..21: -3 gives 0.25, 0 gives 1 and
			// 3 gives 4.
			var timeScale = scale < 0.0f ? 1.0f / -(scale - 1.0f) : 1.0f + scale;

			if(timeScale!=lastTimeScale){
				lastTimeScale=timeScale;
				Time.timeScale = timeScale;
			}

			isAutoSkip = GUILayout.Toggle(isAutoSkip,"Auto skip");
		}
	}
}
