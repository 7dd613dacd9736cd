/*
 * Pickup that starts a timed speed and jump boost on a Player-tagged object that has
 * PlayerMovement, then destroys itself.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public float speedBoost = 2f;
    public float jumpBoost = 2f;
    public float duration = 5f;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerMovement player = other.GetComponent<PlayerMovement>();
            if (player != null)
            {
                // The coroutine runs on the player, so it keeps going after this object is
                // destroyed.
                player.powerUpCoroutine = player.StartCoroutine(player.ActivatePowerUp(speedBoost, jumpBoost, duration));
                Destroy(gameObject);
            }
        }
    }
}
