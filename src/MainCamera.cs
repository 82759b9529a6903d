/*
 * Flash tweens the background to light grey over 0.1 s, then back to the color it had before;
 * ChangeColor applies ColorHelper's background color.
 */
using UnityEngine;
using DG.Tweening;

public class MainCamera : MonoBehaviour {
	private Camera mainCamera;

	void Awake() {
		mainCamera = GetComponent<Camera>();
	}

	public void Flash() {
		Color cameraColor = mainCamera.backgroundColor;

		mainCamera.DOColor(ColorHelper.Instance.HTMLToColor("#BCBCBC"), 0.1f).OnComplete(() => {
			mainCamera.DOColor(cameraColor, 0.2f);
		});
	}

	public void ChangeColor() {
		mainCamera.backgroundColor = ColorHelper.Instance.GetBackgroundColor();
	}
}
