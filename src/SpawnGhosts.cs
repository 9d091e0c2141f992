/*
 * Spawns copies of the ghost prefab endlessly. A coroutine started in Start reads
 * PlayerHandler.bossHealth on each pass, waits a random delay within the chosen bounds, then
 * instantiates the ghost.
 */
using System.Collections;
using UnityEngine;

public class SpawnGhosts : MonoBehaviour
{
    [SerializeField]
    private GameObject ghost;
    private float spawnMinSec;
    private float spawnMaxSec;

    void Start()
    {
        StartCoroutine(GhostSpawner());
    }

    IEnumerator GhostSpawner()
    {
        while (true)
        {           
            // Some branches set only one bound, so the other keeps its earlier value. For example,
            // health falling from 45 to 35 gives a 1.5 to 5 second delay.
            if (PlayerHandler.bossHealth < 15)
            {
                spawnMaxSec = 1f;
            }
            else if (PlayerHandler.bossHealth < 25)
            {
                spawnMaxSec = 3f;
            }
            else if (PlayerHandler.bossHealth < 30)
            {            
                spawnMinSec = 0.5f;
            }
            else if (PlayerHandler.bossHealth < 40)
            {               
                spawnMinSec = 1.5f;
            }
            else
            {
                spawnMinSec = 3f;
                spawnMaxSec = 5f;
            }
            yield return new WaitForSeconds(Random.Range(spawnMinSec, spawnMaxSec));
            Instantiate(ghost);
        }
    }
}
