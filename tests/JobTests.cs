/*
 * Plays the game headlessly: the constructor ends any previous session, points saves at a fresh
 * folder and builds the arena, then each test feeds command strings to Arena.Run and checks scene
 * objects found by name. Engine, SceneManager, Input and the save folder are static and shared by
 * every test, so the assembly attribute turns off parallel runs. Waits for things the game brings
 * about over time are polling loops with a fixed cap, so a spawn or death that never comes fails
 * the test instead of hanging it.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each of the game's jobs, played through the arena that the start builds and its typed commands.
public class JobTests
{
    /// <summary>
    /// Quit followed by one Step makes the engine send OnApplicationQuit and destroy every object
    /// the previous test left. The save path changes only after that, so a save written on that
    /// quit lands in the old folder and the new test starts with no save file.
    /// </summary>
    public JobTests()
    {
        Application.Quit();
        Engine.Step();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Arena.Load();
    }

    static void Do(params string[] commands) => Array.ForEach(commands, Arena.Run);

    static GameObject Get(string name) => GameObject.Find(name);

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static EnemyHealth[] Enemies => Object.FindObjectsByType<EnemyHealth>(FindObjectsSortMode.None);

    /// <summary>
    /// Gives null for an empty slot, through the null-conditional on currentItem.
    /// </summary>
    static string ItemIn(string slot) => Get<InventorySlot>(slot).currentItem?.itemInfo.itemName;

    /// <summary>
    /// Starts the fight, moves right with d for 0.5 and presses e; in these tests that puts the
    /// sword in Slot0 and starts the first wave.
    /// </summary>
    static void PickUpSword() => Do("click FightButton", "key d 0.5", "key e");

    /// <summary>
    /// Puts the item straight into the weapon slot, with no pickup or drag.
    /// </summary>
    static void Equip(string item) => Object.FindFirstObjectByType<Inventory>().weaponSlot.EquipWeapon(ItemPrefabs.instance.GetInventorytemPrefab(item));

    static EnemyHealth EnemyWithin(float reach)
    {
        Func<EnemyHealth, bool> near = e => Vector3.Distance(e.transform.position, Get("Player").transform.position) < reach;
        // Polls at most 400 waits of 0.04, which is 16 seconds of game time, for an enemy closer
        // than reach; if none comes, First throws and the test fails.
        for (int i = 0; i < 400 && !Enemies.Any(near); i++)
        {
            Do("wait 0.04");
        }
        return Enemies.First(near);
    }

    static void Aim(Component target) => Do($"aim {target.transform.position.x} {target.transform.position.y}");

    [Fact]
    public void StartScreenFadesInAndFightGivesControl()
    {
        // The fade panel starts almost opaque. Keys pressed before FightButton neither move the
        // player nor open the inventory, yet the fade still clears within the wait.
        Assert.True(Get<Image>("PanelFade").color.a > 0.9f);
        Do("key d 0.3", "key i", "wait 1");
        Assert.Equal(0, Get("Player").transform.position.x);
        Assert.Equal("Idle", Get<Animator>("InventoryPanel").state);
        Assert.Equal(0, Get<Image>("PanelFade").color.a);
        Do("click FightButton");
        Assert.Equal("HideMenu", Get<Animator>("Menu").state);
        Assert.True(Get<InputHandler>("Player").enabled);
    }

    [Fact]
    public void MoveRightThenUp()
    {
        Transform player = Get("Player").transform;
        Do("click FightButton", "key d 1");
        Assert.True(player.position.x > 2);
        Assert.True(Get<Animator>("Player").GetBool("IsRunning"));
        Do("key w 0.5", "wait 1");
        Assert.True(player.position.y > 1);
        Assert.False(Get<Animator>("Player").GetBool("IsRunning"));
        // After the keys are released the player stops; the velocity is checked to one decimal
        // place.
        Assert.Equal(0, Get<Rigidbody2D>("Player").linearVelocity.magnitude, 1);
    }

    [Fact]
    public void AimTurnsWeaponAndFlipsSprite()
    {
        Transform weapon = Get("Weapon").transform;
        Do("click FightButton", "aim -3 0");
        // The player starts at x = 0, so aiming at (-3, 0) points the weapon left; its y scale
        // becomes -1 and the player's sprite flips.
        Assert.Equal(-1, weapon.right.x, 2);
        Assert.Equal(-1, weapon.localScale.y);
        Assert.True(Get<SpriteRenderer>("Player").flipX);
        Do("aim 3 3");
        // Aiming at (3, 3) is 45 degrees up, so right.y is sin 45°, about 0.71, and both the
        // mirroring and the flip are undone.
        Assert.Equal(0.71, weapon.right.y, 2);
        Assert.Equal(1, weapon.localScale.y);
        Assert.False(Get<SpriteRenderer>("Player").flipX);
    }

    [Fact]
    public void PickUpFillsSlotAndStartsFirstWave()
    {
        Do("click FightButton", "key d 0.5", "wait 0.5");
        // Standing by the pickup fades the interact prompt in.
        Assert.True(Get<TextMeshProUGUI>("InteractText").color.a > 0.3f);
        Do("key e", "wait 1.1");
        Assert.Equal("Sword", ItemIn("Slot0"));
        Assert.Null(Get("Sword Pickup"));
        Assert.Equal(0, Get<TextMeshProUGUI>("InteractText").color.a);
        Assert.NotEmpty(Enemies);
    }

    [Fact]
    public void PickUpWithAFullInventoryLeavesTheItem()
    {
        Inventory inventory = Object.FindFirstObjectByType<Inventory>();
        // Twelve potions leave no free slot, so pressing e must leave the sword pickup in the
        // scene.
        for (int i = 0; i < 12; i++)
        {
            inventory.AddItem(ItemPrefabs.instance.GetInventorytemPrefab("Potion"));
        }
        PickUpSword();
        Assert.NotNull(Get("Sword Pickup"));
    }

    [Fact]
    public void InventoryToggleBlocksAttack()
    {
        PickUpSword();
        // The sword is equipped first so that a click could attack. While the inventory panel
        // shows, the click leaves the sword idle; after the panel hides, the same click attacks.
        Do("drag Slot0 WeaponSlot", "key i", "click");
        Assert.Equal("Show", Get<Animator>("InventoryPanel").state);
        Assert.Equal("Idle", Get<Animator>("Sword").state);
        Do("key i", "click");
        Assert.Equal("Hide", Get<Animator>("InventoryPanel").state);
        Assert.Equal("Attack", Get<Animator>("Sword").state);
    }

    [Fact]
    public void DragEquipsSwapsUnequipsAndRefusesNonWeapons()
    {
        PickUpSword();
        Inventory inventory = Object.FindFirstObjectByType<Inventory>();
        // The second argument places the item at that slot index, as the later asserts on Slot1
        // and Slot3 show.
        inventory.AddItem(ItemPrefabs.instance.GetInventorytemPrefab("Axe"), 1);
        inventory.AddItem(ItemPrefabs.instance.GetInventorytemPrefab("Potion"), 3);
        Do("drag Slot0 WeaponSlot");
        Assert.Equal("Sword", ItemIn("WeaponSlot"));
        Assert.NotNull(Get("Sword"));
        // Dragging between two filled slots swaps their items.
        Do("drag Slot1 Slot3");
        Assert.Equal("Potion", ItemIn("Slot1"));
        Assert.Equal("Axe", ItemIn("Slot3"));
        // Dragging onto a filled weapon slot swaps too: the axe is equipped and its object
        // appears, while the sword goes back to Slot3 and its object is removed.
        Do("drag Slot3 WeaponSlot");
        Assert.Equal("Sword", ItemIn("Slot3"));
        Assert.NotNull(Get("Axe"));
        Assert.Null(Get("Sword"));
        // Unequipping into an empty slot removes the weapon object. A potion dragged onto the
        // empty weapon slot is refused and stays in Slot1.
        Do("drag WeaponSlot Slot2", "drag Slot1 WeaponSlot");
        Assert.Null(ItemIn("WeaponSlot"));
        Assert.Null(Get("Axe"));
        Assert.Equal("Axe", ItemIn("Slot2"));
        Assert.Equal("Potion", ItemIn("Slot1"));
    }

    [Fact]
    public void SelectRemoveAndPickUpAgain()
    {
        PickUpSword();
        // Clicking a slot moves the select icon onto it. Removing then drops the sword within 0.1
        // of the player and takes the remove button away.
        Do("click Slot0");
        Assert.Equal(Get("Slot0").transform.position, Get("SelectIcon").transform.position);
        Do("click RemoveButton");
        Assert.Null(ItemIn("Slot0"));
        Assert.Null(Get("RemoveButton"));
        Assert.True(Vector3.Distance(Get("Player").transform.position, Get("Sword Pickup").transform.position) < 0.1f);
        // Picking the sword up again refills Slot0, and clicking an empty slot leaves nothing
        // selected.
        Do("key e", "click Slot5");
        Assert.Equal("Sword", ItemIn("Slot0"));
        Assert.Null(Get("SelectIcon"));
        Assert.Null(Get("RemoveButton"));
    }

    [Fact]
    public void TooltipShowsItemAndHides()
    {
        PickUpSword();
        // Hovering a filled slot fills the tooltip from the item's info; a hover with no slot
        // hides it.
        Do("hover Slot0");
        Assert.Equal("Sword", Get<TextMeshProUGUI>("ItemName").text);
        Assert.Equal("A quick blade.", Get<TextMeshProUGUI>("ItemDescription").text);
        Assert.Equal("Show", Get<Animator>("ToolTip").state);
        Do("hover");
        Assert.Equal("Hide", Get<Animator>("ToolTip").state);
    }

    [Fact]
    public void MeleeHitsOncePerAttack()
    {
        PickUpSword();
        Do("drag Slot0 WeaponSlot");
        EnemyHealth enemy = EnemyWithin(1.5f);
        Aim(enemy);
        // Two quick clicks inside one swing leave the slider at 2, a single hit; a click after the
        // swing lowers it to 1.
        Do("click", "click", "wait 0.3");
        Assert.Equal(2, enemy.GetComponentInChildren<Slider>().value);
        Aim(enemy);
        Do("wait 0.2", "click", "wait 0.3");
        Assert.Equal(1, enemy.GetComponentInChildren<Slider>().value);
    }

    [Fact]
    public void ArrowHitsTheFirstEnemyOrGoesAfterSixSeconds()
    {
        Do("click FightButton", "key d 0.5");
        Equip("Bow");
        // An arrow shot downward from near the start meets no enemy and is past y = -6 within a
        // second; by 6.2 seconds after the shot it has been destroyed.
        Do("aim 2 -3", "click", "wait 1");
        Assert.True(Get("Arrow").transform.position.y < -6);
        Do("wait 5.2");
        Assert.Null(Get("Arrow"));
        // The earlier move right left the player at the sword, so e picks it up and starts a wave
        // to shoot at.
        Do("key e");
        Assert.Equal("Sword", ItemIn("Slot0"));
        EnemyHealth enemy = EnemyWithin(3);
        Aim(enemy);
        // A hit lowers the enemy's slider to 1 and destroys the arrow straight away.
        Do("click", "wait 0.5");
        Assert.Equal(1, enemy.GetComponentInChildren<Slider>().value);
        Assert.Null(Get("Arrow"));
    }

    [Fact]
    public void EnemiesSpawnChaseAttackAndDie()
    {
        PickUpSword();
        // Waits up to 60 frames for the first spawn; Single then asserts that the first wave is
        // one enemy, at one of the four spawn points.
        for (int i = 0; i < 60 && Enemies.Length == 0; i++)
        {
            Do("wait 0.02");
        }
        Assert.Contains(Enemies.Single().transform.position, new[] { new Vector3(-7, 0), new Vector3(7, 0), new Vector3(0, 5), new Vector3(0, -5) });
        EnemyHealth enemy = EnemyWithin(1);
        Do("wait 0.1");
        Assert.Equal("Attack", enemy.GetComponentInChildren<Animator>().state);
        // Three damage is lethal here; Assert.False relies on Unity's Object bool conversion,
        // which is false for a destroyed object.
        enemy.TakeDamage(3);
        Do("wait 0.1");
        Assert.False(enemy);
    }

    [Fact]
    public void PlayerDiesAndTheArenaReloads()
    {
        // Kept so the test can check that the reload after death reuses the same manager.
        GameManager manager = GameManager.instance;
        PickUpSword();
        EnemyWithin(1);
        Do("wait 2");
        Assert.True(Get<Slider>("Player Healthbar").value < 100);
        // Healing is capped at 100 on the bar, so 10 damage from there reads 90.
        Get<PlayerHealth>("Player").TakeHeal(1000);
        Assert.Equal(100, Get<Slider>("Player Healthbar").value);
        Get<PlayerHealth>("Player").TakeDamage(10);
        Assert.Equal(90, Get<Slider>("Player Healthbar").value);
        // Waits up to 200 times 0.5, which is 100 seconds of game time, for the enemies to kill
        // the player.
        for (int i = 0; i < 200 && Get("Player"); i++)
        {
            Do("wait 0.5");
        }
        Assert.Null(Get("Player"));
        // 1.1 seconds after the death the arena is back: the menu is idle, health is full and the
        // sword pickup is restored.
        Do("wait 1.1");
        Assert.Equal("Idle", Get<Animator>("Menu").state);
        Assert.Equal(100, Get<Slider>("Player Healthbar").value);
        Assert.Same(manager, GameManager.instance);
        Assert.NotNull(Get("Sword Pickup"));
    }

    // Kills the enemies there are once each has run its first frame.
    static void KillEnemies()
    {
        // The list is taken before the wait so only enemies that already exist are hit; the filter
        // skips any destroyed during that frame.
        EnemyHealth[] enemies = Enemies;
        Do("wait 0.02");
        foreach (EnemyHealth enemy in enemies.Where(e => e))
        {
            enemy.TakeDamage(99);
        }
    }

    // Kills every enemy as it comes and takes each reward from the reward spawn, until that many rewards are taken.
    static void ClearWaves(int waves)
    {
        // Capped at 400 rounds of at least 0.52 seconds of game time each (0.02 in KillEnemies
        // plus 0.5), about 208 seconds in all.
        for (int i = 0; i < 400 && waves > 0; i++)
        {
            KillEnemies();
            PickableItem reward = Object.FindFirstObjectByType<PickableItem>();
            // A pickable with no parent is left alone.
            if (reward && reward.transform.parent)
            {
                Get("Player").transform.position = reward.transform.position;
                Do("wait 0.1", "key e");
                waves--;
            }
            Do("wait 0.5");
        }
    }

    [Fact]
    public void WaveRewardStartsTheNextWave()
    {
        PickUpSword();
        ClearWaves(1);
        // The first wave's reward is the axe, which lands in Slot1 next to the sword.
        Assert.Equal("Axe", ItemIn("Slot1"));
        Do("wait 1.1");
        Assert.NotEmpty(Enemies);
    }

    [Fact]
    public void ClearingTheLastWaveWinsAndResets()
    {
        PickUpSword();
        ClearWaves(3);
        // Enemies still coming after the three rewards are killed until the win text is fully
        // opaque.
        for (int i = 0; i < 100 && Get<TextMeshProUGUI>("WinText").color.a < 1; i++)
        {
            KillEnemies();
            Do("wait 0.5");
        }
        Assert.Equal(1, Get<Image>("PanelWin").color.a);
        // Six seconds after the win the game is back at the menu.
        Do("wait 6");
        Assert.Equal("Idle", Get<Animator>("Menu").state);
    }

    [Fact]
    public void SaveOnQuitAndLoadOnStart()
    {
        PickUpSword();
        Object.FindFirstObjectByType<Inventory>().AddItem(ItemPrefabs.instance.GetInventorytemPrefab("Axe"), 4);
        Do("drag Slot0 WeaponSlot");
        // Quit, one Step and Load end the session, which saves on quit, and build the arena again
        // from the same folder.
        Application.Quit();
        Engine.Step();
        Arena.Load();
        Assert.Equal("Axe", ItemIn("Slot4"));
        Assert.Equal("Sword", ItemIn("WeaponSlot"));
        Assert.NotNull(Get("Sword"));
        // Dying and reloading within the session keeps the saved inventory, and so does the next
        // restart.
        Get<PlayerHealth>("Player").TakeDamage(100);
        Do("wait 1.1");
        Assert.Equal("Axe", ItemIn("Slot4"));
        Application.Quit();
        Engine.Step();
        Arena.Load();
        Assert.Equal("Axe", ItemIn("Slot4"));
    }

    [Fact]
    public void BrokenSaveFileStartsANewGame()
    {
        Application.Quit();
        Engine.Step();
        // Unreadable JSON in the save file gives a new game: Slot0 is empty and the sword is back
        // on the ground.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "gamedata.json"), "{ broken");
        Arena.Load();
        Assert.Null(ItemIn("Slot0"));
        Do("click FightButton", "key d 0.5", "key e");
        Assert.Equal("Sword", ItemIn("Slot0"));
    }

    [Fact]
    public void EscapeFadesSavesAndQuits()
    {
        PickUpSword();
        // Escape starts a fade that is past 0.4 after half a second; within another second the
        // objects are gone and the save file holds the sword.
        Do("key escape", "wait 0.5");
        Assert.True(Get<Image>("PanelFade").color.a > 0.4f);
        Do("wait 1");
        Assert.Null(Get("Player"));
        Assert.Contains("Sword", File.ReadAllText(Path.Combine(Application.persistentDataPath, "gamedata.json")));
    }
}
