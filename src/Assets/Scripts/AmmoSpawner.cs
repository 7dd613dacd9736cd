using System.Collections;
using UnityEngine;

/// <summary>
/// Spawner that swings left and right and drops a pickup at its current position every
/// spawnInterval seconds.
/// </summary>
public class AmmoSpawner : MonoBehaviour
{
    public GameObject ammoPickupPrefab; // Reference to the ammo pickup prefab
    public float spawnInterval = 3.0f; // Time interval between ammo spawns
    public float moveDistance = 5.0f; // Distance the floating ammo travels
    public float moveSpeed = 2.0f; // Speed of floating ammo movement
    public Transform[] spawnPoints; 

    private Vector3 startPos; // Starting position of floating ammo
    private Vector3 endPos; // Ending position of floating ammo
    private float startTime; // Time when the floating started

    private void Start()
    {
        startPos = transform.position; // Set the starting position of floating ammo
        endPos = startPos + Vector3.right * moveDistance; // Calculate the ending position
        startTime = Time.time; // Set the start time

        StartCoroutine(SpawnAmmoPickups());
    }

    private IEnumerator SpawnAmmoPickups()
    {
        while (true)
        {
            // Each pickup appears wherever the moving spawner is at that moment.
            Instantiate(ammoPickupPrefab, transform.position, Quaternion.identity);
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    private void Update()
    {
        float elapsedTime = Time.time - startTime; // Calculate elapsed time
        // With moveDistance 5 and moveSpeed 2, the fraction grows by 0.4 per second, so one leg
        // takes 2.5 seconds.
        float fractionOfTravel = (elapsedTime * moveSpeed) / moveDistance; // Calculate fraction of travel based on speed
        // PingPong folds the fraction back and forth in 0..1 so the spawner oscillates between the
        // two ends. SmoothStep eases it at both ends.
        transform.position = Vector3.Lerp(startPos, endPos, Mathf.SmoothStep(0f, 1f, Mathf.PingPong(fractionOfTravel, 1f))); // Move the ammo

        // Vector3 equality in Unity is approximate. The swap happens only when the eased position
        // lands within that tolerance of endPos.
        if (transform.position == endPos)
        {
            Vector3 temp = startPos; // Swaping the start and end positions
            startPos = endPos;
            endPos = temp;

            startTime = Time.time;
        }
    }
}
