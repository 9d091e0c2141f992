/*
 * Holds the game's shared progress in static fields and keeps one persistent instance across scene
 * loads. That instance listens for every loaded scene: the character select screen loads the save
 * file, EndScene resets it, and any other scene is saved before the chosen character prefab is
 * spawned and snowballs are refilled to 10.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHandler : MonoBehaviour
{
    public static PlayerHandler instance;

    [SerializeField] private GameObject[] players;
    private int _charIndex;

    public int CharIndex
    {
        get { return _charIndex; }
        set { _charIndex = value; }
    }

    private void Awake()
    {
        // The first instance survives scene changes; any later copy destroys itself so scene-load
        // handling runs once.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }
    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if(scene.name == "PlayerSelect")
        {
            // check for save state
            GamePersist.LoadGame();
        }
        else if(scene.name == "EndScene")
        {
            GamePersist.ResetGame();
            // CharIndex must be a valid index into players, as set by PlayerSelectController.
            Instantiate(players[CharIndex]);
        }
        else
        {
            GamePersist.SaveGame();
            Instantiate(players[CharIndex]);
            snowballs = 10;
        }
    }

    public static int snowballs = 10;
    public static Vector3 prevDoorLocation = new Vector3(0, 0, 0);
    public static Vector3 sceneEnterLocation = new Vector3(0, 0, 0);
    public static string CurrentScene = "MainScene";
    public static bool level1Complete = false;
    public static bool level2Complete = false;
    public static int level3Enemies = 9;
    public static bool level3Complete = false;
    public static int bossHealth = 50;
    public static bool level4Complete = false;

    public static bool throwSnowball()
    {
        // Returns false and leaves the count at 0 when none remain; otherwise spends one.
        int sb = snowballs - 1;
        if(sb < 0)
        {
            return false;
        }
        snowballs = sb;
        return true;
    }

    public static void increaseSnowballs()
    {
        int sb = snowballs + 1;
        if(sb > 10)
        {
            return;
        }
        snowballs = sb;
    }


}
