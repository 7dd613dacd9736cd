using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Slider healthSlider; // Reference to the Slider component
    private PlayerMovement player; // Reference to the PlayerMovement script

    void Start()
    {
        // Finds the PlayerMovement script in the scene
        player = FindObjectOfType<PlayerMovement>();

        // A PlayerMovement must be in the scene at Start, since maxHealth is read here.
        if (healthSlider != null)
        {
            // Sets the slider's max value and initial value to match the player's max health
            healthSlider.maxValue = player.maxHealth;
            healthSlider.value = player.maxHealth;
        }
    }

    void Update()
    {
        UpdateHealthBar();
    }

    void UpdateHealthBar()
    {
        // The slider follows player.health every frame. maxValue stays as it was set at Start.
        if (player != null && healthSlider != null)
        {
            // Updates the slider's value based on the player's current health
            healthSlider.value = player.health;
        }
    }
}
