using UnityEngine;

/// <summary>
/// Pickup that comes to rest on the ground and gives ammo to the player who touches it.
/// </summary>
public class AmmoPickup : MonoBehaviour
{
    Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Ground")) // Check if colliding with the ground
        {
            // Zeroing velocity and making the body kinematic leaves the pickup resting where it
            // met the ground, so it doesn't slide or bounce.
            rb.velocity = Vector2.zero;
            rb.isKinematic = true;
        }

        if (other.gameObject.CompareTag("Player"))
        {
            WaterGun playerWaterGun = other.GetComponent<WaterGun>(); // Get the WaterGun component from the player

            // The pickup is removed only once ammo was actually given. If the player has no
            // WaterGun, it stays.
            if (playerWaterGun != null)
            {
                playerWaterGun.PickupAmmo(); // Add ammo to the water gun of the player
                Destroy(gameObject); // Destroy the ammo pickup object
            }
            else
            {
                Debug.LogError("WaterGun component not found on Player object."); // Log an error if the WaterGun component is not found
            }
        }
    }
}
