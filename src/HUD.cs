/*
 * Shows score, speed and level progress during play. When the HUD is active, score changes count
 * up visibly in steps of 10; when it is hidden, the score jumps straight to the new value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HUD : MonoBehaviour {
    public Text txtScore;
    public Text txtSpeed;
    public LevelBar levelBar;

    public void UpdateScore() {
        if(gameObject.activeSelf) {
            StartCoroutine(IncrementScoreAnimation(GameData.Instance.score));
        }else {
            txtScore.text = GameData.Instance.score.ToString();
        }
    }

    IEnumerator IncrementScoreAnimation(int newScore) {
        // The label is parsed on every step, so it must hold an integer. Going from 0 to 35, it
        // shows 10, 20, 30 and 40, then snaps to 35.
        while(int.Parse(txtScore.text) < newScore) {
            txtScore.text = (int.Parse(txtScore.text) + 10).ToString();
            yield return new WaitForSeconds(0.006f);
        }

        txtScore.text = newScore.ToString();
    }

    public void UpdateLevel() {
        levelBar.UpdateLevel();
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void UpdateLevelBar(float val) {
        levelBar.UpdateFill(val);
    }

    public void ResetLevelBar() {
        levelBar.ResetFill();
    }

    public void UpdateSpeed(float val) {
        txtSpeed.text = val.ToString();    
    }
}
