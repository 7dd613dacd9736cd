/*
 * Player weapon that spends one ammo per E press to spawn a water projectile at the nozzle,
 * limited by a cooldown, and shows the ammo count in a TextMeshPro label.
 */
using UnityEngine;
using TMPro;

public class WaterGun : MonoBehaviour
{
    public GameObject waterProjectilePrefab;
    public Transform nozzle;
    public float fireRate = 0.2f;
    public TextMeshProUGUI ammoText;
    public int maxAmmo = 10;
    private int currentAmmo;
    private float nextFireTime;

    void Start()
    {
        // Starts empty, so nothing fires until PickupAmmo is called.
        currentAmmo = 0;
        UpdateAmmoText();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && Time.time >= nextFireTime && currentAmmo > 0)
        {
            ShootProjectile();
            // The cooldown is 1/fireRate seconds; a fireRate of 0.2 makes the next shot wait 5
            // seconds.
            nextFireTime = Time.time + 1f / fireRate;
            currentAmmo--;
            UpdateAmmoText();
        }
    }

    void ShootProjectile()
    {
        GameObject waterProjectile = Instantiate(waterProjectilePrefab, nozzle.position, nozzle.rotation);
        Rigidbody2D rb = waterProjectile.GetComponent<Rigidbody2D>();
        // Velocity uses the gun's right direction and the speed field of the spawned
        // WaterProjectile.
        rb.velocity = transform.right * waterProjectile.GetComponent<WaterProjectile>().speed;
    }

    public void PickupAmmo()
    {
        // Adds one, capped at maxAmmo; at 10 of 10, a pickup leaves it at 10.
        currentAmmo = Mathf.Clamp(currentAmmo + 1, 0, maxAmmo);
        UpdateAmmoText();
        Debug.Log("Ammo picked up. Current ammo: " + currentAmmo);
    }

    void UpdateAmmoText()
    {
        if (ammoText != null)
        {
            ammoText.text = "Ammo: " + currentAmmo.ToString();
        }
    }
}
