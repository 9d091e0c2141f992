// The scenes and prefabs, built in code with just the objects that the scripts look up or bind,
// and no art. Private [SerializeField] fields are set as the scene data would set them.
using FMODUnity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Register must run once before any scene loads. It makes the prefabs at once, outside any scene
/// build, and stores one build action per scene name. Engine calls that action only when the scene
/// loads, so every object made inside a lambda joins that scene.
/// </summary>
static class Scenes
{
    /// <summary>
    /// These are prefabs. They are made while no scene is being built, so they are not in the
    /// engine's object list. GameObject.Find and FindObjectsOfType miss them, and they are reached
    /// only through these fields.
    /// </summary>
    static GameObject snowball, enemy, ghost;
    static GameObject[] characters;

    public static void Register()
    {
        snowball = Box("Snowball", 0, 0, 0.5f, 0.5f);
        // A gravity scale of 0 keeps the snowball's vertical speed as thrown, because
        // Engine.Physics multiplies gravity by it.
        snowball.AddComponent<Rigidbody2D>().gravityScale = 0;
        // Set finds the field by name through reflection, so a misspelt name makes GetField return
        // null and the call throw.
        snowball.AddComponent<SnowballThrow>().Set("snowballHitSound", Sound("Snowball/Hit"));
        enemy = Box("Enemy", 0, 0, 1, 1, "Enemy");
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Enemy>();
        ghost = Box("Ghost", 0, 0, 1, 1, "Enemy", true);
        ghost.AddComponent<GhostFollow>();
        characters = new[] { Character("Snowman"), Character("Penguin") };

        Engine.AddScene("PlayerSelect", () =>
        {
            // The handler is kept through every scene, with the select screen's audio listener.
            var handler = Make("PlayerHandler", 0, 0);
            handler.AddComponent<PlayerHandler>().Set("players", characters);
            handler.AddComponent<AudioListener>();
            Make("EventSystem", 0, 0).AddComponent<EventSystem>();
            Make("PlayerSelectController", 0, 0).AddComponent<PlayerSelectController>();
            Make("0", -2, 0).AddComponent<Text>().text = "Snowman";
            Make("1", 2, 0).AddComponent<Text>().text = "Penguin";
        });
        Engine.AddScene("MainScene", () =>
        {
            // The floor is 30 wide and 1 high at y -1, so it spans x -15 to 15 with its top at y
            // -0.5. A 1-high body comes to rest on it at y 0.
            Level(0, -1, 30);
            var doors = new[] { Door("DoorTR", 8, 0.5f), Door("DoorBL", -8, 0.5f), Door("DoorTL", -12, 0.5f), Door("DoorBR", 12, 0.5f) };
            // The doors are not yet in the scene, so SetActive(false) here only clears the flag.
            // They get no Awake or OnEnable until something calls SetActive(true) on them.
            foreach (var door in doors) door.SetActive(false);
            var display = SnowballCount();
            display.SetActive(false);
            Make("DoorHandler", 0, 0).AddComponent<DoorHandler>().Set("mainDoors", doors).Set("snowballDisplay", display);
        });
        Engine.AddScene("TopRightScene", () =>
        {
            // The player waits out the timer on a platform that enemies pass under; enemies from
            // the right walk off the floor's left end into the LowerBand.
            Level(6, -1, 40);
            // The platform spans x -4 to 4 with its top at y 1.5. A 1-high enemy resting at y 0 on
            // this floor reaches y 0.5, a unit below the platform's underside at y 1.
            Box("Platform", 0, 1.25f, 8, 0.5f, "Ground");
            var exit = Door("ExitDoor", 3, 2.5f);
            exit.SetActive(false);
            var spawner = Spawner(-10, 20, 0);
            Box("Despawner", 24, 0, 1, 4, "Despawner", true);
            var timer = Make("Timer", 0, 0);
            timer.AddComponent<Text>().text = "30";
            timer.AddComponent<Level1Handler>().Set("door", exit).Set("spawner", spawner);
        });
        Engine.AddScene("BottomLeftScene", () =>
        {
            Level(5, -36, 20);
            Door("ExitDoor", 12, -34.5f);
            Box("LeftPlatform", -2, -30, 3, 0.5f, "Ground").AddComponent<MovingGround>();
            Box("RightPlatform", 8, -30, 3, 0.5f, "Ground").AddComponent<MovingGround>();
            // This floor spans x -5 to 15, LeftGround spans x -11 to -7 and RightGround spans x 17
            // to 21. That leaves 2-wide gaps at x -7 to -5 and at x 15 to 17.
            var grounds = new[] { Box("LeftGround", -9, -36, 4, 1, "Ground"), Box("RightGround", 19, -36, 4, 1, "Ground") };
            Make("ToggleGround", 0, 0).AddComponent<ToggleGround>().Set("grounds", grounds);
        });
        Engine.AddScene("TopLeftScene", () =>
        {
            Level(0, -66, 50);
            Spawner(-20, 20, -65);
            // The despawners at x -23 and 23 lie inside this floor's span of x -25 to 25, beyond
            // both spawn points at x -20 and 20.
            Box("Despawner", -23, -64, 1, 4, "Despawner", true);
            Box("Despawner", 23, -64, 1, 4, "Despawner", true);
            Make("LevelHandler", 0, 0).AddComponent<LevelHandler>().Set("door", Door("ExitDoor", 3, -64.5f));
            SnowballCount();
        });
        Engine.AddScene("BottomRightScene", () =>
        {
            // LevelHandler comes first so that its Start resets bossHealth before GhostCircle's reads it.
            Make("LevelHandler", 0, 0).AddComponent<LevelHandler>().Set("door", Door("ExitDoor", 20, 5.5f));
            Level(11, 4, 32);
            var boss = Box("Boss", 30, 0, 6, 6, "Boss", true);
            boss.AddComponent<SpriteRenderer>();
            boss.AddComponent<GhostCircle>();
            Make("SpawnGhosts", 0, 0).AddComponent<SpawnGhosts>().Set("ghost", ghost);
            SnowballCount();
        });
        Engine.AddScene("EndScene", () =>
        {
            Level(0, 4, 10);
            Make("TheEnd", 0, 8).AddComponent<Text>().text = "The End";
        });
    }

