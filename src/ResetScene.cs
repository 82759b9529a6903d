/*
 * Debug buttons that reload the active scene, pause or resume time, and toggle vsync, the target
 * frame rate and the directional light, updating their labels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ResetScene : MonoBehaviour {

	public Text vsyncText;
	public Text frameRateText;
	public Light directionalLight;

	public void Reset() {
		Debug.Log("RESET");
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void Freeze() {
		// Any time scale other than exactly 1, such as slow motion, counts as paused and is set
		// back to 1.
		if(Time.timeScale == 1) {
			Time.timeScale = 0;
		}else {
			Time.timeScale = 1;
		}
	}

	public void ToogleVSync() {
		if(QualitySettings.vSyncCount == 1) {
			QualitySettings.vSyncCount = 0;
			vsyncText.text = "VSync Off";
		}else {
			QualitySettings.vSyncCount = 1;
			vsyncText.text = "VSync On";
		}
	}

	public void ToogleFrameRate() {
		// Any other rate, including the platform default, switches to 60 first; only 60 switches
		// to 300.
		if(Application.targetFrameRate == 60) {
			Application.targetFrameRate = 300;
			frameRateText.text = Application.targetFrameRate.ToString();
		}else {
			Application.targetFrameRate = 60;
			frameRateText.text = Application.targetFrameRate.ToString();
		}
	}

	public void ToogleLight() {
		if(directionalLight.gameObject.activeSelf) {
			directionalLight.gameObject.SetActive(false);
		}else {
			directionalLight.gameObject.SetActive(true);
		}
	}
}
