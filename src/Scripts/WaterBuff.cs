/*
 * Pickup that runs a healing coroutine on a touching player and then hides itself.
 */
using UnityEngine;
using System.Collections;

public class WaterBuff : MonoBehaviour
{
    public int healthPerSecond = 30;
    public float duration = 10f;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerMovement playerMovement = other.GetComponent<PlayerMovement>();
            if (playerMovement != null)
            {
                // Started on the player because this object is deactivated next, which would stop
                // coroutines it owns.
                playerMovement.StartCoroutine(RegenerateHealth(playerMovement));
                gameObject.SetActive(false);
            }
        }
    }

    IEnumerator RegenerateHealth(PlayerMovement playerMovement)
    {
        float timer = 0f;
        while (timer < duration)
        {
            playerMovement.Heal(healthPerSecond);
            yield return new WaitForSeconds(1f);
            // timer counts whole seconds, so a duration of 10 gives ten heals of 30 each.
            timer++;
        }
    }
}
