/*
 * Offers a rewarded ad to continue after a loss, with a five-second countdown shown as a shrinking
 * radial fill and a digit. Enabling the object restarts the countdown. If the countdown runs out
 * with no rewarded video shown, the screen hides itself and ends the round through
 * GameManager.GameOverCoroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class KeepPlayingScreen : MonoBehaviour {
    public Text txtScore;
    public Image buttonProgress;
    public Image buttonProgressDisabled;
    public Image buttonProgressBackground;
    public Image videoImage;
    public Text countDown;

    private float waitTime;

    void OnEnable() {
        buttonProgress.color = ColorHelper.Instance.material0.color;
        buttonProgressDisabled.color = ColorHelper.Instance.material1.color;
        buttonProgressBackground.color = ColorHelper.Instance.HTMLToColor("#333333");

        StartCoroutine(ProgressButton());
    }

    public IEnumerator ProgressButton() {
        waitTime = 5f;
        countDown.text = waitTime.ToString();

        // The loop runs until 0.2 s past zero so the 0 digit stays visible briefly. The fill is
        // computed before the decrement: at 3.5 s left it is 0.7, and the label reads 4 after the
        // frame's time is subtracted.
        while(waitTime > -0.2f) {
            buttonProgress.fillAmount = waitTime / 5f;
            waitTime -= Time.deltaTime;

            if(waitTime > 4) {
                countDown.text = "5";
            }else if(waitTime > 3) {
                countDown.text = "4";
            }else if(waitTime > 2) {
                countDown.text = "3";
            }else if(waitTime > 1) {
                countDown.text = "2";
            }else if(waitTime > 0) {
                countDown.text = "1";
            }else if(waitTime > -1) {
                countDown.text = "0";
            }

            yield return null;
        }
        
        // If a rewarded video was shown, the automatic round end is skipped.
        if(GameManager.Instance.unityAds.showedRewardedVideo == false) {
            Hide();
            GameManager.Instance.GameOverCoroutine();
        }
    }

    public void Show() {
        // Activation, and with it the OnEnable countdown, starts 0.8 s after this call.
        Invoke("DelayedShow", 0.8f);
    }

    private void DelayedShow() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void ShowRewardedAd() {
        Debug.Log("yeap");
        GameManager.Instance.unityAds.ShowRewardedAd();
    }

    public void SkipAd() {
        GameManager.Instance.GameOverCoroutine();
    }
}
