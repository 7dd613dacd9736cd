using UnityEngine;

/// <summary>
/// Keeps at most two enemies alive at once, up to maxSpawnLimit in total.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
    public GameObject[] enemyPrefabs; // Array of enemy prefabs
    public Transform[] spawnPoints; // Spawn points around the map
    public int maxSpawnLimit = 15; // Maximum number of enemies that can be spawned
    private int currentEnemiesAlive = 0; // Number of enemies currently alive
    private int totalEnemiesSpawned = 0; // Total number of enemies spawned
    /// <summary>
    /// Static, so it outlives scene loads. LevelManager resets it on restart.
    /// </summary>
    public static int totalKills = 0; // Static variable to store the number of kills

    void Start()
    {
        SpawnEnemies(); // Initially spawn enemies
    }

    public void OnEnemyDestroyed(GameObject destroyedEnemy)
    {
        // Nest deaths also lower the alive count, but only non-nest deaths count as kills and
        // trigger a refill.
        currentEnemiesAlive--;
        Debug.Log("Enemy destroyed. Current enemies alive: " + currentEnemiesAlive);

        if (!destroyedEnemy.CompareTag("Nest"))
        {
            totalKills++;
        }

        if (destroyedEnemy.CompareTag("Nest"))
        {
            Debug.Log("Nest destroyed!");
            return;
        }

        // Refill as soon as fewer than two remain.
        if (currentEnemiesAlive < 2 && totalEnemiesSpawned < maxSpawnLimit)
        {
            SpawnEnemies();
        }
    }

    void SpawnEnemies()
    {
        // Repeats the prefab cycle until two are alive. For example, with one prefab it runs twice
        // from empty.
        while (currentEnemiesAlive < 2 && totalEnemiesSpawned < maxSpawnLimit && enemyPrefabs.Length > 0)
        {
            // Each call starts at the first prefab, so earlier prefabs are chosen first.
            foreach (GameObject enemyPrefab in enemyPrefabs)
            {
                if (totalEnemiesSpawned >= maxSpawnLimit)
                    break; // Exit loop if spawn limit reached

                // GetValidSpawnPoint returns the first usable point, so spawns share one spot
                // while point activity is unchanged.
                Transform spawnPoint = GetValidSpawnPoint();
                if (spawnPoint != null)
                {
                    GameObject enemy = Instantiate(enemyPrefab, spawnPoint.position, spawnPoint.rotation);
                    currentEnemiesAlive++; // Increment number of enemies alive
                    totalEnemiesSpawned++; // Increment total enemies spawned

                    Debug.Log("Enemy spawned at: " + spawnPoint.position);
                    Debug.Log("Current enemies alive: " + currentEnemiesAlive);
                }
                else
                {
                    Debug.LogWarning("No valid spawn point found.");
                    return; // nowhere to spawn until the next kill
                }


                if (currentEnemiesAlive >= 2) // If maximum concurrent spawn count reached, break the loop
                    break;
            }
        }

        if (totalEnemiesSpawned >= maxSpawnLimit)
        {
            Debug.LogWarning("Maximum enemy spawn limit reached.");
        }
    }
    Transform GetValidSpawnPoint()
    {
        // Null and inactive entries are skipped. Array order decides priority.
        foreach (Transform spawnPoint in spawnPoints)
        {
            if (spawnPoint != null && spawnPoint.gameObject.activeInHierarchy)
            {
                return spawnPoint;
            }
        }
        return null; // No valid spawn point found
    }
    public int GetTotalEnemiesSpawned()
    {
        return totalEnemiesSpawned;
    }
}
