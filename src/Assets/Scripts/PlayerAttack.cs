using UnityEngine;
using System.Collections;

/// <summary>
/// Melee swing on Q that damages EnemyHealth or NestHealth targets and knocks enemies back.
/// </summary>
public class PlayerAttack : MonoBehaviour
{
    public float attackRange = 1f;
    public int attackDamage = 10;
    public Animator animator;
    public Transform attackPoint;
    public LayerMask enemyLayers;
    public float attackCooldown = 0.5f; // Adjust as needed
    public float attackAnimationDuration = 0.5f; // Adjust as needed

    private float lastAttackTime;

    public float knockbackForce = 10f; // Adjust the knockback force as needed

    [Header("Audio Clips")]
    public AudioClip swingSound;
   
      

    private AudioSource audioSource;

    void Update()
    {

        // Get reference to the AudioSource component
            audioSource = GetComponent<AudioSource>();
           

        // Cooldown runs from the last swing. lastAttackTime starts at 0, so the first swing is
        // possible after 0.5 seconds by default.
        if (Input.GetKeyDown(KeyCode.Q) && Time.time >= lastAttackTime + attackCooldown)
        {
            PAttack();
            lastAttackTime = Time.time;
        }
    }  

    void PAttack()
    {
        // Stays true for attackAnimationDuration, then ResetAttack clears it.
        animator.SetBool("attack", true);

        // Get reference to the AudioSource component
            audioSource = GetComponent<AudioSource>();

            // Start the coroutine to apply damage and knockback after a delay
            StartCoroutine(ApplyDamageAndKnockback());   
    // Plays the swinging sound
    PlaySound(swingSound);     

        // Start the coroutine to reset the attack after a delay
        StartCoroutine(ResetAttack());
    }

    /// <summary>
    /// Targets are gathered 0.15 seconds after the press, at their positions at that moment, not
    /// where they were at the press.
    /// </summary>
    IEnumerator ApplyDamageAndKnockback()
    {
        // Wait for a delay before applying damage and knockback
        yield return new WaitForSeconds(0.15f); // Adjust the delay as needed

        // Detect enemies in range of attack
        Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(attackPoint.position, attackRange, enemyLayers);

        // Damage enemies
        foreach (Collider2D enemy in hitEnemies)
        {
            EnemyHealth health = enemy.GetComponent<EnemyHealth>();
            // EnemyHealth wins over NestHealth. A collider with both takes only the enemy damage.
            if (health != null)
            {
                health.TakeDamage(attackDamage);

                // Apply knockback only if the enemy has a Rigidbody2D component
                Rigidbody2D enemyRigidbody = enemy.GetComponent<Rigidbody2D>();
                if (enemyRigidbody != null)
                {
                    // Points from the player to the enemy, so the push is away from the player.
                    // Normalizing keeps the force independent of distance.
                    Vector2 knockbackDirection = (enemy.transform.position - transform.position).normalized;
                    // Impulse applies knockbackForce as an instant change in momentum.
                    enemyRigidbody.AddForce(knockbackDirection * knockbackForce, ForceMode2D.Impulse);
                }
            }
             else
            {
                NestHealth nest = enemy.GetComponent<NestHealth>();
                if (nest != null)
                {
                    nest.TakeDamage(attackDamage);

                }
            }
        }
    }

    IEnumerator ResetAttack()
    {
        // Wait for the duration of the attack animation
        yield return new WaitForSeconds(attackAnimationDuration);

        // Reset the attack animation
        animator.SetBool("attack", false);
    }

 void PlaySound(AudioClip clip)
{
    if (clip != null)
    {
        // audioSource is fetched in Update and PAttack, so an AudioSource must sit on this object.
        audioSource.PlayOneShot(clip);
    }
}
    void OnDrawGizmosSelected()
    {
        // Editor gizmo, skipped until attackPoint is assigned.
        if (attackPoint == null)
            return;

        Gizmos.DrawWireSphere(attackPoint.position, attackRange);
    }
}
