/*
 * Chases the Player-tagged object by moving its transform directly until within attackRange, then
 * deals damage on a cooldown. It turns to face the player every frame. lastAttackTime starts at 0,
 * so the first attack can land once Time.time reaches attackCooldown.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour
{

    public float moveSpeed = 2f;
    public float attackRange = 1.5f;
    public int damage = 10;
    public float attackCooldown = 1f;


    private bool isFacingRight = true;
    private Transform player;
    private Animator animator;
    private float lastAttackTime;

    void Start()
    {
        // Start is called before the first frame update
        player = GameObject.FindGameObjectWithTag("Player").transform;
        animator = GetComponent<Animator>();

        if (player == null)
        {
            Debug.LogError("Player not found!");
        }

        if (animator == null)
        {
            Debug.LogError("Animator component not found on enemy!");
        }
    }


    void Update()
    {
        // Update is called once per frame
        if (player != null)
        {
            float distanceToPlayer = Vector2.Distance(transform.position, player.position);
            if (distanceToPlayer > attackRange)
            {
                MoveTowardsPlayer();
            }
            else
            {
                // Example: with cooldown 1 and an attack at t=5.2, the next hit comes at t=6.2 or
                // later while the enemy stays in range.
                if (Time.time >= lastAttackTime + attackCooldown)
                {
                    AttackPlayer();
                    lastAttackTime = Time.time;
                }
            }
            // Facing is updated every frame, whether the enemy moved or attacked.
            FlipSprite();
        }
    }

    void MoveTowardsPlayer()
    {
        Debug.Log("Moving towards player");

        // MoveTowards caps each step at moveSpeed * deltaTime and never overshoots the player's
        // position.
        transform.position = Vector2.MoveTowards(transform.position, player.position, moveSpeed * Time.deltaTime);

        animator.SetBool("walk", true);
        animator.SetBool("attack", false);
    }

    void AttackPlayer()
    {
        Debug.Log("Attacking player");
        animator.SetBool("attack", true);
        animator.SetBool("walk", false);
        // Damage is applied only while the player is still within attackRange of the current
        // position.
        if (Vector2.Distance(transform.position, player.position) <= attackRange)
        {
            PlayerMovement playerMovement = player.GetComponent<PlayerMovement>();
            if (playerMovement != null)
            {
                playerMovement.TakeDamage(damage);
            }
            else
            {
                Debug.LogError("PlayerMovement component not found on player!");
            }
        }
    }

    private void FlipSprite()
    {
        if (player != null)
        {
            // When the x positions are equal, shouldFlip is false and the enemy faces left.
            bool shouldFlip = player.position.x > transform.position.x;
            if (shouldFlip != isFacingRight)
            {
                isFacingRight = shouldFlip;
                Vector3 localScale = transform.localScale;
                // Using Abs sets the sign directly instead of toggling it, so a positive x scale
                // always means facing right and the magnitude is kept.
                localScale.x = shouldFlip ? Mathf.Abs(localScale.x) : -Mathf.Abs(localScale.x);
                transform.localScale = localScale;
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // Shows the attack radius in the editor while the object is selected.
        Gizmos.DrawWireSphere(transform.position, attackRange);
    }
}
