/*
 * Runs the round lifecycle. Start prepares the level and menu, StartGame resets data and shows the
 * HUD, and GameOver or WinGame end a round. With ads enabled, a loss can route through the
 * keep-playing screen before GameOverCoroutine ends the round. isPlaying is the shared flag that
 * Tap checks before rotating the level.
 */
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour {
    private static GameManager _instance = null;
    public Level level;
    public UnityAds unityAds;
    public bool authEnabled = false;
    public bool adsEnabled = false;
    public bool isPlaying = false;

    void Awake() {
        // Only the first instance to wake becomes Instance; a later copy is not reachable through
        // it.
        if (_instance == null) {
            _instance = this;
        }

        SetQualitySettings();
    }

    void Start() {
        GameData.Instance.InitializeLevel();
        level.InstatiateObjects();
        UIManager.Instance.ShowMenu();
        UIManager.Instance.HideHUD();

        GameAnalyticsSDK.GameAnalytics.Initialize();

        if(authEnabled) {
            UIManager.Instance.ShowAuth();
        }

        unityAds.ShowBanner();
    }

    private void SetQualitySettings() {
        Debug.Log("ANDROID");
        QualitySettings.vSyncCount = 1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void StartGame() {
        GameData.Instance.ResetScore();
        GameData.Instance.InitializeLevel();
        GameData.Instance.UpdatePlaycount();
        UIManager.Instance.menu.Hide();
        UIManager.Instance.ShowHUD();
        UIManager.Instance.ResetLevelBar();
        Level.Instance.finger.SetActive(true);
        unityAds.showedRewardedVideo = false;
        isPlaying = true;

        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "game");
    }

    public void GameOver() {
        isPlaying = false;

        if(!adsEnabled) {
            // Invoke finds the method by its string name, so renaming GameOverCoroutine would
            // silently break this delayed call.
            Invoke("GameOverCoroutine", 1f);
        }else {
            CheckRewardedVideo();
        }
    }

    private void CheckRewardedVideo() {
        // The continue offer needs all three: no rewarded video yet this round, an ad ready, and
        // at least 10% of the level complete. For example, 0.08 complete goes straight to the
        // delayed game over.
        if(unityAds.showedRewardedVideo == false && unityAds.RewardedVideoReady() && level.GetCompletePercentage() >= 0.1f) {
		    UIManager.Instance.ShowKeepPlayingScreen();
        }else {
            Invoke("GameOverCoroutine", 1f);
        }
    }

    /// <summary>
    /// Despite its name this is a plain method, reached by the delayed Invoke or directly from the
    /// keep-playing screen's countdown and skip button.
    /// </summary>
    public void GameOverCoroutine() {
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "game", GameData.Instance.score);
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "lose_level", GameData.Instance.level);

        UIManager.Instance.ShowMenu();
        unityAds.ShowBanner();
        UIManager.Instance.HideHUD();
        level.ResetObjects();
        UIManager.Instance.HideKeepPlayingScreen();
        
        // An interstitial is shown only when no rewarded video was watched this round; StartGame
        // clears that flag.
        if(unityAds.showedRewardedVideo == false) {
            unityAds.ShowInterstitial();
        }
    }

    public void WinGame() {
        isPlaying = false;

        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "game", GameData.Instance.score);
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "win_level", GameData.Instance.level);

        StartCoroutine(WinGameCoroutine());
    }

    /// <summary>
    /// The 1.5 s wait keeps the finished level visible. ShowLevelComplete runs before
    /// CheckHighScore, so the panel compares the score with the stored best before it is checked.
    /// The level is incremented afterwards, so the panel shows the level just completed.
    /// </summary>
    IEnumerator WinGameCoroutine() {
        yield return new WaitForSeconds(1.5f);
        UIManager.Instance.ShowLevelComplete();
        GameData.Instance.CheckHighScore();
        UIManager.Instance.HideHUD();
        GameData.Instance.IncrementLevel();
        level.ResetObjects();
        level.ball.EnableTrail(false);
    }

    /// <summary>
    /// Continues the same round after a reward: the level is restored, isPlaying re-enables input,
    /// and the continue screen closes.
    /// </summary>
    public void PlayAfterReward() {
        level.ResetAfterReward();
        isPlaying = true;
        UIManager.Instance.HideKeepPlayingScreen();
    }

    public static GameManager Instance { get { return _instance; } }
}
