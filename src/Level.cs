/*
 * Runs one level of a falling-ball game as a singleton: it stacks seven walls that each hold a
 * section of platforms, recycles them downward as the ball falls, rotates the level, and settles
 * every ball contact. BallPoints, BounceBall and Spawner forward their triggers and collisions
 * here, and Section.Init shares the spawn and gap counters. InstatiateObjects must run before
 * ResetObjects, which reuses its walls array.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    private static Level _instance;

    public BounceBall ball;
    public GameObject mainCamera;
    public GameObject sectionPrefab;
    public GameObject sectionsParent;
    public GameObject wallPrefab;
    public GameObject wallsParent;
    public GameObject[] walls;
    public GameObject finger;


    /// <summary>
    /// Incremented by Section.Init each time a section is laid out; OnSpawn compares it with
    /// sectionsPerLevel to stop recycling walls.
    /// </summary>
    public int spawnedSections = 0;
    public int passedSections = 0;
    /// <summary>
    /// Index of the most recent gap, written by Section.Init and read by the next section's Init.
    /// </summary>
    public int lastGapPosition = 0;
    public int sectionsPerLevel;
    /// <summary>
    /// Number of sections fallen through since the ball last touched a platform.
    /// </summary>
    public int comboStreak = 0;


    private Vector3 ballPosition;
    private Vector3 cameraPosition;
    private Quaternion levelRotation;
    private Platform losePlatform;
    public static Level Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        if (_instance == null)
            _instance = this;
    }

    void Start()
    {
        // Starting poses are cached so ResetObjects can restore them.
        ballPosition = ball.gameObject.transform.localPosition;
        cameraPosition = mainCamera.transform.localPosition;
        levelRotation = transform.rotation;
    }

    public void InstatiateObjects()
    {
        sectionsPerLevel = GameData.Instance.GetCurrentLevelSections();
        mainCamera.GetComponent<MainCamera>().ChangeColor();
        ColorHelper.Instance.ChangePlatformsColors();

        walls = new GameObject[7];

        // Walls start at y = -5 and step down 5.44 each, so the seventh sits at -37.64; only the
        // first gets a safe section.
        for(int i = 0; i < 7; i++)
        {

            var quaternion = Quaternion.Euler(-90, 0, 0);

            walls[i] = Instantiate(wallPrefab, new Vector3(0, lastWallY,0 ), quaternion, wallsParent.transform);
            walls[i].name = "Wall " + i;
            lastWallY -= 5.44f; //instanceHeight

            GameObject secParent = Instantiate(sectionPrefab, walls[i].transform);
            secParent.transform.rotation = Quaternion.Euler(0, -15, 0);
            secParent.transform.localPosition = new Vector3(0, 0, 1);
            secParent.name = "Section " + i;

            secParent.GetComponent<Section>().Init(i == 0);
            walls[i].GetComponent<Wall>().section = secParent.GetComponent<Section>();
        }

    }
    public void ResetObjects()
    {
        spawnedSections = 0;
        passedSections = 0;
        lastGapPosition = 0;
        comboStreak = 0;
        sectionsPerLevel = GameData.Instance.GetCurrentLevelSections();
        mainCamera.transform.localPosition = cameraPosition;
        mainCamera.GetComponent<MainCamera>().ChangeColor();
        ColorHelper.Instance.ChangePlatformsColors();

        ball.rigidBody.velocity = Vector3.zero;

        ball.gameObject.transform.localPosition = ballPosition;

        transform.rotation = levelRotation;
        
        // These must match the fields' initial values so reset walls land where InstatiateObjects
        // put them.
        lastWallY = -5f;
        lastSectionY = -4f;

        for(int i =0; i< 7;i++)
        {
            walls[i].transform.rotation = Quaternion.Euler(-90, 0, 0);

            walls[i].transform.localPosition = new Vector3(0, lastWallY, 0);
            lastWallY -= 5.44f;
            walls[i].GetComponent<Wall>().section.Init(i == 0);

        }

        ball.Enable(true);
    }

    public float GetOffsetRotations(float center)
    {
        return transform.rotation.eulerAngles.y - center;
    }
    public void Rotate(float posX, float offset)
    {
        Vector3 eulerAngles = transform.rotation.eulerAngles;
        eulerAngles.y = posX + offset;

        // The quaternion's y is the sine of half the yaw, so a yaw of 60 gives 0.5 and is applied,
        // while 90 gives about 0.71 and is ignored.
        if (Mathf.Abs(Quaternion.Euler(new Vector3(0, eulerAngles.y, 0)).y) < 0.55f)
            transform.rotation = Quaternion.Euler(new Vector3(0, eulerAngles.y, 0));
    }

    public void OnSpawn(Collision other)
    {
        if (other.gameObject.CompareTag("tube"))
        {
            // Moving a wall down 38.08, seven walls of 5.44 each, puts it below the lowest one, so
            // walls are reused instead of spawned.
            if (spawnedSections < sectionsPerLevel)
            {
                var newPos = other.gameObject.transform.localPosition;

                newPos.y -= 38.08f;
                other.gameObject.transform.localPosition = newPos;
            }
            if (spawnedSections <= sectionsPerLevel - 1)
            {
                other.gameObject.GetComponent<Wall>().section.Init();
            }
        }
    }

    private float lastWallY = -5f;
    private float lastSectionY = -4f;

    public void OnPlatformTrigger(Collider other)
    {
        var tempPlatform = other.gameObject.GetComponent<Platform>();

        ball.EnableTrail(false);

        // A combo of two or more sections passed without touching anything lets the ball smash
        // lose and warning platforms instead of dying.
        if (tempPlatform.IsLosePlatform())
        {
            if (comboStreak <= 1)
            {
                ball.splatter.Play();
                ball.Enable(false);

                // Kept so ResetAfterReward can make this platform safe after a rewarded continue.
                losePlatform = tempPlatform;
                GameManager.Instance.GameOver();

            }
            else
            {
                other.gameObject.SetActive(false);
                ball.rigidBody.velocity = new Vector3(0, ball.bounceVelocity, 0);
            }

        }else if (tempPlatform.IsWarningPlatform())
        {
            if (comboStreak <= 1)
            {
                // Without a combo, touching a warning platform turns it into a lose platform for
                // the next hit.
                tempPlatform.SetValue(0);
            }
            else
            {
                other.gameObject.SetActive(false);
            }
            
            ball.rigidBody.velocity = new Vector3(0, ball.bounceVelocity, 0);

        }
        else
        {
            ball.rigidBody.velocity = new Vector3(0, ball.bounceVelocity, 0);

        }
        comboStreak = 0;
    }

    public void OnPointTrigger(Collider other)
    {
        // Only counts while falling, so rising through the collider after a bounce scores nothing.
        if(ball.rigidBody.velocity.y < 0)
        {
            other.gameObject.SetActive(false);
            passedSections++;
            comboStreak = comboStreak + 1;
            ball.EnableTrail((comboStreak>1));
            // Score scales with the combo: with a level point of 5, the third section in a row
            // gives 15.
            GameData.Instance.IncrementScore((int)GameData.Instance.GetLevelPoint()*comboStreak, false);
            // Multiplying by 1f forces float division, so 3 of 12 sections gives 0.25.
            UIManager.Instance.UpdateLevelBar(1f* passedSections / sectionsPerLevel);

            Instance.CheckWin();
        }
    }


    public void CheckWin()
    {
        if(passedSections == sectionsPerLevel)
        {
            //finish game
            GameManager.Instance.WinGame();
        }
    }

    public void ResetAfterReward()
    {
        // Raises the ball 2 units above where it died; needs losePlatform to have been set by an
        // earlier game over.
        ball.gameObject.transform.localPosition = new Vector3(ball.gameObject.transform.localPosition.x, ball.gameObject.transform.localPosition.y +2, ball.gameObject.transform.localPosition.z);
        ball.Enable(true);
        losePlatform.SetValue(1);
      
    }

    public float GetCompletePercentage()
    {
        // Returns a 0 to 1 fraction: 6 of 24 gives 0.25.
        return passedSections * 1f / sectionsPerLevel;
    }
}
