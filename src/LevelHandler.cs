/*
 * Hides the exit door on load and, in the level 3 and level 4 scenes, shows it once the matching
 * completion flag, set by snowball hits, turns true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelHandler : MonoBehaviour
{
    [SerializeField] private GameObject door;
    private bool isLevel3 = false;
    private bool isLevel4 = false;

    private void Start()
    {
        door.SetActive(false);
        if (SceneManager.GetActiveScene().name == "TopLeftScene")
        {
            isLevel3 = true;
        }
        if (SceneManager.GetActiveScene().name == "BottomRightScene")
        {
            isLevel4 = true;
            // Entering the boss scene restarts the fight: completion is cleared and health returns
            // to 50.
            PlayerHandler.level4Complete = false;
            PlayerHandler.bossHealth = 50;
        }
    }

    private void FixedUpdate()
    {
        if (isLevel3 && PlayerHandler.level3Complete)
        {
            door.SetActive(true);
        }
        if (isLevel4 && PlayerHandler.level4Complete)
        {
            door.SetActive(true);
        }
    }
}
