using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Health for regular enemies and the boss. A boss death shows the win canvas.
/// </summary>
public class EnemyHealth : MonoBehaviour
{
    public int maxHealth = 100;
    public int currentHealth;
    public float damageColorDuration = 0.5f;
    private SpriteRenderer spriteRenderer;

    public Canvas uiCanvas;
    /// <summary>
    /// Wired up in Start. Both this and uiCanvas must be assigned in the inspector.
    /// </summary>
    public Button yourButton;

    void Start()
    {
        currentHealth = maxHealth;
        spriteRenderer = GetComponent<SpriteRenderer>();

        //want the UI to be disbaled until the boss is defeated
        uiCanvas.enabled = false;

        // Hooks the restart handler to the button
        yourButton.onClick.AddListener(OnRestartButtonClicked);
    }

    public void TakeDamage(int damage)
    {
        currentHealth -= damage;

        // Clamped at 0 so health bars never read negative.
        if (currentHealth <= 0)
        {
            currentHealth = 0;
            Die();
        }
        else
        {
            // Only surviving hits flash. A dead object is destroyed instead.
            StartCoroutine(FlashRed());
        }
    }

    void Die()
    {
        // Every death, boss or not, is reported to an EnemySpawner if one exists, and that lowers
        // its alive count.
        EnemySpawner enemySpawner = FindObjectOfType<EnemySpawner>();

        if (enemySpawner != null)
        {
            enemySpawner.OnEnemyDestroyed(gameObject);
        }

        // Destroy takes effect at the end of the frame, so ShowWinMenu still runs after it.
        if (CompareTag("Boss"))
        {
            Destroy(gameObject); // Destroy the boss

            // Show the win menu
            ShowWinMenu();
        }

        Destroy(gameObject); // Destroy the enemy immediately
    }

    private void ShowWinMenu()
    {
        // Enable the Canvas
        uiCanvas.enabled = true;
        
    }

    void OnDismissButtonClicked()
    {
        // Find the GameObject with the specified name
        GameObject popup = GameObject.Find("WinMenu");

        // Dismiss the pop-up by destroying the GameObject
        Destroy(popup);
    }

    // Method to handle button click event
    void OnRestartButtonClicked()
    {
        Debug.Log("Restart button clicked");
        // Restart the level
        SceneManager.LoadScene("NewScene");
    }

    /// <summary>
    /// Restores Color.white after damageColorDuration seconds (0.5 by default), not the sprite's
    /// previous color.
    /// </summary>
    System.Collections.IEnumerator FlashRed()
    {
        spriteRenderer.color = Color.red;
        yield return new WaitForSeconds(damageColorDuration);
        spriteRenderer.color = Color.white;
    }
}
