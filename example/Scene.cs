// The game's scene, built in code: the objects and components that the scripts' fields and
// GetComponent calls name, wired as those fields say, with plain values. Art is a blank placeholder.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in code when build index 0 is loaded: prefabs under an inactive root, the
/// ball, the camera with its spawner, the level, the game manager with its colour tables, and a
/// canvas holding every UI screen. Every object is made through Add, and components are attached
/// and their reference fields filled at once, because the engine holds back Awake and OnEnable
/// until Build returns and then wakes each root object with its children. ads and auth are read
/// only while Build runs, so they must be set before the scene is loaded.
/// </summary>
public static class Scene
{
    // GameManager's adsEnabled and authEnabled keep the code's default (off) unless a run turns them on.
    public static bool ads, auth;

    /// <summary>
    /// Parents under parent, or leaves a root object when parent is null, then sets the object's
    /// own active flag; an inactive object keeps its whole subtree out of activeInHierarchy.
    /// </summary>
    static GameObject Add(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent?.transform);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// The text defaults to empty, so only labels given text show anything before a script writes
    /// them.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        var t = Add(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, GameObject parent) => Add(name, parent).AddComponent<Image>();

    /// <summary>
    /// Passes each string, in order, through the helper's HTMLToColor, so the result has one colour
    /// per string given.
    /// </summary>
    static Color[] Colors(ColorHelper helper, params string[] html) => System.Array.ConvertAll(html, helper.HTMLToColor);

