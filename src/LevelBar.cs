/*
 * Shows level progress as an image fill tweened over 0.2 s, plus the current and next level
 * numbers. When progress reaches 1, the next-level marker takes the fill's color; ResetFill
 * empties the bar and greys the marker.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelBar : MonoBehaviour {
    public Image fillImage;
    public Text currentLevelText;
    public Text nextLevelText;
    public GameObject nextLevelUI;

    public void UpdateFill(float val) {
        fillImage.DOFillAmount(val, 0.2f);

        // Exact float comparison: only a value of exactly 1 recolors the marker.
        if(val == 1) {
            NextLevelUIComplete();
        }
    }

    public void ResetFill() {
        fillImage.fillAmount = 0;
        nextLevelUI.GetComponent<Image>().color = ColorHelper.Instance.HTMLToColor("#c1c1c1FF");
    }

    public void UpdateLevel() {
        currentLevelText.text = GameData.Instance.level.ToString();
        nextLevelText.text = (GameData.Instance.level + 1).ToString();
    }

    private void NextLevelUIComplete() {
        nextLevelUI.GetComponent<Image>().color = fillImage.color;
    }
}
