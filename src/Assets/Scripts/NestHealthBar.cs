using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mirrors the NestHealth on the same object into a slider every frame.
/// </summary>
public class NestHealthBar : MonoBehaviour
{
    public Slider healthSlider; // Reference to the Slider component
    private NestHealth nest; // Reference to the NestHealth script

    void Start()
    {
        // Get the NestHealth component attached to the same GameObject
        nest = GetComponent<NestHealth>();

        // Without a slider, the max is never set, and Update skips as well.
        if (healthSlider == null)
        {
            Debug.LogError("Health slider is not assigned to the NestHealthBar script. Please assign a Slider GameObject.");
            return;
        }

        // maxValue is read once here, so later changes to maxHealth don't rescale the bar.
        if (nest != null)
        {
            // Sets the slider's max value and initial value to match the nest's max health
            healthSlider.maxValue = nest.maxHealth;
            healthSlider.value = nest.maxHealth;
        }
    }

    void Update()
    {
        UpdateHealthBar();
    }

    void UpdateHealthBar()
    {
        // Either reference may be missing, so both are checked every frame.
        if (nest != null && healthSlider != null)
        {
            // Updates the slider's value based on the nest's current health
            healthSlider.value = nest.currentHealth;
        }
    }
}
