/*
 * Drives a boss that each frame either attacks the Player-tagged target or walks toward it. When
 * the attack cooldown has run out, it picks by distance: a melee hit inside meleeAttackRange, a
 * projectile volley inside rangedAttackRange, or else a walk toward the player. The walk only
 * happens while the attached EnemyHealth is above 10% of its maximum. During the cooldown the boss
 * stands still. The facingRight flag is shared: Flip keeps it in step with the sprite, and
 * RangedAttack reads it to aim projectiles.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossAI : MonoBehaviour
{
    public float moveSpeed = 5f; // speed of the boss
    public float attackCooldown = 2f; // time between attacks
    public float meleeAttackRange = 2f; // range for melee attacks
    public float rangedAttackRange = 10f; // Range for ranged attacks
    public Transform[] attackPoints; // points from where melee attack will happen
    public Transform[] nozzles; // nozzles from where ranged attack will happen
    public GameObject projectilePrefab; // Prefab for the projectile
    public float maxHealth = 500f; // Maximum health points for the boss
    public float currentHealth; // Current health points for the boss
    
    private Rigidbody2D rb;
    private Transform target;
    private Animator animator;
    private float nextAttackTime;
    private bool facingRight = false;
    private EnemyHealth enemyHealth; // the boss's damage lands here

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        // The player is looked up once, so an object tagged Player must exist when Start runs.
        target = GameObject.FindGameObjectWithTag("Player").transform; // Boss will move towards the player
        currentHealth = maxHealth;
        enemyHealth = GetComponent<EnemyHealth>();
    }

    void Update()
    {
        // Example: with attackCooldown 2, an attack at t=10 blocks the next choice until t=12, and
        // the else branch zeroes velocity in between.
        if (Time.time >= nextAttackTime)
        {
            float distanceToPlayer = Vector2.Distance(rb.position, target.position);

            if (distanceToPlayer <= meleeAttackRange)
            {
                MeleeAttack();
                animator.SetTrigger("MeleeAttack");
                nextAttackTime = Time.time + attackCooldown;
            }
            else if (distanceToPlayer <= rangedAttackRange)
            {
                RangedAttack();
                nextAttackTime = Time.time + attackCooldown; // Resetting the attack cooldown
            }
            else
            {
                // The threshold uses EnemyHealth's values. With maxHealth 100, the boss walks only
                // while currentHealth is above 10.
                if (enemyHealth.currentHealth > enemyHealth.maxHealth * 0.1f)
                {
                    MoveTowardsPlayer();
                    animator.SetBool("IsWalking", true);
                }
                else
                {
                    animator.SetBool("IsWalking", false); // Stop walking if health is below 10%
                    rb.velocity = Vector2.zero;
                }
            }
        }
        else
        {
            animator.SetBool("IsWalking", false); // Stop walking if attacking
            rb.velocity = Vector2.zero;
        }
    }

    void MoveTowardsPlayer()
    {
        Vector2 direction = ((Vector2)target.position - rb.position).normalized;
        rb.velocity = direction * moveSpeed;

        // The boss flips only when its horizontal velocity disagrees with its facing. A purely
        // vertical direction (x == 0) leaves the facing unchanged.
        if (rb.velocity.x > 0 && !facingRight)
        {
            Flip();
        }
        else if (rb.velocity.x < 0 && facingRight)
        {
            Flip();
        }
    }

    void Flip()
    {
        facingRight = !facingRight;
        Vector3 scale = transform.localScale;
        // Negating the x scale mirrors the sprite and all child transforms, so the attackPoints
        // and nozzles move to the other side too.
        scale.x *= -1;
        transform.localScale = scale;
    }

    void MeleeAttack()
    {
        // The integer Random.Range excludes its maximum, so any index from 0 to Length-1 can be
        // chosen.
        Transform randomAttackPoint = attackPoints[Random.Range(0, attackPoints.Length)];
        foreach (Collider2D hit in Physics2D.OverlapCircleAll(randomAttackPoint.position, meleeAttackRange))
        {
            if (hit.CompareTag("Player"))
            {
                // Every overlapping collider tagged Player takes 20 damage. The search radius
                // reuses meleeAttackRange around the chosen point.
                hit.GetComponent<PlayerMovement>().TakeDamage(20); // as the boss's Projectile hits
            }
        }
    }

    void RangedAttack()
    {
        Transform[] selectedNozzles;

        if (Random.value < 0.1f) // 10% chance for ultimate attack
        {
            // A Fisher-Yates shuffle on a copy gives three distinct nozzles. GetRange(0, 3) needs
            // at least three entries in nozzles.
            List<Transform> shuffledNozzles = new List<Transform>(nozzles);
            for (int i = 0; i < shuffledNozzles.Count; i++)
            {
                // j runs from i to Count-1, so an element can stay in place and each order is
                // equally likely.
                int j = Random.Range(i, shuffledNozzles.Count);
                Transform temp = shuffledNozzles[i];
                shuffledNozzles[i] = shuffledNozzles[j];
                shuffledNozzles[j] = temp;
            }
            selectedNozzles = shuffledNozzles.GetRange(0, 3).ToArray(); // Select 3 unique nozzles
        }
        else
        {
            selectedNozzles = new Transform[] { nozzles[Random.Range(0, nozzles.Length)] };
        }

        foreach (Transform nozzle in selectedNozzles)
        {
            GameObject projectile = Instantiate(projectilePrefab, nozzle.position, nozzle.rotation);
            Rigidbody2D rb = projectile.GetComponent<Rigidbody2D>();
            // Projectiles travel along facingRight rather than the nozzle's rotation, which only
            // sets the spawned object's orientation.
            Vector2 direction = facingRight ? Vector2.right : Vector2.left;
            rb.velocity = direction * projectile.GetComponent<Projectile>().speed;
           

            animator.SetTrigger("RangedAttack");
        }
    }
}
