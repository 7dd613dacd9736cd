/*
 * Builds the whole arena scene in code when Program's sceneLoaded handler sees NewScene load:
 * ground, HUD and menus, managers, the player with its attack and water gun, pickups, water,
 * enemies, the nest and the boss. Make places an object with an optional box collider, Child hangs
 * an object at an offset under a parent, and Prefab marks a template that stays out of play until
 * copied. Build fills each script's fields by hand, so an object must exist before the field that
 * holds it is set: the HUD texts, the win canvas and every prefab come first. Positions are world
 * units along a ground whose top is at y 0.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// Builds "NewScene" as the scene would hold it: one of each part, placed along the ground so that
// each can be reached by walking or jumping. Left of the start: the garbage; over it: the weapon;
// to the right: dirty water, water buff, power-up, ammo, enemies, nest and the boss.
public static class Arena
{
    /// <summary>
    /// Layer numbers for the ground and for whatever the player's attack should hit; masks are
    /// built from them as 1 &lt;&lt; layer, so 8 gives 256 and 9 gives 512.
    /// </summary>
    const int groundLayer = 8;
    const int enemyLayer = 9;

    public static void Build()
    {
        // A solid 260 by 1 box centred at (80, -0.5) spans x -50 to 210 with its top at y 0, so an
        // object whose bottom is at y 0 rests on it, e.g. the player at y 0.5 with height 1.
        Make("Ground", "Ground", 80f, -0.5f, 260f, 1f, true).layer = groundLayer;

        // HUD and menus
        GameObject hud = Make("HUD", "Untagged", 0f, 0f);
        // The HUD canvas stays enabled, so Program.Status lists its texts and slider; texts under
        // a disabled canvas are left out.
        hud.AddComponent<Canvas>();
        Slider healthSlider = Child(hud, "HealthBar", 0f, 0f).AddComponent<Slider>();
        healthSlider.gameObject.AddComponent<HealthBar>().healthSlider = healthSlider;
        TextMeshProUGUI statusText = Child(hud, "StatusText", 0f, 0f).AddComponent<TextMeshProUGUI>();
        statusText.gameObject.AddComponent<GameStatusUI>().statusText = statusText;
        // These three texts get no script of their own; they are handed below to the garbage
        // collector, the weapon collector and the water gun.
        TextMeshProUGUI garbageText = Child(hud, "GarbageText", 0f, 0f).AddComponent<TextMeshProUGUI>();
        TextMeshProUGUI weaponText = Child(hud, "WeaponText", 0f, 0f).AddComponent<TextMeshProUGUI>();
        TextMeshProUGUI ammoText = Child(hud, "AmmoText", 0f, 0f).AddComponent<TextMeshProUGUI>();

        GameObject startMenu = Make("StartMenu", "Untagged", 0f, 0f);
        startMenu.AddComponent<Canvas>();
        StartGameMenu startGameMenu = startMenu.AddComponent<StartGameMenu>();
        startGameMenu.startMenu = startMenu;
        startGameMenu.startButton = MakeButton(startMenu, "StartButton", "Start Game");

        GameObject winMenu = Make("WinMenu", "Untagged", 0f, 0f);
        Canvas winCanvas = winMenu.AddComponent<Canvas>();
        // Disabled at first, so the win text and restart button stay hidden and Program's click
        // command can't find the button; this canvas becomes the boss's menu in Foe.
        winCanvas.enabled = false;
        Child(winMenu, "WinText", 0f, 0f).AddComponent<Text>().text = "You Win!";
        Button restartButton = MakeButton(winMenu, "RestartButton", "Restart");

        Make("LevelManager", "Untagged", 0f, 0f).AddComponent<LevelManager>();
        GameObject gameManager = Make("GameManager", "Untagged", 0f, 0f);
        gameManager.AddComponent<AudioSource>();
        gameManager.AddComponent<GameManager>().destroySound = Clip("destroy");

        // Player
        GameObject player = Make("Player", "Player", 0f, 0.5f, 1f, 1f, true);
        // With Time.deltaTime fixed at 0.02, gravity scale 3 adds about 9.81 × 3 × 0.02 ≈ 0.59
        // units/s of fall speed each frame in Engine.Step.
        player.AddComponent<Rigidbody2D>().gravityScale = 3f;
        player.AddComponent<SpriteRenderer>();
        Animator animator = player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        // Local y -0.5 is the player's bottom edge, half its height of 1 below the centre.
        movement.groundCheck = Child(player, "GroundCheck", 0f, -0.5f).transform;
        movement.groundLayer = 1 << groundLayer;
        movement.jumpSound = Clip("jump");
        movement.damageSound = Clip("damage");
        movement.deathSound = Clip("death");
        movement.footstepSound = Clip("footstep");
        movement.dirtyWaterFootstepSound = Clip("dirtyWaterFootstep");
        movement.pickupSound = Clip("pickup");
        PlayerAttack attack = player.AddComponent<PlayerAttack>();
        attack.animator = animator;
        // 0.8 right of the centre, just past the player's half-width of 0.5.
        attack.attackPoint = Child(player, "AttackPoint", 0.8f, 0f).transform;
        attack.enemyLayers = 1 << enemyLayer;
        attack.swingSound = Clip("swing");
        // A 0.3 trigger box marked as prefab is not active in the hierarchy, so physics, Update
        // and Find all skip it until a copy is made.
        GameObject waterProjectile = Prefab(Make("WaterProjectile", "Untagged", 0f, 0f, 0.3f, 0.3f));
        // Gravity 0 keeps shots level; speed is set on the template, so every copy inherits it.
        waterProjectile.AddComponent<Rigidbody2D>().gravityScale = 0f;
        waterProjectile.AddComponent<WaterProjectile>().speed = 10f;
        WaterGun waterGun = player.AddComponent<WaterGun>();
        waterGun.waterProjectilePrefab = waterProjectile;
        waterGun.nozzle = Child(player, "Nozzle", 0.8f, 0.2f).transform;
        waterGun.fireRate = 2f;
        waterGun.ammoText = ammoText;

        GameObject camera = Make("Main Camera", "MainCamera", 0f, 2f);
        // Make always uses z 0, so the camera is moved back to z -10 afterwards.
        camera.transform.position = new Vector3(0f, 2f, -10f);
        camera.AddComponent<CameraFollow>().target = player.transform;

        // Pickups and water
        Make("GarbageCollector", "Untagged", 0f, 0f).AddComponent<GarbageCollector>().garbageCountTMP = garbageText;
        // Seven pieces at x -3 down to -9 (i 0 gives -3, i 6 gives -9), each 0.5 high at y 0.25 so
        // it sits on the ground left of the start.
        for (int i = 0; i < 7; i++)
        {
            Make("Garbage", "Garbage", -3f - i, 0.25f, 0.5f, 0.5f);
        }
        // At y 2.2 over the start, the weapon is reached only by jumping.
        Make("Weapon", "Weapon", 0f, 2.2f, 0.5f, 0.5f).AddComponent<WeaponCollector>().weaponCountTMP = weaponText;
        Make("PowerUp", "PowerUp", 18f, 0.25f, 0.5f, 0.5f).AddComponent<PowerUp>();
        // A trigger, not solid: the 4 by 1 box covers x 8 to 12 and y 0 to 1, so the player walks
        // through it rather than on it.
        Make("DirtyWater", "Untagged", 10f, 0.5f, 4f, 1f).AddComponent<DirtyWater>();
        Make("WaterBuff", "Untagged", 15f, 0.25f, 0.5f, 0.5f).AddComponent<WaterBuff>();
        // Template for the spawner at (22, 3); the body lets its trigger box raise trigger
        // messages, which need a body on one side of the pair.
        GameObject ammoPickup = Prefab(Make("AmmoPickup", "Untagged", 0f, 0f, 0.4f, 0.4f));
        ammoPickup.AddComponent<Rigidbody2D>();
        ammoPickup.AddComponent<AmmoPickup>();
        Make("AmmoSpawner", "Untagged", 22f, 3f).AddComponent<AmmoSpawner>().ammoPickupPrefab = ammoPickup;

        // Enemies, their nest and the boss
        GameObject enemy = Prefab(Make("Enemy", "Enemy", 0f, 0f, 1f, 1f, true));
        // A prefab can't point at the scene's win menu, so each enemy holds a menu of its own
        GameObject enemyMenu = Child(enemy, "EnemyMenu", 0f, 0f);
        // Instantiate remaps references among the objects it copies, so each enemy copy points at
        // its own EnemyMenu canvas and button, not the template's.
        Foe(enemy, 10, enemyMenu.AddComponent<Canvas>(), enemyMenu.AddComponent<Button>());
        enemy.AddComponent<EnemyAI>().damage = 2;
        EnemySpawner spawner = Make("EnemySpawner", "Untagged", 0f, 0f).AddComponent<EnemySpawner>();
        spawner.enemyPrefabs = new[] { enemy };
        // A bare marker at x 34; y 0.5 puts a 1-high enemy's bottom on the ground.
        spawner.spawnPoints = new[] { Make("SpawnPoint", "Untagged", 34f, 0.5f).transform };
        spawner.maxSpawnLimit = 20;

        // A 2 by 2 trigger centred at y 1, so it rests on the ground; not solid, so bodies pass
        // through it.
        GameObject nest = Make("Nest", "Nest", 42f, 1f, 2f, 2f);
        // On the enemy layer, so the player's attack mask (512) covers the nest as well as the
        // foes.
        nest.layer = enemyLayer;
        NestHealth nestHealth = nest.AddComponent<NestHealth>();
        nestHealth.maxHealth = 30;
        // An empty template with no components, handed over as the destruction effect.
        nestHealth.destructionEffect = Prefab(Make("NestDebris", "Untagged", 0f, 0f));
        nest.AddComponent<NestHealthBar>().healthSlider = Child(nest, "NestHealthBar", 0f, 1.5f).AddComponent<Slider>();

        // A solid 2 by 3 box at y 1.5, bottom at ground level, at the far right at x 90.
        GameObject boss = Make("Boss", "Boss", 90f, 1.5f, 2f, 3f, true);
        Foe(boss, 100, winCanvas, restartButton);
        // Must follow Foe, which adds the Rigidbody2D; any earlier, GetComponent would return
        // null.
        boss.GetComponent<Rigidbody2D>().mass = 20f;
        BossAI bossAI = boss.AddComponent<BossAI>();
        bossAI.moveSpeed = 2f;
        // Both points at x -1.2, past the left edge of the 2-wide body toward the start: one at
        // foot height (-0.8) and one at the centre.
        bossAI.attackPoints = new[] { Child(boss, "AttackPoint", -1.2f, -0.8f).transform, Child(boss, "AttackPoint", -1.2f, 0f).transform };
        // Three nozzles left of the body at world y 0.5, 0.7 and 0.9 (1.5 plus -1, -0.8 and -0.6).
        bossAI.nozzles = new[] { Child(boss, "Nozzle", -1.3f, -1f).transform, Child(boss, "Nozzle", -1.3f, -0.8f).transform, Child(boss, "Nozzle", -1.3f, -0.6f).transform };
        // Made without a size, so Make gives it no collider; gravity 0 keeps it flying level.
        bossAI.projectilePrefab = Prefab(Make("Projectile", "Untagged", 0f, 0f));
        bossAI.projectilePrefab.AddComponent<Rigidbody2D>().gravityScale = 0f;
        bossAI.projectilePrefab.AddComponent<Projectile>();
    }

    // An object at (x, y), with a box collider when it has a size: a trigger unless solid
    static GameObject Make(string name, string tag, float x, float y, float width = 0f, float height = 0f, bool solid = false)
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(x, y, 0f);
        // No width means no collider; the HUD, managers and markers are made this way. Height is
        // not checked.
        if (width > 0f)
        {
            BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            // solid gives a blocking box (ground, player, boss); otherwise the box only reports
            // overlaps.
            box.isTrigger = !solid;
        }
        return gameObject;
    }

    static GameObject Child(GameObject parent, string name, float x, float y)
    {
        var child = new GameObject(name);
        // Parent first, then local position: SetParent keeps the world position, so setting
        // localPosition afterwards makes (x, y) an offset from the parent.
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = new Vector3(x, y, 0f);
        return child;
    }

    static GameObject Prefab(GameObject gameObject)
    {
        // Children of a prefab are inactive too, since activeInHierarchy follows the parent.
        gameObject.isPrefab = true;
        return gameObject;
    }

    static Button MakeButton(GameObject menu, string name, string label)
    {
        GameObject button = Child(menu, name, 0f, 0f);
        Child(button, "Text", 0f, 0f).AddComponent<Text>().text = label;
        return button.AddComponent<Button>();
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    // An enemy's or the boss's body, health and health bar; EnemyHealth wants a menu on each
    static void Foe(GameObject foe, int maxHealth, Canvas menu, Button menuButton)
    {
        // Put on the enemy layer that the player's attack mask is built from.
        foe.layer = enemyLayer;
        // Drag 5 divides velocity by 1 + 5 × 0.02 = 1.1 every frame in Engine.Step, so pushes die
        // out quickly.
        foe.AddComponent<Rigidbody2D>().drag = 5f;
        foe.AddComponent<SpriteRenderer>();
        foe.AddComponent<Animator>();
        EnemyHealth health = foe.AddComponent<EnemyHealth>();
        health.maxHealth = maxHealth;
        health.uiCanvas = menu;
        health.yourButton = menuButton;
        // The bar is a child one unit above, named after the foe: EnemyHealthBar or BossHealthBar.
        foe.AddComponent<EnemyHealthBar>().healthSlider = Child(foe, foe.name + "HealthBar", 0f, 1f).AddComponent<Slider>();
    }
}
