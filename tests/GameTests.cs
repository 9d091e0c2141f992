/*
 * Drives the game from xUnit tests by sending typed commands to Host.Run, then reads the scene
 * graph, static PlayerHandler fields, the save file and the captured console output. xUnit builds
 * a new GameTests for each test, so the constructor resets the save, fixes the random seed and
 * restarts the host before every test body. Resume writes chosen progress into the save and
 * restarts, so a test can begin inside any level. Parallel runs are switched off because the tests
 * share the process's current directory, console writer and static game state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/jobs.md, then the rules they rest on. Each starts the example's host
/// afresh from a reset save in a folder of its own, and plays it with the typed commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Created once for the whole run; each constructor makes it the current directory, so the
    /// relative save file game.game that the tests open lands here.
    /// </summary>
    static readonly string folder = Directory.CreateTempSubdirectory().FullName;
    /// <summary>
    /// Collects everything the host writes to the console, including the sound lines that Count and
    /// Job13 search.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// The order matters: the directory and console are set first so that ResetGame's save and the
    /// start-up output go to the right place, and Host.Start comes last so it sees the reset state.
    /// </summary>
    public GameTests()
    {
        Directory.SetCurrentDirectory(folder);
        Console.SetOut(output);
        GamePersist.ResetGame();
        // A static field that Job10 drives down to 0, so it is set back to 9 before every test.
        PlayerHandler.level3Enemies = 9;
        // A fixed seed makes enemy spawn times and speeds repeat, which the frame counts and
        // ranges asserted below depend on.
        Random.InitState(3);
        Host.Start();
    }

    static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    static Vector3 At(string name) => GameObject.Find(name).transform.position;
    static bool Shown(string name) => GameObject.Find(name) != null;
    static string Scene => SceneManager.GetActiveScene().name;
    static Enemy[] Enemies() => Object.FindObjectsOfType<Enemy>();
    static bool Flying() => Object.FindObjectsOfType<SnowballThrow>().Any();
    /// <summary>
    /// Splitting on the text gives one more piece than there are matches: "a X b X" split on "X"
    /// gives 3 pieces, so the count is 2.
    /// </summary>
    int Count(string text) => output.ToString().Split(text).Length - 1;

    static void Run(params string[] commands)
    {
        foreach (var command in commands) Host.Run(command);
    }

    /// <summary>
    /// Checks done before each "wait" and once more after the loop, so a lambda with side effects
    /// can run frames + 1 times, and twice in a row when it is already true. With frames = 0 it
    /// only checks.
    /// </summary>
    static bool Until(Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++) Run("wait");
        return done();
    }

    static void WalkTo(string direction, string scene)
    {
        // Gives up silently after 300 steps; callers assert on the scene or state afterwards.
        for (int i = 0; i < 300 && Scene != scene; i++) Run(direction);
    }

    /// <summary>Saves progress as the game does, starts again and picks the first character.</summary>
    static void Resume(int levelsComplete, string scene = "MainScene", float enterY = 0, float enterX = 0)
    {
        // The count sets the flags cumulatively: 2 marks levels 1 and 2 complete and leaves 3
        // false. level4Complete is not touched.
        PlayerHandler.level1Complete = levelsComplete >= 1;
        PlayerHandler.level2Complete = levelsComplete >= 2;
        PlayerHandler.level3Complete = levelsComplete >= 3;
        PlayerHandler.CurrentScene = scene;
        PlayerHandler.prevDoorLocation = new Vector3(0, 0, 0);
        // This becomes where the player appears in the saved scene. Job01 shows Resume(0,
        // "TopRightScene", 2) placing the player at (0, 2, 0).
        PlayerHandler.sceneEnterLocation = new Vector3(enterX, enterY, 0);
        // The save must be written before Host.Start, because a fresh start resumes from the save,
        // as Job02 shows.
        GamePersist.SaveGame();
        Host.Start();
        Run("select 0", "wait");
    }

    [Fact]
    public void Job01_SelectStartsTheChosenCharacterInTheSavedScene()
    {
        // The host starts on the character picker before any selection.
        Assert.Equal("PlayerSelect", Scene);
        // A missing button returns a message from Host.Run rather than throwing.
        Assert.Equal("no button 2", Host.Run("select 2"));
        Run("select 1");
        Assert.Equal("MainScene", Scene);
        Assert.Equal("Penguin(Clone)", Player.name);
        Resume(0, "TopRightScene", 2);
        Assert.Equal("TopRightScene", Scene);
        Assert.Equal("Snowman(Clone)", Player.name);
        Assert.Equal("(0.00, 2.00, 0.00)", Player.transform.position.ToString());
    }

    [Fact]
    public void Job02_EnteringALevelSavesItAndTheNextStartResumesThere()
    {
        Run("select 0");
        WalkTo("right", "TopRightScene");
        using (var save = new BinaryReader(File.OpenRead("game.game")))
            Assert.Equal("TopRightScene", save.ReadString());
        Host.Start();
        Run("select 1");
        Assert.Equal("TopRightScene", Scene);
        // The door position recorded when entering the level comes back from the save, ready for
        // the return trip.
        Assert.Equal("(6.00, 2.50, 0.00)", PlayerHandler.prevDoorLocation.ToString());
    }

    [Fact]
    public void Job03_PlayerWalksFlipsJumpsAndLands()
    {
        Run("select 0", "right 10");
        var animator = Player.GetComponent<Animator>();
        var sprite = Player.GetComponent<SpriteRenderer>();
        // Ten "right" steps move 1.6 units, so 0.16 per step; Job13 expects the jump sound at this
        // same x.
        Assert.Equal(1.6f, Player.transform.position.x, 3);
        Assert.True(animator.GetBool("Walk"));
        Assert.False(sprite.flipX);
        Run("left 5");
        Assert.True(sprite.flipX);
        Run("wait");
        Assert.False(animator.GetBool("Walk"));
        Run("jump", "wait 10");
        Assert.True(Player.transform.position.y > 1);
        // The second jump is mid-air and does nothing without level 1, the first lands during
        // "wait 100", and the third starts but has not landed. That gives two Jump sounds and one
        // Land. The trailing space in "Player/Jump " matches only the exact event name.
        Run("jump", "wait 100", "jump");
        Assert.Equal(0, Count("DoubleJump"));
        Assert.Equal(1, Count("Player/Land"));
        Assert.Equal(2, Count("Player/Jump "));
    }

    [Fact]
    public void Job04_ThrowingSpendsSnowballsThatRefill()
    {
        // With no levels complete, throwing spawns nothing.
        Run("select 0", "throw");
        Assert.False(Flying());
        Resume(2);
        Run("wait 100", "throw", "wait");
        var x = Player.transform.position.x;
        Assert.Equal(x + 2, Object.FindObjectsOfType<SnowballThrow>().Single().transform.position.x, 0);
        Assert.Equal("9", GameObject.Find("SnowballCount").GetComponent<Text>().text);
        // After "wait 30" only the new snowball exists, so Single holds on the left-hand throw.
        Run("wait 30", "left", "throw");
        Assert.Equal(Player.transform.position.x - 2, Object.FindObjectsOfType<SnowballThrow>().Single().transform.position.x, 3);
        // With 8 snowballs left after the second throw, eight more throws reach 0, and the next
        // throw logs OutOfSnowballs.
        for (int i = 0; i < 8; i++) Run("throw");
        Assert.Equal(0, PlayerHandler.snowballs);
        Assert.Equal(0, Count("OutOfSnowballs"));
        Run("throw");
        Assert.Equal(1, Count("OutOfSnowballs"));
        Run("wait 100");
        Assert.Equal(1, PlayerHandler.snowballs);
    }

    [Fact]
    public void Job05_HubDoorLeadsToItsLevelAndTheExitBackBesideIt()
    {
        Resume(1);
        Assert.True(Shown("DoorBL"));
        Assert.False(Shown("DoorTR") || Shown("SnowballCount"));
        WalkTo("left", "BottomLeftScene");
        // BottomLeftScene's entry point; Job09 passes the same -35 to Resume.
        Assert.Equal("(0.00, -35.00, 0.00)", Player.transform.position.ToString());
        WalkTo("right", "MainScene");
        Assert.True(PlayerHandler.level2Complete);
        // Leaving a level puts the player beside that level's hub door, here on the left at x =
        // -6.
        Assert.Equal("(-6.00, 2.50, 0.00)", Player.transform.position.ToString());
        // The hub only shows the next door and the snowball count one frame after arrival.
        Run("wait");
        Assert.True(Shown("DoorTL") && Shown("SnowballCount"));
    }

    [Fact]
    public void Job06_CameraFollowsThePlayerAndOneListenerStays()
    {
        Run("select 0", "right 20", "jump", "wait 10");
        Vector3 camera = At("Main Camera"), player = Player.transform.position;
        Assert.Equal((player.x, player.y, -10f), (camera.x, camera.y, camera.z));
        Assert.Single(Object.FindObjectsOfType<AudioListener>());
    }

    [Fact]
    public void Job07_EnemiesWalkToADespawnerAndTouchingOneRestarts()
    {
        Resume(0, "TopRightScene", 2);
        Enemy walker = null;
        // At 0 levels complete, walkers move at 5 to 10 units per step. SpawnerPace expects 8 to
        // 10 at 3 levels.
        Assert.True(Until(() => (walker = Enemies().FirstOrDefault(e => e.Speed > 0)) != null, 1400));
        Assert.InRange(walker.Speed, 5, 10);
        float x = 0;
        // The lambda keeps the last x seen while walker is alive and succeeds once walker is gone
        // after reaching a positive x, so x holds where it was despawned.
        Assert.True(Until(() => (x = walker ? walker.transform.position.x : x) > 0 && walker == null, 1000));
        Assert.InRange(x, 22, 23.5f);
        var player = Player;
        Run("right 40");
        Assert.True(Until(() => player == null, 1000));
        Assert.Equal("TopRightScene", Scene);
        // After touching an enemy, the level restarts at the saved entry point rather than
        // returning to the hub.
        Assert.Equal("(0.00, 2.00, 0.00)", Player.transform.position.ToString());
    }

    [Fact]
    public void Job08_Level1TimerShowsTheExitAndStopsTheSpawner()
    {
        Resume(0, "TopRightScene", 2);
        Assert.True(Shown("EnemySpawner"));
        // The exit door appears between 1480 and 1510 frames after entry, and the timer then stays
        // at "0".
        Run("wait 1480");
        Assert.False(Shown("ExitDoor"));
        Run("wait 30");
        Assert.Equal("0", GameObject.Find("Timer").GetComponent<Text>().text);
        Assert.True(Shown("ExitDoor"));
        Assert.False(Shown("EnemySpawner"));
        Run("wait 100");
        Assert.Equal("0", GameObject.Find("Timer").GetComponent<Text>().text);
        WalkTo("right", "MainScene");
        Assert.True(PlayerHandler.level1Complete);
    }

    [Fact]
    public void Job09_Level2PlatformsSwingAndGroundsToggle()
    {
        Resume(1, "BottomLeftScene", -35);
        Run("wait 59");
        Assert.InRange(At("RightPlatform").x, 11.9f, 12.2f);
        Assert.InRange(At("LeftPlatform").x, -6.2f, -5.9f);
        // Exactly one ground is shown at a time, and 150 frames later they have swapped.
        bool left = Shown("LeftGround");
        Assert.NotEqual(left, Shown("RightGround"));
        Run("wait 150");
        Assert.Equal(!left, Shown("LeftGround"));
        Assert.Equal(left, Shown("RightGround"));
    }

    [Fact]
    public void Job10_Level3CountsSnowballHitsDownToTheExit()
    {
        Resume(2, "TopLeftScene", -65);
        Assert.False(Shown("ExitDoor"));
        // Each step faces the nearest enemy within 7 units and throws only when no snowball is in
        // flight. Otherwise it waits, until hits bring level3Enemies to 0.
        for (int i = 0; i < 5000 && !PlayerHandler.level3Complete; i++)
        {
            var x = Player.transform.position.x;
            var near = Enemies().Select(e => e.transform.position.x - x).Where(d => Math.Abs(d) < 7).ToList();
            if (near.Count > 0 && !Flying()) Run(near[0] < 0 ? "left" : "right", "throw");
            else Run("wait");
        }
        Assert.Equal(0, PlayerHandler.level3Enemies);
        Run("wait");
        Assert.True(Shown("ExitDoor"));
    }

    [Fact]
    public void Job11_BossLosesHealthToSnowballsAndItsExitLeadsToTheEnd()
    {
        // Cleared first so the 50 below shows that entering the boss scene sets the health.
        PlayerHandler.bossHealth = 0;
        Resume(3, "BottomRightScene", 5);
        Assert.Equal(50, PlayerHandler.bossHealth);
        Run("right 150");
        GhostFollow ghost = null;
        Assert.True(Until(() => (ghost = Object.FindObjectsOfType<GhostFollow>().FirstOrDefault()) != null, 150));
        var start = ghost.transform.position;
        Run("wait 5");
        // Length measures distance from the world origin, so the ghost moves toward the origin
        // over 5 frames.
        Assert.True(Length(ghost.transform.position) < Length(start));
        var boss = GameObject.FindGameObjectWithTag("Boss");
        Assert.True(Until(() => { if (!Flying()) Run("throw"); return PlayerHandler.bossHealth < 50; }, 500));
        Run("wait");
        Assert.Equal(49, PlayerHandler.bossHealth);
        // After the first hit, the boss sits 30 units from the origin and is tinted, with green
        // below 1.
        Assert.Equal(30, Length(boss.transform.position), 3);
        Assert.True(boss.GetComponent<SpriteRenderer>().color.g < 1);
        // Slowed to its last point as it rises toward the snowball's path, the boss meets the next one.
        Assert.True(Until(() => !Flying() && PlayerHandler.snowballs > 0 && boss.transform.position is { x: > 0, y: > -4 and < 2 }, 500));
        PlayerHandler.bossHealth = 1;
        Run("throw");
        Assert.True(Until(() => boss == null, 50));
        Run("wait");
        Assert.True(Shown("ExitDoor"));
        WalkTo("left", "EndScene");
        // Reaching EndScene resets the save to the hub, with the first flag after the scene name
        // false.
        using var save = new BinaryReader(File.OpenRead("game.game"));
        Assert.Equal("MainScene", save.ReadString());
        Assert.False(save.ReadBoolean());
    }

    /// <summary>
    /// Uses x and y only: (3, 4, 9) gives 5.
    /// </summary>
    static float Length(Vector3 v) => MathF.Sqrt(v.x * v.x + v.y * v.y);

    [Fact]
    public void Job12_LowerBandRestartsThePlayerAndDestroysAnythingElse()
    {
        Run("select 0");
        var player = Player;
        // Walking far left drops the player into the lower band, which destroys it and restarts
        // the hub at x = 0.
        Run("left 100", "wait 100");
        Assert.True(player == null);
        Assert.Equal("MainScene", Scene);
        Assert.Equal(0, Player.transform.position.x);
        Resume(0, "TopRightScene", 2);
        Enemy falling = null;
        // An enemy that has fallen below y = -2 is destroyed within 100 frames.
        Assert.True(Until(() => (falling = Enemies().FirstOrDefault(e => e.transform.position.y < -2)) != null, 2000));
        Assert.True(Until(() => falling == null, 100));
    }

    [Fact]
    public void Job13_SoundsPlayThroughFmodAtTheirPosition()
    {
        Run("select 0", "right 10", "jump");
        Assert.Contains("sound event:/Player/Respawn at (0.00, 0.00, 0.00)", output.ToString());
        Assert.Contains("sound event:/Player/Jump at (1.60, ", output.ToString());
    }

    [Fact]
    public void DoubleJumpComesWithLevel1OncePerJump()
    {
        Resume(1);
        Run("wait 5", "jump", "wait 10", "jump", "wait 10", "jump", "wait 150", "jump", "wait 10", "jump");
        Assert.Equal(2, Count("DoubleJump"));
    }

    [Fact]
    public void SaveGameAndResetGameWriteWhatLoadGameReads()
    {
        PlayerHandler.CurrentScene = "BottomLeftScene";
        (PlayerHandler.level1Complete, PlayerHandler.level2Complete, PlayerHandler.level3Complete, PlayerHandler.level4Complete) = (true, false, true, false);
        PlayerHandler.prevDoorLocation = new Vector3(1, 2, 3);
        PlayerHandler.sceneEnterLocation = new Vector3(4, 5, 6);
        GamePersist.SaveGame();
        PlayerHandler.CurrentScene = "";
        (PlayerHandler.level1Complete, PlayerHandler.level3Complete) = (false, false);
        PlayerHandler.prevDoorLocation = PlayerHandler.sceneEnterLocation = new Vector3(0, 0, 0);
        GamePersist.LoadGame();
        Assert.Equal("BottomLeftScene", PlayerHandler.CurrentScene);
        Assert.Equal((true, false, true, false), (PlayerHandler.level1Complete, PlayerHandler.level2Complete, PlayerHandler.level3Complete, PlayerHandler.level4Complete));
        Assert.Equal("(1.00, 2.00, 3.00) (4.00, 5.00, 6.00)", $"{PlayerHandler.prevDoorLocation} {PlayerHandler.sceneEnterLocation}");
        // ResetGame writes a default save, and the following load must read the hub scene, false
        // flags and zero vectors.
        GamePersist.ResetGame();
        GamePersist.LoadGame();
        Assert.Equal("MainScene", PlayerHandler.CurrentScene);
        Assert.False(PlayerHandler.level1Complete || PlayerHandler.level3Complete);
        Assert.Equal("(0.00, 0.00, 0.00) (0.00, 0.00, 0.00)", $"{PlayerHandler.prevDoorLocation} {PlayerHandler.sceneEnterLocation}");
    }

    [Fact]
    public void HubShowsOnlyTheDoorOfTheNextLevel()
    {
        var doors = new[] { "DoorTR", "DoorBL", "DoorTL", "DoorBR" };
        for (int done = 0; done < 4; done++)
        {
            Resume(done);
            // For 0 to 3 levels done, only the next level's door shows. The snowball count appears
            // from 2 levels on.
            Assert.Equal(new[] { doors[done] }, doors.Where(Shown));
            Assert.Equal(done >= 2, Shown("SnowballCount"));
        }
    }

    [Fact]
    public void SpawnerPaceAndSpeedsFollowProgressOnBothSidesAwayFromThePlayer()
    {
        Resume(3, "TopRightScene", 2);
        var seen = new HashSet<Enemy>();
        var spawns = new List<(int frame, float speed)>();
        for (int frame = 0; frame < 1500; frame++)
        {
            Run("wait");
            // HashSet.Add returns true only the first time, so Where(seen.Add) records each enemy
            // once, at the frame it first appears.
            spawns.AddRange(Enemies().Where(seen.Add).Select(e => (frame, e.Speed)));
        }
        Assert.All(spawns, s => Assert.InRange(Math.Abs(s.speed), 8, 10));
        Assert.Contains(spawns, s => s.speed > 0);
        Assert.Contains(spawns, s => s.speed < 0);
        // Successive spawns must be exactly 150 frames apart: frames 10, 160 and 310 give gaps of
        // 150 and 150.
        Assert.All(spawns.Zip(spawns.Skip(1), (a, b) => b.frame - a.frame), gap => Assert.Equal(150, gap));
        // seen is kept so first-phase enemies are not recounted. Entering at x = -18 means every
        // spawn must move left.
        Resume(3, "TopLeftScene", -65, -18);
        spawns.Clear();
        for (int frame = 0; frame < 1500; frame++)
        {
            Run("wait");
            spawns.AddRange(Enemies().Where(seen.Add).Select(e => (frame, e.Speed)));
        }
        Assert.NotEmpty(spawns);
        Assert.All(spawns, s => Assert.True(s.speed < 0));
    }
}
