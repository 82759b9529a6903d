/*
 * Turns a horizontal drag into level rotation during play. The first held frame records the start
 * position and an offset from the level; later frames pass the current position and that offset to
 * Level.Rotate.
 */
using UnityEngine;

public class Tap : MonoBehaviour {
    public static Tap instance = null;
    public Level level;

    /// <summary>
    /// 999 marks that no drag is in progress; release or ResetCenter restores it.
    /// </summary>
    public float center = 999f;
    private float offset = 0f;

    void Awake() {
        instance = this;
    }

    void Update() {
        // Presses at or above 900 pixels from the bottom are ignored.
        if (Input.GetMouseButton(0) && GameManager.Instance.isPlaying && Input.mousePosition.y < 900) {
            if (Level.Instance.finger.gameObject.activeSelf) {
                Level.Instance.finger.gameObject.SetActive(false);
            }

            if (center == 999) {
                center = GetTapPosition();
                offset = level.GetOffsetRotations(center);
            }else {
                float value = GetTapPosition();
                level.Rotate(value, offset);
            }
        }

        if (Input.GetMouseButtonUp(0)) {
            center = 999f;
        }
    }

    public void ResetCenter() {
        center = 999f;
    }

    private float GetTapPosition() {
        // On a 1080-wide screen, x = 690 gives (690 − 540) / 3 = 50.
        return (Input.mousePosition.x - Screen.width / 2) / 3f;
    }
}
