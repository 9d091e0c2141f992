/*
 * Spawns random enemy prefabs at a left or right spawn point in an endless loop, with delay and
 * speed ranges that tighten as more levels are completed. Start fetches the player, sets the
 * ranges from PlayerHandler flags, then starts the coroutine. A spawn is skipped when the player
 * is within noSpawnRange on x of the chosen side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    /// <summary>
    /// To handle not spawning enemies when player is near the spawn spots
    /// </summary>
    private float noSpawnRange = 5f;
    [SerializeField] private GameObject[] enemies;
    private GameObject enemy;
    private int minSecs = 3;
    private int maxSpeed = 10;
    [SerializeField] private Transform leftPos, rightPos;
    private int enemyIndex;
    private int randomSide;
    private GameObject player;
    private int maxSecs;
    private int minSpeed;
    

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        HandleSpawnerParams();
        StartCoroutine(SpawnMonsers());
    }


    /// <summary>
    /// Higher completed levels raise the minimum speed and lower the maximum delay; for example,
    /// after level 2 speeds are 7 to 9 and waits 3 to 4 seconds.
    /// </summary>
    void HandleSpawnerParams()
    {
        if (PlayerHandler.level3Complete)
        {
            minSpeed = 8;
            maxSecs = 4;
            return;
        }
        else if (PlayerHandler.level2Complete)
        {
            minSpeed = 7;
            maxSecs = 5;
            return;
        }
        else if (PlayerHandler.level1Complete)
        {
            minSpeed = 6;
            maxSecs = 6;
            return;
        }
        minSpeed = 5;
        maxSecs = 7;
        return;
    }

    private IEnumerator SpawnMonsers()
    {
        while (true)
        {
            // Integer Random.Range excludes its maximum, so with no level done the wait is 3 to 6
            // whole seconds.
            yield return new WaitForSeconds(Random.Range(minSecs, maxSecs));
            enemyIndex = Random.Range(0, enemies.Length);
            randomSide = Random.Range(0, 2);
            if (randomSide == 0)
            {
                if (Mathf.Abs(player.transform.position.x - leftPos.position.x) > noSpawnRange)
                {
                    enemy = Instantiate(enemies[enemyIndex]);
                    enemy.transform.position = leftPos.position;
                    enemy.GetComponent<Enemy>().Speed = Random.Range(minSpeed, maxSpeed);
                }
            }
            else
            {
                if (Mathf.Abs(player.transform.position.x - rightPos.position.x) > noSpawnRange)
                {
                    enemy = Instantiate(enemies[enemyIndex]);
                    enemy.transform.position = rightPos.position;
                    // The right side negates the speed and flips the x scale so the enemy moves
                    // and faces left.
                    enemy.GetComponent<Enemy>().Speed = -Random.Range(minSpeed, maxSpeed);
                    enemy.transform.localScale = new Vector3(-1, 1, 1); // reverse it
                }
            }
        }
    }
}
