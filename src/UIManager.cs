/*
 * Central access point for the UI: other scripts reach it through the static Instance, and it
 * forwards calls to the menu, HUD, level-complete, keep-playing, auth and stars panels. At start
 * it builds a pool of ten score popups and gives each score event to the first inactive one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
    private static UIManager _instance = null;
    public GameObject canvas;
    public Menu menu;
    public HUD hud;
    public LevelComplete levelComplete;
    public KeepPlayingScreen keepPlayingScreen;
    public Auth auth;
    public Text txtScorePoint;
    public float txtScorePointY;
    public Text txtBuild;
    public GameObject pointAnimation;
    public GameObject[] pointAnimationsPool;
    public GameObject pointAnimationParent;
    public StarsUI starsUI;

    void Awake() {
        if (_instance == null) {
            _instance = this;
        }
    }

    void Start() {
        // Any array assigned in the Inspector is replaced here.
        pointAnimationsPool = new GameObject[10];

        for(int i=0; i < 10; i++) {
            // The template is deactivated before cloning, so every copy starts inactive and counts
            // as free in ShowScorePoint.
            pointAnimation.SetActive(false);
            pointAnimationsPool[i] = Instantiate(pointAnimation, pointAnimationParent.transform);
        }
    }

    public void ShowMenu() {
        menu.Show();
    }

    public void ShowHUD() {
        hud.Show();
        // Showing the HUD also refreshes the current and next level labels.
        UpdateLevel();
    }

    public void HideHUD() {
        hud.Hide();
    }

    public void ShowAuth() {
        auth.Show();
    }

    public void ShowLevelComplete() {
        levelComplete.Show();
    }

    public void UpdateScore() {
        hud.UpdateScore();
    }

    public void UpdateLevel() {
        hud.UpdateLevel();
    } 

    public void UpdateStars() {
        starsUI.UpdateStars();
    }

    public void UpdateLevelBar(float val) {
        hud.UpdateLevelBar(val);
    }

    public void ResetLevelBar() {
        hud.ResetLevelBar();
    }

    public void UpdateSpeed(float val) {
        hud.UpdateSpeed(val);
    }

    public void ShowKeepPlayingScreen() {
        keepPlayingScreen.Show();   
    }

    public void HideKeepPlayingScreen() {
        keepPlayingScreen.Hide();
    }

    public void ShowScorePoint(int val, bool bonus) {
        // The first inactive popup is used. If all ten are still animating, this score event shows
        // no popup.
        for(int i=0; i < pointAnimationsPool.Length; i++) {
            if(pointAnimationsPool[i].activeSelf == false) {
                pointAnimationsPool[i].SetActive(true);
                pointAnimationsPool[i].GetComponent<PointAnimation>().ShowScorePoint(val, bonus);
                break;
            }
        }
    }

    public static UIManager Instance { get { return _instance; } }
}
