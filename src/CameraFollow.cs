/*
 * Makes the camera track the player's x and y while keeping its own depth, and strips extra
 * AudioListeners so one remains.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private Transform player;
    private Vector3 tempPos;
    private AudioListener[] aL;

    private void Awake()
    {
        aL = FindObjectsOfType<AudioListener>();
    }

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // Keeps only the listener at index 0 and destroys the others immediately.
        for(int i = 0; i < aL.Length; ++i)
        {
            if (i != 0)
            {
                DestroyImmediate(aL[i]);
            }
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the player's movement for the frame is already
    /// applied.
    /// </summary>
    private void LateUpdate()
    {
        if (player)
        {
            tempPos = transform.position;
            tempPos.x = player.position.x;
            tempPos.y = player.position.y;
            transform.position = tempPos;
        }
    }
}
