/*
 * Drives the whole game through the scene loader and the text command interpreter `Program.Do`,
 * then checks scene objects by their hierarchy path and checks the console output. `Load` and `Do`
 * both run through `Log`, which captures everything written to the console, so a test can look for
 * analytics, banner and ad lines in the string a step returns. The saved progress,
 * `Time.timeScale`, the `Scene` flags and the scene table are shared static state. That is why the
 * assembly turns off parallel test runs and the constructor resets them before each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh scene and cleared saved progress, and plays through the start
// program's commands as a player would.
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one. Time scale
    /// and target frame rate go back to their defaults, so a test that froze time, slowed it or
    /// capped the frame rate cannot change the timing of the next test.
    /// </summary>
    public JobTests()
    {
        // Saved progress must be cleared before `Load`, because the scene reads level, stars and
        // high score while it starts. Without this, one test's progress would show up in the next
        // test's menu.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Application.targetFrameRate = -1;
        Load();
    }

    /// <summary>
    /// The `Scene` flags are static and are read by `Scene.Build`, so they must be set before the
    /// load. Slot 0 of the scene table is replaced so `LoadScene(0)` builds the test scene. One
    /// frame is then advanced so the load has taken effect before anything is checked. The returned
    /// log holds whatever start-up printed.
    /// </summary>
    static string Load(bool ads = false, bool auth = false)
    {
        Scene.ads = ads;
        Scene.auth = auth;
        SceneManager.scenes[0] = Scene.Build;
        return Log(() => { SceneManager.LoadScene(0); Engine.Frames(1); });
    }

    /// <summary>
    /// Runs each command in order inside a single capture, so the output of every line comes back
    /// as one string, for example a trigger followed by a wait.
    /// </summary>
    static string Do(params string[] lines) => Log(() => { foreach (var line in lines) Program.Do(line); });

    /// <summary>
    /// Swaps the console writer for a `StringWriter` and puts the old writer back in `finally`, so
    /// a failing action cannot leave later output going into a writer nobody reads.
    /// </summary>
    static string Log(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>
    /// `GameObject.Find` only returns active objects, so a null here means the object is hidden or
    /// missing. Many assertions depend on that, for example a menu being gone.
    /// </summary>
    static GameObject Get(string path) => GameObject.Find(path);
    static string Text(string path) => Get(path).GetComponent<Text>().text;
    /// <summary>
    /// Wall and section share one number in the hierarchy: wall 2, platform 3 gives
    /// "Level/Walls/Wall 2/Section 2/Platform 3".
    /// </summary>
    static string Platform(int wall, int i) => $"Level/Walls/Wall {wall}/Section {wall}/Platform {i}";
    /// <summary>
    /// Looks at slots 0 to 4 and keeps the ones whose platform is currently active.
    /// </summary>
    static int[] ActivePlatforms(int wall) => Enumerable.Range(0, 5).Where(i => Get(Platform(wall, i)) != null).ToArray();
    /// <summary>
    /// Finds the first active platform on the wall whose value is 0. The `?.` skips inactive slots.
    /// `First` throws if the wall has no such platform.
    /// </summary>
    static string RedPlatform(int wall) => Enumerable.Range(0, 5).Select(i => Platform(wall, i)).First(p => Get(p)?.GetComponent<Platform>().value == 0);
    /// <summary>
    /// Euler angles come back in the range 0 to 360, so turning 60 degrees the other way reads as
    /// 300, not -60.
    /// </summary>
    static float LevelY() => Level.Instance.transform.rotation.eulerAngles.y;
    static BounceBall Ball => Level.Instance.ball;

    static void Play() => Do("click Canvas/Menu OnBtnPlayClick", "wait 0.1");

    /// <summary>
    /// Rings map onto seven reused walls through `ring % 7`. From ring 7 on, the spawner first
    /// collides with that wall to move it down, then the ball's point trigger fires. For example,
    /// ring 9 uses wall 2 and first sends the spawner collision. Both logs are returned together.
    /// </summary>
    static string Pass(int ring)
    {
        int wall = ring % 7;
        var spawn = ring >= 7 ? Do($"collide \"Main Camera/Spawner\" \"Level/Walls/Wall {wall}\"") : "";
        return spawn + Do($"trigger Ball/Points \"Level/Walls/Wall {wall}/Section {wall}/Point\"");
    }

    /// <summary>
    /// Landing on a platform of value 0 ends the run. The 1.1 s wait lets the game-over sequence
    /// finish before the caller checks anything.
    /// </summary>
    static string Die(int wall = 1) => Do($"trigger Ball \"{RedPlatform(wall)}\"", "wait 1.1");

    [Fact]
    public void Start_loads_levels_and_progress_and_builds_the_tower()
    {
        Assert.Contains("GameAnalytics: initialized", Load());
        Assert.Equal(10, Level.Instance.sectionsPerLevel);
        Assert.Equal("1", Text("Canvas/Menu/Level"));
        Assert.Equal("0", Text("Canvas/Menu/HighScore"));
        Assert.Equal("0", Text("Canvas/Stars/Count"));
        Assert.Null(Get("Canvas/HUD"));
        Assert.Null(Get("Canvas/Auth"));
        Assert.NotNull(Get("Level/Walls/Wall 6/Section 6/Point"));
        // On a fresh tower, the first wall has only its middle platform active.
        Assert.Equal(new[] { 2 }, ActivePlatforms(0));
        var colors = ColorHelper.Instance;
        Assert.Equal(colors.backgroundColors[1], Get("Main Camera").GetComponent<Camera>().backgroundColor);
        Assert.Equal(colors.okColors[1], colors.material1.color);
        Assert.Equal(colors.loseColors[1], colors.material0.color);
    }

    [Fact]
    public void Play_shows_the_hud_and_starts_the_run()
    {
        Assert.Contains("GameAnalytics: Start game", Do("click Canvas/Menu OnBtnPlayClick"));
        Assert.Null(Get("Canvas/Menu"));
        Assert.Equal("0", Text("Canvas/HUD/Score"));
        Assert.Equal("1", Text("Canvas/HUD/LevelBar/Current"));
        Assert.Equal("2", Text("Canvas/HUD/LevelBar/Next"));
        Assert.Equal(0, Get("Canvas/HUD/LevelBar/Fill").GetComponent<Image>().fillAmount);
        Assert.NotNull(Get("Canvas/HUD/Finger"));
        Assert.True(GameManager.Instance.isPlaying);
    }

    [Fact]
    public void Dragging_turns_the_tower_and_a_release_ends_the_drag()
    {
        Play();
        Do("tap 540 300", "drag 690 300");
        Assert.Null(Get("Canvas/HUD/Finger"));
        Assert.Equal(50, LevelY(), 1);
        Do("release", "tap 600 300");
        Assert.Equal(50, LevelY(), 1);
        Do("drag 630 300");
        Assert.Equal(60, LevelY(), 1);
    }

    [Fact]
    public void Turning_stops_at_the_limit_and_ignores_the_upper_screen()
    {
        Play();
        Do("tap 540 300", "drag 840 300");
        Assert.Equal(0, LevelY(), 1);
        Do("drag 360 300");
        Assert.Equal(300, LevelY(), 1);
        Do("release", "tap 540 1000", "drag 690 1000");
        Assert.Equal(300, LevelY(), 1);
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(2, 0)]
    [InlineData(2, 2)]
    [InlineData(0, 0)]
    [InlineData(0, 2)]
    public void Landing_on_a_platform_bounces_breaks_or_ends_the_run(int value, int combo)
    {
        // The expected results are worked out from value and combo. (0,0) kills the ball: no
        // bounce, the run ends and the ball is hidden. Any combo breaks the platform, so it goes
        // inactive even when its value is 0. (2,0) bounces and drops the platform's value to 0.
        // (1,0) bounces and leaves it at 1. Every case resets the combo to 0.
        Play();
        var platform = Get(Platform(0, 2)).GetComponent<Platform>();
        platform.SetValue(value);
        Level.Instance.comboStreak = combo;
        Do($"trigger Ball \"{Platform(0, 2)}\"");
        bool dies = value == 0 && combo == 0;
        Assert.Equal(!dies, Ball.rigidBody.velocity.y == Ball.bounceVelocity);
        Assert.Equal(!dies, GameManager.Instance.isPlaying);
        Assert.Equal(!dies, Ball.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(combo == 0, platform.gameObject.activeSelf);
        Assert.Equal(value == 2 && combo == 0 ? 0 : value, platform.value);
        Assert.Equal(0, Level.Instance.comboStreak);
    }

    [Fact]
    public void Falling_through_rings_scores_level_times_combo()
    {
        // Each ring scores level × combo. Ring 1 gives 1 × 1 and ring 2 gives 1 × 2, for 3 in
        // total. One of ten sections fills the bar to 0.1. The fire trail appears only after the
        // second ring in a row.
        Play();
        Pass(1);
        Do("wait 0.3");
        Assert.Equal("1", Text("Canvas/HUD/Score"));
        Assert.Equal("+1", Text("Canvas/Points/PointAnimation(Clone)/Text"));
        Assert.Equal(0.1f, Get("Canvas/HUD/LevelBar/Fill").GetComponent<Image>().fillAmount, 3);
        Assert.Null(Get("Level/Walls/Wall 1/Section 1/Point"));
        Assert.Null(Get("Ball/FireTrail"));
        Pass(2);
        Do("wait 0.3");
        Assert.Equal("3", Text("Canvas/HUD/Score"));
        Assert.NotNull(Get("Ball/FireTrail"));
    }

    [Fact]
    public void Rings_score_nothing_while_the_ball_rises()
    {
        // The bounce sends the ball upward, so the ring's point trigger is ignored: the score
        // stays 0 and the point object stays in place.
        Play();
        Do($"trigger Ball \"{Platform(0, 2)}\"");
        Pass(1);
        Assert.Equal(0, GameData.Instance.score);
        Assert.NotNull(Get("Level/Walls/Wall 1/Section 1/Point"));
    }

    [Fact]
    public void A_bonus_star_scores_the_level_and_is_saved()
    {
        // Collecting the bonus adds the level number (1) to the score with an enlarged popup,
        // raises the star count and saves it at once under "stars".
        Play();
        Get(Platform(0, 2)).GetComponent<Platform>().bonus.SetActive(true);
        Do($"trigger Ball \"{Platform(0, 2)}/Bonus\"", "wait 0.1");
        Assert.Equal("1", Text("Canvas/HUD/Score"));
        Assert.Equal("+1", Text("Canvas/Points/PointAnimation(Clone)/Text"));
        Assert.Equal(70, Get("Canvas/Points/PointAnimation(Clone)/Text").GetComponent<Text>().fontSize);
        Assert.Equal("1", Text("Canvas/Stars/Count"));
        Assert.Equal(1, PlayerPrefs.GetInt("stars"));
        Assert.Null(Get(Platform(0, 2) + "/Bonus"));
    }

    [Fact]
    public void The_spawner_moves_walls_down_until_the_level_sections_are_dealt()
    {
        // Each collision should lower a wall by 7 × 5.44 = 38.08 under its spacing, so wall 0 goes
        // from -5 to -43.08. With ten sections per level and seven walls already built, only three
        // more can be dealt. The fourth collision leaves wall 3 at -21.32, and the dealt count
        // stops at 10.
        Play();
        for (int i = 0; i < 4; i++) Do($"collide \"Main Camera/Spawner\" \"Level/Walls/Wall {i}\"");
        for (int i = 0; i < 4; i++)
            Assert.Equal(-5 - 5.44f * i - (i < 3 ? 38.08f : 0), Get($"Level/Walls/Wall {i}").transform.localPosition.y, 3);
        Assert.Equal(10, Level.Instance.spawnedSections);
    }

    [Fact]
    public void The_camera_follows_the_ball_down_but_never_up()
    {
        // The camera sits 4 units above the ball once it has fallen. After a bounce the ball
        // climbs above that mark, but the camera keeps its lowest height.
        Play();
        Do("wait 1");
        var camera = Get("Main Camera").transform;
        Assert.Equal(Ball.transform.localPosition.y + 4, camera.localPosition.y, 3);
        Assert.True(camera.localPosition.y < 0);
        var low = camera.localPosition.y;
        Do($"trigger Ball \"{Platform(0, 2)}\"", "wait 0.3");
        Assert.True(Ball.transform.localPosition.y + 4 > low);
        Assert.Equal(low, camera.localPosition.y);
    }

    [Fact]
    public void Game_over_without_ads_brings_back_the_menu_and_resets_the_tower()
    {
        // The drag, the scored ring and the death check that game over resets everything: the
        // rotation goes back to 0, the ball to -2, the camera to 2, and the used point comes back.
        // Losing does not write a high score even after a ring was scored.
        Play();
        Do("tap 540 300", "drag 600 300", "release");
        Pass(1);
        var log = Do($"trigger Ball \"{RedPlatform(2)}\"", "wait 1.05");
        Assert.NotNull(Get("Canvas/Menu"));
        Assert.Null(Get("Canvas/HUD"));
        Assert.Contains("GameAnalytics: Complete game 1", log);
        Assert.Contains("GameAnalytics: Complete lose_level 1", log);
        Assert.Equal(0, LevelY(), 1);
        Assert.Equal(-2, Ball.transform.localPosition.y, 1);
        Assert.Equal(2, Get("Main Camera").transform.localPosition.y, 1);
        Assert.NotNull(Get("Level/Walls/Wall 1/Section 1/Point"));
        Assert.False(PlayerPrefs.HasKey("highscore"));
    }

    [Fact]
    public void With_ads_a_video_continues_the_run_once()
    {
        // Passing ring 1 reaches the tenth of the level that a continue needs. The offer shows
        // between 0.7 s and 0.9 s after the hit. Its countdown starts at 5, and after 2 s it reads
        // 3, with the progress fill between 0.5 and 0.65.
        Load(ads: true);
        Play();
        Pass(1);
        var red = RedPlatform(2);
        Do($"trigger Ball \"{red}\"", "wait 0.7");
        Assert.Null(Get("Canvas/KeepPlaying"));
        Do("wait 0.2");
        Assert.Equal("5", Text("Canvas/KeepPlaying/CountDown"));
        Do("wait 2");
        Assert.Equal("3", Text("Canvas/KeepPlaying/CountDown"));
        Assert.InRange(Get("Canvas/KeepPlaying/Progress").GetComponent<Image>().fillAmount, 0.5f, 0.65f);
        var y = Ball.transform.localPosition.y;
        // Watching the video lifts the ball 2 units, turns the deadly platform safe (value 1) and
        // keeps the score. A second death in the same run gets no offer. A new run offers the
        // continue again.
        Assert.Contains("Ad: rewardedVideo", Do("click Canvas/KeepPlaying ShowRewardedAd"));
        Assert.Null(Get("Canvas/KeepPlaying"));
        Assert.True(GameManager.Instance.isPlaying);
        Assert.Equal(y + 2, Ball.transform.localPosition.y, 3);
        Assert.Equal(1, Get(red).GetComponent<Platform>().value);
        Assert.Equal(1, GameData.Instance.score);
        Die(3);
        Assert.Null(Get("Canvas/KeepPlaying"));
        Assert.NotNull(Get("Canvas/Menu"));
        Play();
        Pass(1);
        Die(2);
        Assert.NotNull(Get("Canvas/KeepPlaying"));
    }

    [Fact]
    public void No_continue_is_offered_below_ten_percent_of_the_level()
    {
        // Dying on wall 1 before any ring means no progress through the level, so the menu comes
        // straight back without an offer.
        Load(ads: true);
        Play();
        Die();
        Assert.Null(Get("Canvas/KeepPlaying"));
        Assert.NotNull(Get("Canvas/Menu"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Skipping_the_video_or_its_countdown_ending_is_game_over_once(bool skip)
    {
        Load(ads: true);
        Play();
        Pass(1);
        Die(2);
        Assert.NotNull(Get("Canvas/KeepPlaying"));
        // Both paths, skipping the video or letting the countdown run out during the 6 s wait,
        // must log the lose event exactly once.
        var log = skip ? Do("click Canvas/KeepPlaying SkipAd", "wait 6") : Do("wait 6");
        Assert.Single(Regex.Matches(log, "Complete lose_level"));
        Assert.NotNull(Get("Canvas/Menu"));
        Assert.Null(Get("Canvas/KeepPlaying"));
    }

    [Fact]
    public void With_ads_a_banner_shows_and_an_interstitial_every_second_play_above_level_two()
    {
        // From level 3, the banner shows on load and after each death. The video interstitial is
        // counted across plays and shows only on the second death.
        PlayerPrefs.SetInt("level", 3);
        Assert.Contains("Banner: banner", Load(ads: true));
        for (int play = 1; play <= 2; play++)
        {
            Play();
            var log = Die();
            Assert.Contains("Banner: banner", log);
            Assert.Equal(play == 2, log.Contains("Ad: video"));
        }
    }

    [Fact]
    public void No_interstitial_at_level_two_or_after_a_rewarded_video()
    {
        // At level 2 no interstitial shows even on the second play. At level 3 the second play
        // dies once (after two rings, past a tenth), continues through the rewarded video and then
        // dies for good. That final death, although it is the second play, gets no interstitial.
        PlayerPrefs.SetInt("level", 2);
        Load(ads: true);
        Play();
        Die();
        Play();
        Assert.DoesNotContain("Ad: video", Die());
        PlayerPrefs.SetInt("level", 3);
        Load(ads: true);
        Play();
        Die();
        Play();
        Pass(1);
        Do($"trigger Ball \"{Platform(0, 2)}\"", "wait 1");
        Pass(2);
        Die(3);
        Do("click Canvas/KeepPlaying ShowRewardedAd");
        Assert.DoesNotContain("Ad: video", Die(4));
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(100, false)]
    public void Winning_a_level_shows_the_score_and_saves_progress(int highScore, bool beaten)
    {
        // Ten rings fall in a row without a bounce, so the combo climbs from 1 to 10 and the score
        // is 1 + 2 + … + 10 = 55 at level 1. The completion panel appears between 1.4 s and 1.7 s
        // after the last ring. The saved high score becomes the larger of 55 and the old value,
        // and the level saved becomes 2.
        if (highScore > 0) PlayerPrefs.SetInt("highscore", highScore);
        Play();
        Pass(0);
        Do("wait 0.2");
        var log = string.Concat(Enumerable.Range(1, 9).Select(Pass));
        Assert.Contains("GameAnalytics: Complete win_level 1", log);
        Do("wait 1.4");
        Assert.Null(Get("Canvas/LevelComplete"));
        Do("wait 0.3");
        Assert.Equal("55", Text("Canvas/LevelComplete/Score"));
        Assert.Equal("1", Text("Canvas/LevelComplete/Level"));
        Assert.Equal(beaten, Get("Canvas/LevelComplete/NewHighscore") != null);
        Assert.Equal(Math.Max(55, highScore), PlayerPrefs.GetInt("highscore"));
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Assert.Null(Get("Ball/FireTrail"));
        Do("click Canvas/LevelComplete OnBtnPlayClick");
        Assert.Null(Get("Canvas/LevelComplete"));
        Assert.Equal("2", Text("Canvas/HUD/LevelBar/Current"));
    }

    [Theory]
    [InlineData(6, 25)]
    [InlineData(7, 30)]
    public void Levels_past_the_last_fall_back_to_the_first_entry(int level, int sections)
    {
        // Saved levels 6 and 7 load 25 and 30 sections per level.
        PlayerPrefs.SetInt("level", level);
        Load();
        Assert.Equal(sections, Level.Instance.sectionsPerLevel);
    }

    [Fact]
    public void A_wrong_or_empty_password_keeps_the_gate()
    {
        Load(auth: true);
        Assert.NotNull(Get("Canvas/Auth"));
        Do("type Canvas/Auth/Password wrong", "click Canvas/Auth OnClick");
        Assert.NotNull(Get("Canvas/Auth"));
        // A "type" command with no text leaves the password field empty. An empty password also
        // keeps the gate shown.
        Do("type Canvas/Auth/Password", "click Canvas/Auth OnClick");
        Assert.NotNull(Get("Canvas/Auth"));
    }

    [Fact]
    public void The_debug_panel_reloads_freezes_and_toggles()
    {
        // Reset reloads the scene. Unity's overloaded `==` reports the destroyed old manager as
        // null, and the new menu reads back level 3 from the saved progress. Each toggle is
        // clicked twice to check that it switches and then switches back.
        PlayerPrefs.SetInt("level", 3);
        var old = GameManager.Instance;
        Do("click Canvas/Debug Reset", "wait 0.1");
        Assert.True(old == null);
        Assert.NotSame(old, GameManager.Instance);
        Assert.Equal("3", Text("Canvas/Menu/Level"));
        Do("click Canvas/Debug Freeze");
        Assert.Equal(0, Time.timeScale);
        Do("click Canvas/Debug Freeze");
        Assert.Equal(1, Time.timeScale);
        Do("click Canvas/Debug ToogleVSync");
        Assert.Equal("VSync Off", Text("Canvas/Debug/VSync"));
        Do("click Canvas/Debug ToogleVSync");
        Assert.Equal("VSync On", Text("Canvas/Debug/VSync"));
        Do("click Canvas/Debug ToogleFrameRate");
        Assert.Equal("60", Text("Canvas/Debug/FrameRate"));
        Do("click Canvas/Debug ToogleFrameRate");
        Assert.Equal("300", Text("Canvas/Debug/FrameRate"));
        Do("click Canvas/Debug ToogleLight");
        Assert.Null(Get("Directional Light"));
        Do("click Canvas/Debug ToogleLight");
        Assert.NotNull(Get("Directional Light"));
    }

    [Fact]
    public void The_fps_readout_shows_at_the_top_right()
    {
        // After 2 s of frames the "show" command prints the on-screen readout: its text, anchor
        // and size.
        Assert.Contains("GUI: 60 fps (UpperRight, 38)", Do("wait 2", "show"));
    }

    [Fact]
    public void The_camera_flashes_grey_and_back_in_the_level_colour()
    {
        // At level 2 the camera background takes that level's colour. A flash moves the green
        // channel to 0xBC after 0.1 s and back to the level colour by 0.35 s.
        PlayerPrefs.SetInt("level", 2);
        Load();
        var camera = Get("Main Camera").GetComponent<Camera>();
        var background = ColorHelper.Instance.backgroundColors[2];
        Assert.Equal(background, camera.backgroundColor);
        Get("Main Camera").GetComponent<MainCamera>().Flash();
        Do("wait 0.1");
        Assert.Equal(0xBC / 255f, camera.backgroundColor.g, 3);
        Do("wait 0.25");
        Assert.Equal(background.g, camera.backgroundColor.g, 3);
    }

    [Fact]
    public void A_shattered_platform_falls_apart_in_slow_motion()
    {
        // Splitting the mesh hides the platform, spawns triangle pieces and slows time to 0.2.
        // After 245 frames, time is back to 1 and the platform is inactive. After 10 more seconds
        // the pieces are gone.
        var platform = Get(Platform(0, 2)).GetComponent<Platform>();
        platform.StartCoroutine(platform.SplitMesh());
        Assert.NotNull(Get("Triangle 1"));
        Assert.Null(Get("Triangle 2"));
        Assert.False(platform.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(0.2f, Time.timeScale);
        Engine.Frames(245);
        Assert.Equal(1, Time.timeScale);
        Assert.False(platform.gameObject.activeSelf);
        Do("wait 10");
        Assert.Null(Get("Triangle 1"));
    }

    [Fact]
    public void The_finish_ring_is_safe_but_for_its_middle_gap()
    {
        // The last section keeps the middle slot (2) empty as its gap and makes the other four
        // platforms safe with value 1.
        Get("Level/Walls/Wall 1/Section 1").GetComponent<Section>().InitLast();
        Assert.Equal(new[] { 0, 1, 3, 4 }, ActivePlatforms(1));
        Assert.All(ActivePlatforms(1), i => Assert.Equal(1, Get(Platform(1, i)).GetComponent<Platform>().value));
    }

    [Fact]
    public void The_runner_ball_moves_steers_jumps_scores_and_dies()
    {
        // The runner needs no scene setup: a `Sphere` with its trail, hidden particles and one
        // tagged collider per obstacle kind is enough. A tap on the left of the lower screen, the
        // right arrow key and `onButtonDown(-1)` each set the sideways velocity to
        // ±`horizontalSpeed`. A jump sets the upward velocity to 10. A "perfect" trigger adds 10
        // to the score. A death stops the run, shows the particles and hides the mesh.
        var runner = new GameObject("Runner");
        var body = runner.AddComponent<Rigidbody>();
        runner.AddComponent<MeshRenderer>();
        var sphere = runner.AddComponent<Sphere>();
        sphere.Speed = 5;
        sphere.Acceleration = 1;
        sphere.horizontalSpeed = 3;
        sphere.sphereTrial = new GameObject("Trail");
        sphere.sphereTrial.AddComponent<TrailRenderer>();
        sphere.deathParticles = new GameObject("Particles");
        sphere.deathParticles.SetActive(false);
        foreach (var tag in new[] { "jump", "perfect", "death" })
        {
            var obstacle = new GameObject(tag) { tag = tag };
            obstacle.AddComponent<BoxCollider>();
        }
        Play();
        Do("wait 1");
        Assert.True(runner.transform.position.z > 5);
        Assert.Equal(sphere.Speed.ToString(), Text("Canvas/HUD/Speed"));
        Do("tap 100 1500");
        Assert.Equal(-3, body.velocity.x);
        Do("release", "key RightArrow");
        Assert.Equal(3, body.velocity.x);
        sphere.onButtonDown(-1);
        Assert.Equal(-3, body.velocity.x);
        Do("collide Runner jump");
        Assert.Equal(10, body.velocity.y);
        Do("trigger Runner perfect");
        Assert.Equal(10, GameData.Instance.score);
        Do("collide Runner death");
        Assert.False(GameManager.Instance.isPlaying);
        Assert.NotNull(Get("Particles"));
        Assert.False(runner.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void The_tween_examples_move_turn_squash_and_loop()
    {
        // After 1 s, cube A is at x -2 and cube B at y 2. The target has risen to 2, turned to
        // 135° and moved to x 2. At 2 s, cube A is back at 0, the target is squashed to 0.2 and it
        // has reached x 4. By 4 s, the target's loop has brought it back to its starting position
        // and scale.
        var cubeA = new GameObject("A").transform;
        var cubeB = new GameObject("B").transform;
        var target = new GameObject("Target").transform;
        var basics = new GameObject("Basics").AddComponent<Basics>();
        basics.cubeA = cubeA;
        basics.cubeB = cubeB;
        new GameObject("Sequences").AddComponent<Sequences>().target = target;
        Do("wait 1");
        Assert.Equal(-2, cubeA.position.x, 1);
        Assert.Equal(2, cubeB.position.y, 1);
        Assert.Equal(2, target.position.y, 1);
        Assert.Equal(135, target.rotation.eulerAngles.y, 0);
        Assert.Equal(2, target.position.x, 1);
        Do("wait 1");
        Assert.Equal(0, cubeA.position.x, 1);
        Assert.Equal(0.2, target.localScale.y, 1);
        Assert.Equal(4, target.position.x, 1);
        Do("wait 2");
        Assert.Equal(0, target.position.x, 1);
        Assert.Equal(0, target.position.y, 1);
        Assert.Equal(1, target.localScale.y, 1);
    }

    [Fact]
    public void Clearing_saved_progress_forgets_level_stars_and_high_score()
    {
        PlayerPrefs.SetInt("level", 4);
        PlayerPrefs.SetInt("stars", 3);
        PlayerPrefs.SetInt("highscore", 9);
        // `ClearPrefs` removes level, stars and high score, so the next start shows level 1 and
        // zero for the others.
        GameData.Instance.ClearPrefs();
        Load();
        Assert.Equal("1", Text("Canvas/Menu/Level"));
        Assert.Equal("0", Text("Canvas/Stars/Count"));
        Assert.Equal("0", Text("Canvas/Menu/HighScore"));
    }

    [Fact]
    public void Colours_come_by_id_and_reshuffle_permutes()
    {
        var colors = ColorHelper.Instance;
        // Negative ids give fixed colours, -1 white and -2 a fixed red. Other ids index the colour
        // arrays. Sorting the reshuffled array must give 0 to 5 again, which proves it returned a
        // permutation.
        Assert.Equal(new Color(1, 1, 1, 1), colors.GetColorById(-1));
        Assert.Equal(new Color(0xC3 / 255f, 0x40 / 255f, 0x50 / 255f, 1), colors.GetColorById(-2));
        Assert.Equal(colors.colors[3], colors.GetColorById(3));
        Assert.Equal(colors.backgroundColors[4], colors.GetBackgroundColorById(4));
        Assert.Equal(colors.enemyColors[1], colors.GetEnemyColorById(1));
        Assert.Equal(Enumerable.Range(0, 6), colors.reshuffle(Enumerable.Range(0, 6).ToArray()).OrderBy(v => v));
    }

    [Fact]
    public void Progress_is_read_back_on_the_next_start()
    {
        // Each increment and the high-score check save at once, so a fresh load reads level 2, one
        // star and 7.
        GameData.Instance.IncrementLevel();
        GameData.Instance.IncrementStars();
        GameData.Instance.score = 7;
        GameData.Instance.CheckHighScore();
        Load();
        Assert.Equal("2", Text("Canvas/Menu/Level"));
        Assert.Equal("1", Text("Canvas/Stars/Count"));
        Assert.Equal("7", Text("Canvas/Menu/HighScore"));
    }
}
