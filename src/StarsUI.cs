/*
 * Shows the star count from GameData and lets callers tint the star icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsUI : MonoBehaviour {
    public Image image;
    public Text text;

    public void UpdateStars() {
        text.text = GameData.Instance.stars.ToString();
    }

    public void SetColor(Color color) {
        image.color = color;
    }
}
