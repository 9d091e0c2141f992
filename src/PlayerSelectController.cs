/*
 * Starts play from the selection button: its object name is parsed as the character index, then
 * the saved or default scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class PlayerSelectController : MonoBehaviour
{
    public void PlayGame()
    {
        int index = int.Parse(EventSystem.current.currentSelectedGameObject.name);
        PlayerHandler.instance.CharIndex = index;

        SceneManager.LoadScene(PlayerHandler.CurrentScene);
    }
}
