/*
 * Enemy shot that finds hits by line-casting from its previous position to its current one each
 * frame. It deals 20 damage to the player and is destroyed on Player, Ground or Enemy hits.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float speed = 20f;
    private Vector3 lastPosition;

    void Start()
    {
        Collider2D collider = GetComponent<Collider2D>();
        if(collider)
        {
            // Removing its own collider keeps the line cast, which starts at the projectile, from
            // reporting the projectile itself.
            Destroy(collider);
        }
        lastPosition = transform.position;
    }

    void Update()
    {
        RaycastHit2D hit = Physics2D.Linecast(lastPosition, transform.position);
        if (hit.collider != null)
        {
            Debug.Log("Projectile hit: " + hit.collider.name);
            if (hit.collider.CompareTag("Player"))
            {
                hit.collider.GetComponent<PlayerMovement>().TakeDamage(20);
                Destroy(gameObject);
            }
            else if (hit.collider.CompareTag("Ground") || hit.collider.CompareTag("Enemy"))
            {
                Destroy(gameObject);
            }
        }
        // Updated after the check so the next cast covers exactly the next frame's travel.
        lastPosition = transform.position;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player"))
        {
            if (other.CompareTag("Ground") || other.CompareTag("Enemy"))
            {
                Destroy(gameObject);
            }
        }
    }
}
