/*
 * Drives the arena through Program.Command, the same parser the host uses, and checks scene
 * objects, static counters and the console lines captured in a StringWriter. xUnit builds a new
 * Jobs for each test, and its constructor resets the static state, seeds Random and redirects
 * Console before Program.Start builds the first scene. Console, SceneManager's hooks and the kill
 * counters are shared by the whole process, so test parallelization is turned off. The helpers
 * look objects up afresh on each call, move a part along x, and count exact output lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, then the rules they rest on: the arena as the example builds it, played from its commands
public class Jobs
{
    /// <summary>
    /// Gathers everything printed during one test, from scene-load lines to sounds and warnings,
    /// for Count to search.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public Jobs()
    {
        // Both kill counters are static and survive scene reloads and earlier tests, so each test
        // starts them at zero.
        EnemySpawner.totalKills = 0;
        NestHealth.nestKills = 0;
        // Program.Start does not set this hook, so without clearing it a hook set by an earlier
        // test, such as the nest test's debris capture, would still run.
        SceneManager.sceneUnloading = null;
        // A fixed seed makes enemy spawns and the boss's random choice repeat from run to run.
        UnityEngine.Random.InitState(1);
        // The output is redirected before Program.Start, so the first "Scene loaded" line is also
        // captured here.
        Console.SetOut(output);
        Program.Start();
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    static PlayerMovement Player => Find<PlayerMovement>();
    /// <summary>
    /// The object is found by name on each call, so after a reload it returns the text in the new
    /// scene.
    /// </summary>
    static TMP_Text Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>();
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Only defined while a BossAI exists; if there is none, this throws instead of returning null.
    /// </summary>
    static EnemyHealth BossHealth => Find<BossAI>().GetComponent<EnemyHealth>();

    /// <summary>
    /// Unlike Main, no status line is printed and a malformed command's exception is not caught, so
    /// a typo fails the test.
    /// </summary>
    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    /// <summary>
    /// Keeps y and puts z at 0; nothing moves the part in between, so any trigger at the new spot
    /// takes effect in the next frame run.
    /// </summary>
    static void Teleport(Component part, float x) => part.transform.position = new Vector3(x, part.transform.position.y, 0f);

    /// <summary>
    /// Multiline anchors make the match cover a whole line, \r? allows Windows line endings, and
    /// the escape keeps text such as "Sound: jump" literal.
    /// </summary>
    int Count(string line) => Regex.Matches(output.ToString(), "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline).Count;

    [Fact]
    public void StartMenuHidesOnItsButton()
    {
        Run("wait");
        Assert.NotNull(GameObject.Find("StartMenu"));
        Run("click StartButton");
        Assert.Null(GameObject.Find("StartMenu"));
    }

    [Fact]
    public void RunAndJump()
    {
        // One footstep across 20 walking frames shows the sound is not played on every frame.
        Run("D 20");
        Transform player = Player.transform;
        Assert.InRange(player.position.x, 1.8f, 2f);
        Assert.Equal(1f, player.localScale.x);
        Assert.True(player.GetComponent<Animator>().GetBool("walk"));
        Assert.Equal(1, Count("Sound: footstep"));

        // A jump only from the ground
        Run("Space 10", "Space");
        // Each command passes true to RunFrame only on its first frame. The lone "Space" therefore
        // starts a new press while the player is in the air, and the jump count staying at 1 shows
        // it was refused.
        Assert.InRange(player.position.y, 1.5f, 2.5f);
        Assert.Equal(1, Count("Sound: jump"));
        Run("wait 30");
        Assert.Equal(0.5f, player.position.y, 2);
        // After landing, the player faces left (scale -1) and can jump again, so the count reaches
        // 2.
        Run("A 5", "Space");
        Assert.Equal(-1f, player.localScale.x);
        Assert.Equal(2, Count("Sound: jump"));
    }

    [Fact]
    public void CameraFollowsThePlayersX()
    {
        // The 150 idle frames give the camera time to settle; precision 1 compares values rounded
        // to one decimal place.
        Run("D 30", "wait 150");
        Vector3 camera = Find<CameraFollow>().transform.position;
        Assert.Equal(Player.transform.position.x, camera.x, 1);
        Assert.Equal(2f, camera.y, 1);
        Assert.Equal(-10f, camera.z, 1);
    }

    [Fact]
    public void DamageShowsOnTheBarAndDeathReloadsTheScene()
    {
        Run("wait");
        PlayerMovement player = Player;
        // 100 - 30 leaves 70, which the bar shows one frame later.
        player.TakeDamage(30);
        Assert.Equal(Color.red, player.GetComponent<SpriteRenderer>().color);
        Run("wait");
        Assert.Equal(70f, Find<HealthBar>().healthSlider.value);
        Assert.Equal(1, Count("Sound: damage"));

        // Set to a nonzero value so the next assertions show that death resets it.
        EnemySpawner.totalKills = 5;
        player.TakeDamage(70);
        Run("wait");
        Assert.Equal(1, Count("Sound: death"));
        Assert.Equal(0, EnemySpawner.totalKills);
        // Unity's bool conversion of an Object is false once the object has been destroyed. The
        // reloaded scene then has a new player at full health.
        Assert.False(player);
        Run("wait");
        Assert.Equal(100, Player.health);
    }

    [Fact]
    public void DirtyWaterHurtsEachSecondAndMuddiesFootstepsUntilLeft()
    {
        Run("D 90");
        int entered = Player.health;
        // Reaching the water after 90 frames has already cost 10 of the 100 health.
        Assert.Equal(90, entered);
        Run("wait 100");
        Assert.Equal(70, Player.health);
        Run("D 15");
        Assert.Equal(1, Count("Sound: dirtyWaterFootstep"));

        // Once the player walks back out, health holds steady for the next 100 frames.
        Run("A 40");
        int left = Player.health;
        Run("wait 100");
        Assert.Equal(left, Player.health);
    }

    [Fact]
    public void SevenPiecesOfGarbageLoadLevelTwo()
    {
        TMP_Text text = Text("GarbageText");
        Run("A 30");
        Assert.Equal("Garbage Collected: 1/7", text.text);
        // After one pickup, the next piece still named "Garbage" sits at x -4.
        Assert.Equal(-4f, GameObject.Find("Garbage").transform.position.x);
        Assert.Equal(1, Count("Sound: pickup"));
        Run("A 60");
        Assert.Equal("Garbage Collected: 7/7", text.text);
        // The seventh pickup loads LevelTwo within the same command.
        Assert.Equal("LevelTwo", Scene);
    }

    [Fact]
    public void TheWeaponLoadsLevelThree()
    {
        TMP_Text text = Text("WeaponText");
        Run("Space 20");
        Assert.Equal("Weapons Collected: 1/1", text.text);
        Assert.Equal(1, Count("Sound: pickup"));
        Assert.Equal("LevelThree", Scene);
    }

    [Fact]
    public void PowerUpDoublesSpeedAndJumpForAWhile()
    {
        PlayerMovement player = Player;
        Transform first = Find<PowerUp>().transform;
        // The clone sits on top of the first PowerUp but is inactive, so only the first is taken
        // now. Unity names it "PowerUp(Clone)", so the Find below concerns only the original.
        GameObject second = Object.Instantiate(first.gameObject, first.position, Quaternion.identity);
        second.SetActive(false);
        Teleport(player, 17.3f);
        Run("wait 2");
        // Both values are doubled: 5 to 10 and 10 to 20.
        Assert.Equal(10f, player.moveSpeed);
        Assert.Equal(20f, player.jumpForce);
        Assert.Null(GameObject.Find("PowerUp"));
        Assert.Equal(1, Count("Sound: pickup"));

        // a second one while the first lasts replaces its boost, and the first no longer ends it early
        Run("wait 100");
        // The player is still standing at 17.3, so turning the clone on makes it be taken in the
        // next frame.
        second.SetActive(true);
        Run("wait 200");
        Assert.Equal(10f, player.moveSpeed);
        Run("wait 100");
        Assert.Equal(5f, player.moveSpeed);
        Assert.Equal(10f, player.jumpForce);
    }

    [Fact]
    public void WaterBuffHealsEachSecondUpToMaxHealthForItsDuration()
    {
        // With no enemies spawning, only the buff changes the player's health.
        Find<EnemySpawner>().gameObject.SetActive(false);
        Run("wait");
        PlayerMovement player = Player;
        player.TakeDamage(50);
        Teleport(player, 15f);
        Run("wait");
        // From 50, one frame on the buff brings health to 80 and removes the buff object.
        Assert.Equal(80, player.health);
        Assert.Null(GameObject.Find("WaterBuff"));
        Run("wait 50");
        Assert.Equal(100, player.health);
        // By now the buff has run out, so the 10 damage below is not healed.
        Run("wait 500");
        player.TakeDamage(10);
        Run("wait 100");
        Assert.Equal(90, player.health);
    }

    [Fact]
    public void AmmoDropsLandAndArePickedUp()
    {
        Transform spawner = Find<AmmoSpawner>().transform;
        Run("wait 125");
        // The spawner moves left, to 27 and then 22, and drops a pickup each time, which gives the
        // two found below.
        Assert.Equal(27f, spawner.position.x, 1);
        Run("wait 125");
        Assert.Equal(22f, spawner.position.x, 1);

        AmmoPickup[] pickups = Object.FindObjectsOfType<AmmoPickup>();
        Assert.Equal(2, pickups.Length);
        // A pickup that has landed is kinematic and rests near y 0.
        Assert.True(pickups[0].GetComponent<Rigidbody2D>().isKinematic);
        Assert.InRange(pickups[0].transform.position.y, -0.2f, 0.2f);
        Teleport(Player, pickups[0].transform.position.x);
        Run("wait");
        Assert.False(pickups[0]);
        Assert.Equal("Ammo: 1", Text("AmmoText").text);

        // 1 + 12 would be 13, but the text reads 10, so ammo is capped there.
        for (int i = 0; i < 12; i++)
        {
            Player.GetComponent<WaterGun>().PickupAmmo();
        }
        Assert.Equal("Ammo: 10", Text("AmmoText").text);
    }

    [Fact]
    public void WaterGunShootsOnlyWithAmmoAndAtItsRate()
    {
        Teleport(Player, 26f);
        // Fired with no ammo: no projectile appears.
        Run("E");
        Assert.Null(Find<WaterProjectile>());

        WaterGun gun = Player.GetComponent<WaterGun>();
        gun.PickupAmmo();
        gun.PickupAmmo();
        // The second command's first frame is a new press made inside the fire-rate interval. So
        // two ammo yield one shot, leaving 1.
        Run("E", "E 10");
        Assert.Single(Object.FindObjectsOfType<WaterProjectile>());
        Assert.Equal("Ammo: 1", Text("AmmoText").text);
        Run("wait 20");
        Assert.Null(Find<WaterProjectile>());
        Assert.Equal(2, EnemySpawner.totalKills);

        // Far from the enemies, the shot is still flying after 90 frames and is gone by 110,
        // spending the last ammo.
        Teleport(Player, -20f);
        Run("E", "wait 90");
        Assert.NotNull(Find<WaterProjectile>());
        Run("wait 20");
        Assert.Null(Find<WaterProjectile>());
        Assert.Equal("Ammo: 0", Text("AmmoText").text);
    }

    [Fact]
    public void MeleeHitsAndKnocksBackEnemiesInRangeOncePerCooldown()
    {
        Teleport(Player, 32.5f);
        Run("wait 25");
        EnemyHealth[] enemies = Object.FindObjectsOfType<EnemyHealth>().Where(e => e.CompareTag("Enemy")).ToArray();
        // Enemies start with 10 health (see the health-bar test), so setting 20 lets this one
        // survive the 10-point swing while enemies[1] dies from it.
        enemies[0].currentHealth = 20;
        Run("Q");
        Assert.Equal(1, Count("Sound: swing"));
        Assert.True(Player.GetComponent<Animator>().GetBool("attack"));
        Run("wait 8");
        Assert.Equal(10, enemies[0].currentHealth);
        // The knockback is positive along x, away from the player.
        Assert.True(enemies[0].GetComponent<Rigidbody2D>().velocity.x > 0f);
        Assert.False(enemies[1]);

        // A press within the cooldown neither swings nor hurts, and the attack animation has ended
        // by 20 frames later.
        Run("Q", "wait 20");
        Assert.Equal(1, Count("Sound: swing"));
        Assert.False(Player.GetComponent<Animator>().GetBool("attack"));
        Assert.Equal(10, enemies[0].currentHealth);
    }

    [Fact]
    public void EnemiesWalkToThePlayerAndHitItEachCooldown()
    {
        Run("wait");
        EnemyAI enemy = Find<EnemyAI>();
        Teleport(Player, 30f);
        Run("wait 10");
        Assert.True(enemy.transform.position.x < 34f);
        Assert.True(enemy.transform.localScale.x < 0f);
        Assert.True(enemy.GetComponent<Animator>().GetBool("walk"));
        Run("wait 60");
        Assert.True(enemy.GetComponent<Animator>().GetBool("attack"));
        // Each hit costs 4, and one cooldown passes between the 96 and 92 checks.
        Assert.Equal(96, Player.health);
        Run("wait 50");
        Assert.Equal(92, Player.health);
    }

    [Fact]
    public void EnemyHealthFlashesFollowsTheBarAndCountsTheKill()
    {
        Run("wait 2");
        EnemyHealth enemy = Find<EnemyAI>().GetComponent<EnemyHealth>();
        enemy.TakeDamage(4);
        Run("wait");
        Assert.Equal(Color.red, enemy.GetComponent<SpriteRenderer>().color);
        // 10 - 4 leaves 6 on the bar; the next 6 points kill the enemy.
        Assert.Equal(6f, enemy.GetComponent<EnemyHealthBar>().healthSlider.value);
        enemy.TakeDamage(6);
        Run("wait");
        Assert.False(enemy);
        Assert.Equal(1, EnemySpawner.totalKills);
        // A third enemy has been spawned to replace the dead one.
        Assert.Equal(3, Find<EnemySpawner>().GetTotalEnemiesSpawned());
    }

    [Fact]
    public void TwentyKillsLetTheNestBeKilled()
    {
        EnemySpawner.totalKills = 19;
        NestHealth.nestKills = 1; // a nest killed before: nestKills is never reset
        Run("wait 2");
        Assert.Equal("Invasive Animals Hunted 19/20\nNest Killed 1/1", Text("StatusText").text);
        Assert.Equal("NewScene", Scene);
        // 10 damage kills the enemy outright, which brings the count to 20.
        Find<EnemyAI>().GetComponent<EnemyHealth>().TakeDamage(10);
        Run("wait");
        Assert.Equal(1, Count("You can kill the nest now!"));
        Assert.Equal(1, Count("Sound: destroy"));
        Assert.Equal("LevelTwo", Scene);
    }

    [Fact]
    public void TheNestTakesMeleeDamageAndItsDeathLoadsLevelThree()
    {
        GameObject debris = null;
        // Runs before the old scene goes, capturing the debris before the reload would remove it.
        SceneManager.sceneUnloading = () => debris = GameObject.Find("NestDebris(Clone)");
        NestHealth nest = Find<NestHealth>();
        Teleport(Player, 40f);
        // Each Q command is one press, since only its first frame counts as new. After the first
        // swing the nest is at 20, and two more presses kill it.
        Run("wait 25", "Q 25");
        Assert.Equal(20, nest.currentHealth);
        Assert.Equal(20f, nest.GetComponent<NestHealthBar>().healthSlider.value);
        Run("Q 25", "Q 25");
        Assert.Equal(1, NestHealth.nestKills);
        Assert.NotNull(debris);
        Assert.False(nest);
        Assert.Equal("LevelThree", Scene);
    }

    [Fact]
    public void TheBossWalksToThePlayerFacingIt()
    {
        Run("wait");
        BossAI boss = Find<BossAI>();
        Teleport(Player, 110f);
        Run("wait 50");
        Assert.InRange(boss.transform.position.x, 91f, 93f);
        Assert.Equal(-1f, boss.transform.localScale.x);
        Assert.True(boss.GetComponent<Animator>().GetBool("IsWalking"));
    }

    [Fact]
    public void TheBossStrikesAPlayerBesideIt()
    {
        Run("wait");
        Teleport(Player, 88.5f);
        Run("wait");
        Assert.Equal(80, Player.health);
        Assert.True(Find<BossAI>().GetComponent<Animator>().GetBool("MeleeAttack"));
        Run("wait");
        float x = Find<BossAI>().transform.position.x;
        Run("wait 49");
        // Precision 2 allows only rounding differences, so the boss has not moved while waiting.
        Assert.Equal(x, Find<BossAI>().transform.position.x, 2); // it stands while it waits
        Assert.Equal(80, Player.health);
        Run("wait 50");
        Assert.Equal(60, Player.health);
    }

    [Fact]
    public void TheBossStopsWalkingUnderATenthOfItsHealth()
    {
        Run("wait");
        // Puts the boss under a tenth of its health, after which it stands still and stops its
        // walk animation.
        BossHealth.TakeDamage(90);
        Run("wait");
        float x = Find<BossAI>().transform.position.x;
        Run("wait 50");
        Assert.Equal(x, Find<BossAI>().transform.position.x, 2);
        Assert.False(Find<BossAI>().GetComponent<Animator>().GetBool("IsWalking"));
    }

    [Fact]
    public void TheBossFiresFromOneNozzleOrOneTimeInTenFromThree()
    {
        Assert.Equal(1, Volley(false));
        // Rebuilds the arena so the second volley also starts from a fresh scene.
        Program.Start();
        Assert.Equal(3, Volley(true));
    }

    // The boss's first volley, with Random seeded for the ultimate attack (value under 0.1) or not
    static int Volley(bool ultimate)
    {
        Run("wait");
        // `<` binds tighter than `==`, so this asks whether the seed's first value falls on the
        // wanted side of 0.1. If no seed in 0..99 qualifies, First throws.
        int seed = Enumerable.Range(0, 100).First(s =>
        {
            UnityEngine.Random.InitState(s);
            return UnityEngine.Random.value < 0.1f == ultimate;
        });
        // Reseeds just before the frame in which the boss fires, so the boss's roll is the value
        // probed above if nothing else draws first.
        UnityEngine.Random.InitState(seed);
        Teleport(Player, 80.5f);
        Run("wait");
        Projectile[] shots = Object.FindObjectsOfType<Projectile>();
        // Every shot must start at its own height, so a three-shot volley comes from three
        // nozzles.
        Assert.Equal(shots.Length, shots.Select(p => p.transform.position.y).Distinct().Count());
        return shots.Length;
    }

    [Fact]
    public void BossProjectileHurtsThePlayerAndIsGone()
    {
        Run("wait");
        Teleport(Player, 82f);
        Run("wait 30");
        Assert.Equal(1, Count("Projectile hit: Player"));
        // A single hit costs 20, and the projectile is then removed.
        Assert.Equal(80, Player.health);
        Assert.Null(Find<Projectile>());
    }

    [Fact]
    public void TheBossDefeatedShowsTheWinMenuWhoseButtonRestarts()
    {
        Run("wait");
        Canvas winMenu = GameObject.Find("WinMenu").GetComponent<Canvas>();
        // While the canvas is disabled, Program.Shown hides everything under it, so RestartButton
        // cannot be clicked yet.
        Assert.False(winMenu.enabled);
        // One shot's damage finishes a boss left at 20, so a single ammo is enough.
        BossHealth.currentHealth = 20;
        Teleport(Player, 75f);
        Player.GetComponent<WaterGun>().PickupAmmo();
        Run("E", "wait 50");
        Assert.Null(Find<BossAI>());
        Assert.True(winMenu.enabled);
        Run("click RestartButton");
        // Clicking restart reloads NewScene, which destroys the old menu and builds a new boss.
        Assert.False(winMenu);
        Assert.Equal("NewScene", Scene);
        Assert.NotNull(Find<BossAI>());
    }

    [Fact]
    public void RestartAsksFirstAndNoLetsRAskAgain()
    {
        Run("R");
        Assert.NotNull(GameObject.Find("ConfirmationDialog"));
        Run("click CancelButton");
        Assert.Null(GameObject.Find("ConfirmationDialog"));
        Run("R");
        // Set so that confirming is seen to reset the kill count, as death does.
        EnemySpawner.totalKills = 5;
        PlayerMovement player = Player;
        Run("click ConfirmButton");
        Assert.False(player);
        Assert.Equal(0, EnemySpawner.totalKills);
        Assert.Equal("NewScene", Scene);
    }

    [Fact]
    public void SpawnerKeepsTwoAliveUpToItsLimitAndCountsNoNest()
    {
        EnemySpawner spawner = Find<EnemySpawner>();
        // With a limit of 3, the two enemies kept alive and one replacement use it up, so the
        // spawner warns instead of spawning a fourth.
        spawner.maxSpawnLimit = 3;
        Run("wait 2");
        Assert.Equal(2, Object.FindObjectsOfType<EnemyAI>().Length);
        foreach (EnemyHealth enemy in Object.FindObjectsOfType<EnemyHealth>().Where(e => e.CompareTag("Enemy")))
        {
            enemy.TakeDamage(10);
        }
        Run("wait");
        Assert.Single(Object.FindObjectsOfType<EnemyAI>());
        Assert.Equal(3, spawner.GetTotalEnemiesSpawned());
        Assert.Equal(1, Count("Warning: Maximum enemy spawn limit reached."));

        EnemyHealth last = Find<EnemyAI>().GetComponent<EnemyHealth>();
        // With the "Nest" tag this death prints "Nest destroyed!" and does not add to totalKills,
        // which stays at 2.
        last.gameObject.tag = "Nest";
        last.TakeDamage(10);
        Assert.Equal(2, EnemySpawner.totalKills);
        Assert.Equal(1, Count("Nest destroyed!"));
    }

    [Fact]
    public void SpawnerWithNowhereOrNothingToSpawnLetsTheFrameEnd()
    {
        Find<EnemySpawner>().spawnPoints[0].gameObject.SetActive(false);
        // The 2000 ms wait makes a frame that never returns fail the test instead of stalling the
        // run.
        Assert.True(Task.Run(() => Run("wait")).Wait(2000));
        Assert.Equal(1, Count("Warning: No valid spawn point found."));

        Program.Start();
        // With an empty prefab list the frame still ends and no enemy appears.
        Find<EnemySpawner>().enemyPrefabs = new GameObject[0];
        Assert.True(Task.Run(() => Run("wait")).Wait(2000));
        Assert.Null(Find<EnemyAI>());
    }
}
