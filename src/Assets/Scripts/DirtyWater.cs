using UnityEngine;

public class DirtyWater : MonoBehaviour
{
    /// <summary>
    /// Holds the last player who entered. Both the damage tick and the exit act on it.
    /// </summary>
    private PlayerMovement player;

    // Trigger when the player enters the collider
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            player = other.GetComponent<PlayerMovement>();
            if (player != null)
            {
                // The first tick lands immediately (delay 0), then one follows every second until
                // exit cancels it.
                player.EnterDirtyWater();
                // Start continuously reducing player's health
                InvokeRepeating("DamagePlayer", 0f, 1f);
            }
        }
    }

    // Trigger when the player exits the collider
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            if (player != null)
            {
                player.ExitDirtyWater();
                CancelInvoke("DamagePlayer");
            }
        }
    }

    // Function to reduce player's health
    private void DamagePlayer()
    {
        if (player != null)
        {
            // 10 health per second while inside.
            player.TakeDamage(10f);
        }
    }
}
