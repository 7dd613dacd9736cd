using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Matches the target shown by GameStatusUI. The two must be kept in step.
    /// </summary>
    private int totalEnemiesRequired = 20; // Number of enemies required to destroy before destroying the nest
    private bool canDestroyNest = false; // Flag to indicate if the nest can be destroyed

    [Header("Audio Clips")]
    public AudioClip destroySound;
      

    private AudioSource audioSource;


    /// <summary>
    /// Polls the static counters every frame instead of being notified.
    /// </summary>
    void Update()
    {
        // Access the current values of totalKills
        int currentKills = EnemySpawner.totalKills;
        Debug.Log("Total kills: " + currentKills);

        // Get reference to the AudioSource component
            audioSource = GetComponent<AudioSource>();

        // Check if the total kills have reached the required kills to destroy the nest
        if (currentKills >= totalEnemiesRequired && !canDestroyNest)
        {
            Debug.Log("You can kill the nest now!");
            PlaySound(destroySound);
            // This flag latches, so the unlock sound plays only once.
            canDestroyNest = true;
        }

        // Check if the nest is actually destroyed
        if (canDestroyNest && NestHealth.nestKills == 1)
        {
            // Needs nestKills exactly 1. It is static, so it carries across scene loads.
            Debug.Log("Nest destroyed! You win!");
            SceneManager.LoadScene("LevelTwo");
        }
    }
    void PlaySound(AudioClip clip)
    {
        if (clip != null)
        {
            // audioSource is fetched in Update, so an AudioSource must sit on this object.
            audioSource.PlayOneShot(clip);
        }
    }
}
