/*
 * Panel shown after a level is won, listing score and level. A new-highscore label appears only
 * when the score is strictly above the stored best. The play button hides the panel and starts the
 * next round.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour {
    public Text txtScore;
    public Text txtLevel;
    public GameObject lblNewHighscore;

    public void Show() {
        gameObject.SetActive(true);
        
        txtScore.text = GameData.Instance.score.ToString();
        txtLevel.text = GameData.Instance.level.ToString();

        if(GameData.Instance.score > GameData.Instance.GetHighScore()) {
            lblNewHighscore.SetActive(true);
        }else {
            lblNewHighscore.SetActive(false);
        }
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void OnBtnPlayClick() {
        Hide();
        GameManager.Instance.StartGame();
    }
}
