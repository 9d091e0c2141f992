/*
 * Acts as a kill zone: the player touching it reloads the current scene, and any other colliding
 * object is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LowerBand : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            SceneManager.LoadScene(PlayerHandler.CurrentScene);
            return;
        }
        Destroy(collision.gameObject);
    }
}
