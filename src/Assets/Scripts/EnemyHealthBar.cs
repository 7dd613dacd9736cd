using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mirrors the EnemyHealth on the same object into a slider every frame.
/// </summary>
public class EnemyHealthBar : MonoBehaviour
{
    public Slider healthSlider; // Reference to the Slider component
    private EnemyHealth enemy; // Reference to the EnemyHealth script

    void Start()
    {
        // Get the EnemyHealth component attached to the same GameObject
        enemy = GetComponent<EnemyHealth>();

        // Without a slider, the max is never set, and Update skips as well.
        if (healthSlider == null)
        {
            Debug.LogError("Health slider is not assigned to the EnemyHealthBar script. Please assign a Slider GameObject.");
            return;
        }

        // maxValue is read once here, so later changes to maxHealth don't rescale the bar.
        if (enemy != null)
        {
            // Sets the slider's max value and initial value to match the enemy's max health
            healthSlider.maxValue = enemy.maxHealth;
            healthSlider.value = enemy.maxHealth;
        }
    }

    void Update()
    {
        UpdateHealthBar();
    }

    void UpdateHealthBar()
    {
        // Either reference may be missing, so both are checked every frame.
        if (enemy != null && healthSlider != null)
        {
            // Updates the slider's value based on the enemy's current health
            healthSlider.value = enemy.currentHealth;
        }
    }
}