    public static void Build()
    {
        // Prefabs, under an inactive root as assets would be.
        var prefabs = Add("Prefabs", null, false);
        // Wall and Section sit under the inactive Prefabs root, so they never wake or update
        // themselves; copies made by Instantiate keep each object's own active flag and run once
        // placed under an active parent.
        var wall = Add("Wall", prefabs);
        wall.tag = "tube";
        wall.AddComponent<Wall>();
        wall.AddComponent<BoxCollider>();

        var section = Add("Section", prefabs).AddComponent<Section>();
        // One quad: four corners of the unit square in the x-z plane and two triangles sharing the
        // edge between corners 1 and 2; normals and uv stay zero-filled.
        var mesh = new Mesh {
            vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1) },
            normals = new Vector3[4], uv = new Vector2[4], triangles = new[] { 0, 1, 2, 2, 1, 3 }
        };
        section.platforms = new GameObject[5];
        // Five platforms, each turned 72 degrees more about y than the one before, so they share a
        // full turn: 0, 72, 144, 216 and 288.
        for (int i = 0; i < 5; i++)
        {
            var p = section.platforms[i] = Add("Platform " + i, section.gameObject);
            p.transform.localRotation = Quaternion.Euler(0, 72 * i, 0);
            p.AddComponent<MeshRenderer>();
            p.AddComponent<MeshFilter>().mesh = mesh;
            p.AddComponent<BoxCollider>();
            // Each platform owns a child tagged bonus with its own collider, which is also handed
            // to the platform's Platform script.
            var bonus = Add("Bonus", p);
            bonus.tag = "bonus";
            bonus.AddComponent<BoxCollider>();
            p.AddComponent<Platform>().bonus = bonus;
        }
        // The section's point collider is a sibling of the platforms, not a child of any one of
        // them.
        section.pointCollider = Add("Point", section.gameObject);
        section.pointCollider.AddComponent<BoxCollider>();

        var light = Add("Directional Light").AddComponent<Light>();

        var ball = Add("Ball");
        // Ball is a root object, so this local position is also its world position.
        ball.transform.localPosition = new Vector3(0, -2, 1.5f);
        // The Rigidbody is not kinematic, so the engine applies gravity to the ball every frame
        // from the first one.
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<CapsuleCollider>();
        ball.AddComponent<TrailRenderer>();
        var bounceBall = ball.AddComponent<BounceBall>();
        bounceBall.bounceVelocity = 6;
        // FireTrail starts inactive, while Splatter is active and carries the particle system.
        bounceBall.fireTrail = Add("FireTrail", ball, false);
        bounceBall.splatter = Add("Splatter", ball).AddComponent<ParticleSystem>();
        // Points is a child of the ball with its own collider, and its BallPoints refers back to
        // the ball's BounceBall.
        var points = Add("Points", ball);
        points.AddComponent<BoxCollider>();
        points.AddComponent<BallPoints>().ball = bounceBall;

        var camera = Add("Main Camera");
        camera.transform.localPosition = new Vector3(0, 2, 10);
        camera.AddComponent<Camera>();
        camera.AddComponent<MainCamera>();
        var follow = camera.AddComponent<CameraFollow>();
        follow.target = ball.transform;
        follow.offset = 4;
        // Spawner is a child of the camera, so it follows it: with the camera at (0, 2, 10) and no
        // rotation, its world position is (0, 12, 0).
        var spawner = Add("Spawner", camera);
        spawner.transform.localPosition = new Vector3(0, 10, -10);
        spawner.AddComponent<BoxCollider>();
        spawner.AddComponent<Spawner>();

        var canvas = Add("Canvas");
        var hud = Add("HUD", canvas).AddComponent<HUD>();
        hud.txtScore = Label("Score", hud.gameObject, "0");
        hud.txtSpeed = Label("Speed", hud.gameObject);
        var levelBar = hud.levelBar = Add("LevelBar", hud.gameObject).AddComponent<LevelBar>();
        levelBar.fillImage = Picture("Fill", levelBar.gameObject);
        levelBar.currentLevelText = Label("Current", levelBar.gameObject);
        levelBar.nextLevelText = Label("Next", levelBar.gameObject);
        levelBar.nextLevelUI = Picture("NextLevel", levelBar.gameObject).gameObject;
        // Finger is hidden at load; Level gets the object itself so it can show it.
        var finger = Add("Finger", hud.gameObject, false);
        finger.AddComponent<Image>();

        var levelObject = Add("Level");
        var level = levelObject.AddComponent<Level>();
        // Tap sits beside Level on the same object and is handed that Level.
        levelObject.AddComponent<Tap>().level = level;
        level.ball = bounceBall;
        level.mainCamera = camera;
        // Level gets the prefab objects themselves, still under the inactive Prefabs root, to copy
        // from.
        level.sectionPrefab = section.gameObject;
        level.wallPrefab = wall;
        // Walls is an empty child of Level, given to Level as the parent for walls.
        level.wallsParent = Add("Walls", levelObject);
        level.finger = finger;

        var manager = Add("GameManager");
        var colors = manager.AddComponent<ColorHelper>();
        // The tables hold five, seven, two, seven and seven colours, in the order written.
        colors.colors = Colors(colors, "#E74C3C", "#3498DB", "#2ECC71", "#F1C40F", "#9B59B6");
        colors.backgroundColors = Colors(colors, "#1ABC9C", "#34495E", "#8E44AD", "#2C3E50", "#D35400", "#16A085", "#7F8C8D");
        colors.enemyColors = Colors(colors, "#C0392B", "#E67E22");
        colors.okColors = Colors(colors, "#2ECC71", "#27AE60", "#3498DB", "#2980B9", "#1ABC9C", "#16A085", "#9B59B6");
        colors.loseColors = Colors(colors, "#E74C3C", "#C0392B", "#E74C3C", "#C0392B", "#E74C3C", "#C0392B", "#E74C3C");
        // Only material2 gets a colour here; the other two keep the default Color.
        colors.material0 = new Material();
        colors.material1 = new Material();
        colors.material2 = new Material { color = colors.HTMLToColor("#F1C40F") };
        // Awake and OnEnable run in the order components were added, so ColorHelper, GameData and
        // UnityAds wake before GameManager on this object.
        manager.AddComponent<GameData>();
        var unityAds = manager.AddComponent<UnityAds>();
        unityAds.interstitialFrequency = 2;
        var gameManager = manager.AddComponent<GameManager>();
        gameManager.level = level;
        gameManager.unityAds = unityAds;
        // The run's flags are copied here, so changing Scene.ads or Scene.auth after loading has
        // no effect on this scene.
        gameManager.adsEnabled = ads;
        gameManager.authEnabled = auth;

        // UIManager sits on the canvas itself and is given the canvas object as well.
        var ui = canvas.AddComponent<UIManager>();
        ui.canvas = canvas;
        ui.hud = hud;
        ui.menu = Add("Menu", canvas).AddComponent<Menu>();
        ui.menu.btnPlay = Add("Play", ui.menu.gameObject);
        ui.menu.txtHighScore = Label("HighScore", ui.menu.gameObject);
        ui.menu.txtLevel = Label("Level", ui.menu.gameObject);

        // LevelComplete is created inactive, and its new high score label is also turned off on
        // its own, so showing the screen leaves that label hidden until a script turns it on.
        ui.levelComplete = Add("LevelComplete", canvas, false).AddComponent<LevelComplete>();
        ui.levelComplete.txtScore = Label("Score", ui.levelComplete.gameObject);
        ui.levelComplete.txtLevel = Label("Level", ui.levelComplete.gameObject);
        ui.levelComplete.lblNewHighscore = Label("NewHighscore", ui.levelComplete.gameObject, "New high score!").gameObject;
        ui.levelComplete.lblNewHighscore.SetActive(false);

        // The keep-playing and Auth screens start hidden; Menu, Stars and HUD start shown.
        var keepPlaying = ui.keepPlayingScreen = Add("KeepPlaying", canvas, false).AddComponent<KeepPlayingScreen>();
        keepPlaying.txtScore = Label("Score", keepPlaying.gameObject);
        keepPlaying.buttonProgressBackground = Picture("ProgressBackground", keepPlaying.gameObject);
        keepPlaying.buttonProgressDisabled = Picture("ProgressDisabled", keepPlaying.gameObject);
        keepPlaying.buttonProgress = Picture("Progress", keepPlaying.gameObject);
        keepPlaying.videoImage = Picture("Video", keepPlaying.gameObject);
        keepPlaying.countDown = Label("CountDown", keepPlaying.gameObject);

        ui.auth = Add("Auth", canvas, false).AddComponent<Auth>();
        ui.auth.txtPassword = Label("Password", ui.auth.gameObject);

        ui.starsUI = Add("Stars", canvas).AddComponent<StarsUI>();
        ui.starsUI.image = Picture("Icon", ui.starsUI.gameObject);
        ui.starsUI.text = Label("Count", ui.starsUI.gameObject);

        // The PointAnimation object stays active under its Points parent on the canvas and is
        // given to UIManager as pointAnimation, with that parent as pointAnimationParent.
        ui.pointAnimationParent = Add("Points", canvas);
        ui.pointAnimation = Add("PointAnimation", ui.pointAnimationParent);
        ui.pointAnimation.AddComponent<PointAnimation>().txtScorePoint = Label("Text", ui.pointAnimation);

        // Debug holds ResetScene and FPSDisplay; ResetScene gets the label starting as VSync On,
        // the frame rate label and the scene's light.
        var debug = Add("Debug", canvas).AddComponent<ResetScene>();
        debug.vsyncText = Label("VSync", debug.gameObject, "VSync On");
        debug.frameRateText = Label("FrameRate", debug.gameObject);
        debug.directionalLight = light;
        debug.gameObject.AddComponent<FPSDisplay>();
    }
}
