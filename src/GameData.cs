/*
 * Holds the player's score, level, stars and play count and exposes the current level's settings,
 * persisting level, stars and high score in PlayerPrefs. The first instance to wake becomes the
 * shared Instance. InitializeLevel must run before any level-data getter, since it loads the level
 * table from the "levels" JSON resource and restores saved progress. Score, star and level changes
 * notify UIManager where shown.
 */
using UnityEngine;


public class GameData : MonoBehaviour {
    

    private static GameData _instance;

    public int score;
    public int level;
    public int stars;
    public int playCount;
    private LevelData[] levels;

    public static GameData Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        // Later instances leave the existing Instance in place and are not destroyed.
        if (_instance == null)
        {
            _instance = this;
        }
    }

    public void InitializeLevel()
    {

        TextAsset file = Resources.Load("levels", typeof(TextAsset)) as TextAsset;
        LevelSettings levelSettings = JsonUtility.FromJson<LevelSettings>(file.text);
        levels = levelSettings.levels;



        // A missing key means a fresh player, so progress starts at level 1 with 0 stars.
        if (PlayerPrefs.HasKey("level"))
        {
            level = PlayerPrefs.GetInt("level");
        }
        else
        {
            level = 1;
        }

        if (PlayerPrefs.HasKey("stars"))
        {
            stars = PlayerPrefs.GetInt("stars");
        }
        else
        {
            stars = 0;
        }

        UIManager.Instance.UpdateStars();
    }

    public void ResetScore()
    {
        score = 0;
        UIManager.Instance.UpdateScore();
    }

    public void IncrementScore(int increment,bool bonus)
    {
        // Points are ignored outside active play.
        if (GameManager.Instance.isPlaying)
        {
            score = score + increment;
            UIManager.Instance.ShowScorePoint(increment,bonus);
            UIManager.Instance.UpdateScore();
        }
    }

    public int GetCurrentLevelSections(){
        return GetCurrentLevelData().sectionsPerLevel;
    }

    public float GetCurrentLevelProbabilityGapLose(){
        return GetCurrentLevelData().probabilityGapLose;
    }

     public float GetCurrentLevelProbabilityYellow(){
        return GetCurrentLevelData().probabilityYellow;
    }

    public float GetLevelPoint(){
        return level;
    }

    public int GetCurrentLevelColor(){
        // Colours cycle through 7 values: level 1 gives 0, level 8 gives 0 again.
        return (level-1) % 7;
    }

    public void IncrementLevel(){
        level = level + 1;
        PlayerPrefs.SetInt("level", level);
    }

    public void IncrementStars(){
        stars = stars + 1;
        PlayerPrefs.SetInt("stars", stars);
        UIManager.Instance.UpdateStars();
    }


    public void ClearPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    public void CheckHighScore()
    {
        // A missing stored high score counts as 0, so any positive score is saved.
        if (score > GetHighScoreFromPrefs())
        {
            PlayerPrefs.SetInt("highscore", score);
        }
    }

    private int GetHighScoreFromPrefs()
    {
        if (PlayerPrefs.HasKey("highscore"))
        {
            return PlayerPrefs.GetInt("highscore");
        }
        else
        {
            return 0;
        }
    }

    public int GetHighScore()
    {
        return PlayerPrefs.GetInt("highscore");
    }

    public LevelData GetCurrentLevelData()
    {
        // The level is used directly as the index, so with 5 entries level 4 reads levels[4] and
        // level 5 falls back to levels[0].
        if(level >= levels.Length){
            return levels[0];
        }
        return levels[level];
    }

    public void UpdatePlaycount(){
        // Kept only in memory; it resets with this object.
        playCount = playCount+1;
    }

    public int GetPlayCount(){
        return playCount;
    }
}
