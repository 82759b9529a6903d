/*
 * Main menu panel: each Show refreshes the high score and level labels from GameData, and its play
 * button starts a round through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Menu : MonoBehaviour {
    public GameObject btnPlay;
    public Text txtHighScore;
    public Text txtLevel;

    public void Show() {
        gameObject.SetActive(true);

        txtHighScore.text = GameData.Instance.GetHighScore().ToString();
        txtLevel.text = GameData.Instance.level.ToString();
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void OnBtnPlayClick() {
        GameManager.Instance.StartGame();
    }
}
