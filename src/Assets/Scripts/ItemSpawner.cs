/*
 * Periodically scatters random item prefabs over a square around the world origin at this object's
 * height. The first batch comes after one second, then one every spawnDelay seconds.
 */
using UnityEngine;

public class ItemSpawner : MonoBehaviour
{
    [SerializeField]
    private float spawnDelay = 15.0f;
    [SerializeField]
    private int maxSpawnX = 5;
    [SerializeField]
    private int maxSpawnZ = 5;
    [SerializeField]
    private int maxNumSpawn = 6;

    [SerializeField]
    private GameObject[] items;

    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("Spawn", 1, spawnDelay);
    }

    void Spawn()
    {
        // The upper bound is exclusive, so the default 6 yields 1 to 5 items per call.
        int numberToSpawn = UnityEngine.Random.Range(1, maxNumSpawn);

        for (int i = 0; i < numberToSpawn; i++)
        {

            int itemToSpawn = UnityEngine.Random.Range(0, items.Length);
            // The integer overload is used, so with maxSpawnX 5 this picks -5 to 5 inclusive
            // before converting to float.
            float spawnX = UnityEngine.Random.Range(-maxSpawnX, maxSpawnX + 1);
            float spawnZ = UnityEngine.Random.Range(-maxSpawnZ, maxSpawnZ + 1);

            Instantiate(items[itemToSpawn], new Vector3(spawnX, transform.position.y, spawnZ) , transform.rotation);
        }
    }
}