    static GameObject Make(string name, float x, float y, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    /// <summary>
    /// Each box is axis-aligned at the object's position, with its size in world units because the
    /// collider ignores scale. With trigger false the box is solid, so Engine can push bodies out
    /// of it.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, string tag = "Untagged", bool trigger = false)
    {
        var o = Make(name, x, y, tag);
        var box = o.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return o;
    }

    /// <summary>
    /// A door 2 high placed at y 0.5 spans y -0.5 to 1.5, so it stands on a floor placed at y -1.
    /// </summary>
    static GameObject Door(string name, float x, float y) => Box(name, x, y, 1, 2, "Door", true);

    static EventReference Sound(string name) => new EventReference { Path = "event:/" + name };

    /// <summary>What every scene a player enters has: sound, a following camera, a floor and the kill zone.</summary>
    static void Level(float floorX, float floorY, float floorWidth)
    {
        Make("AudioManager", 0, 0).AddComponent<AudioManager>();
        var camera = Make("Main Camera", 0, 0, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<CameraFollow>();
        camera.AddComponent<AudioListener>();
        Box("Floor", floorX, floorY, floorWidth, 1, "Ground");
        // LowerBand is solid, 200 wide and 10 below the floor. It has no Rigidbody2D, so PushOut
        // stops a falling body on it, and both objects get OnCollisionEnter2D on the first touch.
        Box("LowerBand", floorX, floorY - 10, 200, 1).AddComponent<LowerBand>();
    }

    static GameObject SnowballCount()
    {
        var o = Make("SnowballCount", 0, 0);
        o.AddComponent<Text>();
        o.AddComponent<SnowballCount>();
        return o;
    }

    static GameObject Spawner(float left, float right, float y)
    {
        var o = Make("EnemySpawner", 0, y);
        o.AddComponent<EnemySpawner>().Set("enemies", new[] { enemy })
            .Set("leftPos", Make("LeftSpawn", left, y).transform).Set("rightPos", Make("RightSpawn", right, y).transform);
        return o;
    }

    static GameObject Character(string name)
    {
        var o = Box(name, 0, 0, 1, 1, "Player");
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<SpriteRenderer>();
        o.AddComponent<Animator>();
        o.AddComponent<Player>().Set("ball", snowball).Set("jumpForce", 8f).Set("movementSpeed", 8f)
            .Set("respawnSound", Sound("Player/Respawn")).Set("jumpSound", Sound("Player/Jump"))
            .Set("doubleJumpSound", Sound("Player/DoubleJump")).Set("groundLandSound", Sound("Player/Land"))
            .Set("enterDoorSound", Sound("Player/EnterDoor")).Set("outOfSnowballsSound", Sound("Player/OutOfSnowballs"));
        return o;
    }
}
