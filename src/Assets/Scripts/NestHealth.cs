using UnityEngine;
using UnityEngine.SceneManagement;

public class NestHealth : MonoBehaviour
{
    public int maxHealth = 100;      
    public int currentHealth;        
    public GameObject destructionEffect; // Optional: Effect to spawn on destruction

    /// <summary>
    /// Static, so the count survives scene loads. GameManager and GameStatusUI read it.
    /// </summary>
    public static int nestKills = 0; // Variable to track nest kills

    void Start()
    {
        currentHealth = maxHealth; // Initializes health to maximum
    }

    public void TakeDamage(int damage)
    {
        currentHealth -= damage;

        if (currentHealth <= 0)
        {
            Die();
        }
    }

    void Die()
    {
       
        nestKills++;
        // Optional: Spawns destruction effect
        if (destructionEffect != null)
        {
            Instantiate(destructionEffect, transform.position, Quaternion.identity);
        }

        // Destroys the nest GameObject
        Destroy(gameObject);
        // Right after the increment this holds whenever the count started at zero or more, so
        // LevelThree loads.
        if (nestKills >= 1)
        {
            Debug.Log("Nest destroyed! You win!");
            SceneManager.LoadScene("LevelThree");
        }
    }
}
