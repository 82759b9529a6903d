/*
 * Draws a smoothed frames-per-second count in the top-right corner on each GUI pass.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {
	float deltaTime = 0.0f;

	void Update() {
		// Moving average: each frame shifts the stored time a tenth of the way toward the newest
		// frame time.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI() {
		int w = Screen.width, h = Screen.height;

		GUIStyle style = new GUIStyle();
        Rect rect = new Rect(0, 0, w, h);
        style.alignment = TextAnchor.UpperRight;
        // Font size is 2% of screen height with integer math, e.g. 1080 px gives 21.
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color (0.0f, 0.0f, 0.0f, 1.0f);
        float ms = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{1:0.} fps", ms, fps);
        GUI.Label(rect, text, style);
	}
}
