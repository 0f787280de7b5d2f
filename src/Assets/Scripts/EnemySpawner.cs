/*
 * Spawns batches of enemy copies at this object's position and rotation, starting immediately and
 * repeating every spawnDelay seconds.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField]
    private float spawnDelay = 5.0f;
    [SerializeField]
    private int maxSpawnCount = 3;
    [SerializeField]
    private GameObject enemy;

    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("SpawnEnemy", 0f, spawnDelay);
    }

    void SpawnEnemy()
    {
        // The integer Range excludes its upper bound, so the +1 gives 1 to maxSpawnCount enemies
        // (one to three with the default 3).
        int spawnCount = UnityEngine.Random.Range(1, maxSpawnCount+1);

        for (int i = 0; i < spawnCount; i++)
        {

            Instantiate(enemy, transform.position, transform.rotation);
        }
    }
}
