/*
 * Drives a 2D player each frame: horizontal input sets the Rigidbody2D velocity, a jump is allowed
 * only when a ground overlap check succeeds, the sprite flips by scale, and footstep sounds are
 * paced by a timer. Trigger contacts send garbage and weapons to collector objects. Other scripts
 * call EnterDirtyWater/ExitDirtyWater, Heal, TakeDamage and ActivatePowerUp to change the player's
 * state. Health falling to zero or below reloads the active scene. The speed and jump values
 * captured in Start are the baseline that power-ups multiply and later restore.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class PlayerMovement : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float jumpForce = 10f;

    public float dirtyWaterDamageRate = 10f;

    public int maxHealth = 100;
    /// <summary>
    /// Backing value for health; Start sets it to maxHealth, TakeDamage lowers it and Heal raises
    /// it within 0..maxHealth.
    /// </summary>
    private int _health;

    public int health
    {
        get => _health;
        private set => _health = value;
    }


    public Transform groundCheck;
    public LayerMask groundLayer;

    private SpriteRenderer spriteRenderer;
    private Rigidbody2D rb;
    private bool isGrounded;
    private Animator animator;
    /// <summary>
    /// Baselines captured in Start; ActivatePowerUp writes these back into moveSpeed and jumpForce
    /// when a boost ends or is replaced.
    /// </summary>
    private float originalMoveSpeed;
    private float originalJumpForce;
    private bool isInDirtyWater;  
    public Coroutine powerUpCoroutine; // set by whoever starts ActivatePowerUp
    private GarbageCollector garbageCollector;
    private WeaponCollector weaponCollector;

    [Header("Audio Clips")]
    public AudioClip jumpSound;
    public AudioClip damageSound;
    public AudioClip deathSound;
    public AudioClip footstepSound;
    public AudioClip dirtyWaterFootstepSound;
    public AudioClip pickupSound;

    private AudioSource audioSource;
    /// <summary>
    /// Counts down only while walking on ground; since it starts at 0, the first step sounds at
    /// once and then once every footstepInterval seconds.
    /// </summary>
    private float footstepTimer;
    public float footstepInterval = 0.5f;
    void Start()
    {
        
        spriteRenderer = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        _health = maxHealth;
        Debug.Log("Player Health: " + _health);

        originalMoveSpeed = moveSpeed;
        originalJumpForce = jumpForce;
        // Scene lookups happen once; Garbage pickups go through this single found instance.
        garbageCollector = FindObjectOfType<GarbageCollector>();
        weaponCollector = FindObjectOfType<WeaponCollector>();
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        
        // Grounded when any collider on groundLayer overlaps a circle of radius 0.1 at
        // groundCheck; this is recomputed before the jump test each frame.
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, 0.1f, groundLayer);
        float horizontalInput = Input.GetAxisRaw("Horizontal");

        Vector2 movement = new Vector2(horizontalInput, 0f) * moveSpeed;
        // Only x is overwritten, so gravity and jump velocity on y carry over between frames.
        rb.velocity = new Vector2(movement.x, rb.velocity.y);

        if (Input.GetKeyDown(KeyCode.Space) && isGrounded)
        {
            rb.velocity = new Vector2(rb.velocity.x, jumpForce);
            PlaySound(jumpSound);
        }

        bool isWalking = Mathf.Abs(horizontalInput) > 0;
        animator.SetBool("walk", isWalking);
        // Facing follows the sign of the input through x scale; zero input keeps the last facing.
        if (horizontalInput > 0)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else if (horizontalInput < 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }

        if (isWalking && isGrounded)
        {
            // Both surfaces share one timer, so stepping into dirty water mid-stride keeps the
            // same cadence.
            if (isInDirtyWater)
            {
                footstepTimer -= Time.deltaTime;
                if (footstepTimer <= 0)
                {
                    PlaySound(dirtyWaterFootstepSound);
                    footstepTimer = footstepInterval;
                }
            }
            else
            {
                footstepTimer -= Time.deltaTime;
                if (footstepTimer <= 0)
                {
                    PlaySound(footstepSound);
                    footstepTimer = footstepInterval;
                }
            }
        }

        if (isInDirtyWater)
        {
            // The rate is per second, scaled by frame time: rate 10 at deltaTime 0.02 gives 0.2,
            // which TakeDamage rounds to the nearest int before subtracting.
            TakeDamage(dirtyWaterDamageRate * Time.deltaTime);
            Debug.Log("Player Health: " + _health);
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Garbage"))
        {
            garbageCollector.CollectGarbage(other.gameObject);
            PlaySound(pickupSound);
        }
        else if (other.gameObject.CompareTag("PowerUp"))
        {
            PlaySound(pickupSound);
        }
        else if (other.gameObject.CompareTag("Weapon"))
        {
            // Looks up WeaponCollector on the touched object itself, not the instance found in
            // Start; if the object has none, nothing is collected and no sound plays.
            WeaponCollector weaponCollector = other.GetComponent<WeaponCollector>();
            if (weaponCollector != null)
            {
                weaponCollector.CollectWeapon(other.gameObject);
                PlaySound(pickupSound);
            }
        }
    }
    public void EnterDirtyWater()
    {
        Debug.Log("Player entered dirty water");
        isInDirtyWater = true;
    }

    public void ExitDirtyWater()
    {
        Debug.Log("Player exited dirty water");
        isInDirtyWater = false;
    }

    public void TakeDamage(float damage)
    {
        // Health is not clamped here and can go negative; any value at or below 0 calls Die.
        _health -= Mathf.RoundToInt(damage);
        PlaySound(damageSound);
        StartCoroutine(FlashRed());


        if (_health <= 0)
        {
            Die();
        }
        else{
            StartCoroutine(FlashRed());
        }
    }

    public void Heal(int amount)
    {
        _health += amount;
        // For example, 90 plus 30 gives 120, which is clamped to a maxHealth of 100.
        _health = Mathf.Clamp(_health, 0, maxHealth);
        Debug.Log("Player Health: " + _health);
    }

    private void Die()
    {
        PlaySound(deathSound);
        // The static kill count is reset before reloading so that the restarted scene begins from
        // zero.
        EnemySpawner.totalKills = 0;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public IEnumerator ActivatePowerUp(float speedBoost, float jumpBoost, float duration)
    {
        // powerUpCoroutine still holds the previous run at this point, because PowerUp stores the
        // new handle only after StartCoroutine returns. Stopping it and restoring the baselines
        // keeps boosts from stacking: two 2x pickups give 2x, not 4x.
        if (powerUpCoroutine != null)
        {
            StopCoroutine(powerUpCoroutine);
            moveSpeed = originalMoveSpeed;
            jumpForce = originalJumpForce;
        }

        moveSpeed *= speedBoost;
        jumpForce *= jumpBoost;

        float timer = 0f;
        // Frame time is summed here; if the run is stopped early, the restore below never runs, so
        // the restore at the top covers that case.
        while (timer < duration)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        moveSpeed = originalMoveSpeed;
        jumpForce = originalJumpForce;
        powerUpCoroutine = null;
    }


    private IEnumerator FlashRed()
    {
        // Sets red for half a second, then white, whatever the colour was before.
        spriteRenderer.color = Color.red;
        yield return new WaitForSeconds(0.5f);
        spriteRenderer.color = Color.white;
    }

     private void PlaySound(AudioClip clip)
    {
        // A missing clip is skipped without error.
        if (clip != null)
        {
            audioSource.PlayOneShot(clip);
        }
    }
}
