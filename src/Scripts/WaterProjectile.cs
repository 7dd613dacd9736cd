/*
 * Player projectile that launches itself with an impulse along its right axis and expires after
 * lifetime seconds. On trigger contact with Enemy or Boss objects it applies damage through
 * EnemyHealth and then destroys itself.
 */
using UnityEngine;

public class WaterProjectile : MonoBehaviour
{
    public float speed = 100f;
    public float lifetime = 2f;
    public GameObject explosionEffect;
    public int damage = 20;

    private Rigidbody2D rb;

    public AudioClip collisionSound;
    private AudioSource audioSource;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * speed, ForceMode2D.Impulse);

        audioSource = GetComponent<AudioSource>();
        if (audioSource != null)
        {
            audioSource.enabled = true;
        }
        // The self-destruct timer removes shots that never touch a destroying tag.
        Destroy(gameObject, lifetime);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
       
        if (collision.CompareTag("Enemy"))
        {
            DamageEnemy(collision.gameObject);  // Call DamageEnemy method
            Destroy(gameObject);  // Destroy the projectile after applying damage
        }
        else if (collision.CompareTag("Ground"))
        {
            Destroy(gameObject);
        }
        else if (collision.CompareTag("Boss"))
        {
            DamageEnemy(collision.gameObject);  // Call DamageEnemy method
            Destroy(gameObject);  // Destroy the projectile after applying damage
        }

        // The effect and the sound run for every trigger, including untagged ones that leave the
        // projectile alive. Destroy above takes effect at the end of the frame, so
        // transform.position is still valid here.
        if (explosionEffect != null)
        {
            Instantiate(explosionEffect, transform.position, transform.rotation);
        }
        if (collisionSound != null && audioSource != null && audioSource.enabled)
        {
            audioSource.PlayOneShot(collisionSound);
        }
    }

    void DamageEnemy(GameObject enemy)
    {
        // Objects without EnemyHealth take no damage, but the caller still destroys the
        // projectile.
        EnemyHealth enemyHealth = enemy.GetComponent<EnemyHealth>();
        if (enemyHealth != null)
        {
            enemyHealth.TakeDamage(damage);  // Deal damage to the enemy
        }
    }
}
