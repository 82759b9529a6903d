/*
 * Plays one floating score popup: the text snaps to a start height, rises 150 units while fading
 * in and out, then deactivates its own object so UIManager's pool can reuse it. Bonus points use a
 * smaller font, another color and a lower start.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PointAnimation : MonoBehaviour {
    public Text txtScorePoint;
    public float txtScorePointY;

    public void ShowScorePoint(int val, bool bonus) {
        if(bonus) {
            txtScorePoint.color = ColorHelper.Instance.HTMLToColor("#4AC4F1");
            txtScorePoint.fontSize = 70;
            txtScorePointY = 220;
        }else {
            txtScorePoint.color = ColorHelper.Instance.HTMLToColor("#C050D6");
            txtScorePoint.fontSize = 100;
            txtScorePointY = 400;
        }

        StartCoroutine(ShowScorePointCoroutine(val, bonus));
    }

    IEnumerator ShowScorePointCoroutine(int val, bool bonus) {
        // Zero-duration tweens reset alpha and position at once, because a reused popup still
        // holds the previous animation's end state.
        txtScorePoint.DOFade(0, 0);
        txtScorePoint.gameObject.transform.DOLocalMoveY(txtScorePointY, 0f);
        
        if(bonus) {
            txtScorePoint.text = "+" + val.ToString();
        }else {
            txtScorePoint.text = "+" + val.ToString();
        }

        txtScorePoint.gameObject.transform.DOLocalMoveY(txtScorePointY + 150, 0.3f);
        txtScorePoint.DOFade(1, 0.15f);
        yield return new WaitForSeconds(0.2f);
        txtScorePoint.DOFade(0, 0.2f);
        yield return new WaitForSeconds(0.2f);
        // Deactivating after about 0.4 s is what returns this popup to the pool.
        this.gameObject.SetActive(false);
    }
}
