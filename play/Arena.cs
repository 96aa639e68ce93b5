// The start: does Unity's part and no more. It builds the arena (scene 0) as its scene file would hold it,
// then runs frames from the commands typed on standard input, playing keyboard, mouse and EventSystem.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Arena
{
    /// <summary>
    /// Set from each Engine.Step result; once it is false, the command loop and every Frames loop
    /// stop stepping.
    /// </summary>
    static bool running;
    /// <summary>
    /// The object the last hover entered, kept so that the next hover can send it the exit first.
    /// </summary>
    static GameObject hovered;

    public static void Main()
    {
        // Invariant culture makes the numbers that Show prints use a dot as the decimal separator
        // on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Load();
        // Reads commands until input ends or a frame reports that the game stopped running.
        for (string line; running && (line = Console.ReadLine()) != null;)
        {
            Run(line);
        }
        // Input ended with the game still running: quit is requested and one more frame is stepped
        // so that it is processed.
        if (running)
        {
            Application.Quit();
            Engine.Step();
        }
    }

    public static void Load()
    {
        // Scene 0 is given Build, so LoadScene(0) creates the arena by calling it.
        SceneManager.scenes[0] = Build;
        SceneManager.LoadScene(0);
        // The first frame after loading also sets the running flag.
        running = Engine.Step();
    }

    public static void Run(string line)
    {
        // Empty entries are dropped, so doubled spaces do no harm, and a blank line gives no
        // words, which makes FirstOrDefault return null.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // Cases that return run their own frames, or none in the case of show; cases that
            // break fall through to the single Frames(0) below, so the game reacts to them within
            // one frame.
            switch (w.FirstOrDefault())
            {
                case null:
                    return;
                case "wait":
                    Frames(F(w[1]));
                    return;
                case "show":
                    // Only active roots are listed, so the inactive Prefabs tree is never printed.
                    foreach (Transform root in Object.FindObjectsByType<Transform>(FindObjectsSortMode.None).Where(t => t.parent is null))
                    {
                        Show(root, "");
                    }
                    return;
                case "key":
                    // For example, "key e" holds E for one frame, and "key w 0.5" holds W for half
                    // a second before releasing it.
                    Hold("<Keyboard>/" + w[1], w.Length > 2 ? F(w[2]) : 0);
                    return;
                // A bare click presses the left mouse button for one frame, and "click name" calls
                // the click handler of the named object or of its nearest parent directly.
                case "click" when w.Length == 1:
                    Hold("<Mouse>/leftButton", 0);
                    return;
                case "click":
                    Handler<IPointerClickHandler>(w[1]).OnPointerClick(new PointerEventData());
                    break;
                case "aim":
                    // The camera position is subtracted because the stub's ScreenToWorldPoint adds
                    // it back; with the camera at (1, 0), "aim 3 2" stores (2, 2), which maps back
                    // to world (3, 2).
                    Input.mousePosition = new Vector3(F(w[1]), F(w[2])) - Camera.main.transform.position;
                    break;
                case "hover":
                    // The exit goes to the previous object before the new one is entered; "hover"
                    // with no name only sends the exit. A destroyed previous object is skipped by
                    // the bool check.
                    if (hovered) hovered.GetComponentInParent<IPointerExitHandler>()?.OnPointerExit(new PointerEventData());
                    hovered = w.Length > 1 ? Find(w[1]) : null;
                    // hovered is already set at this point, so if the object has no enter handler,
                    // the error is printed and the object still counts as hovered.
                    if (hovered) Handler<IPointerEnterHandler>(w[1]).OnPointerEnter(new PointerEventData());
                    break;
                case "drag":
                    Drag(Find(w[1]).transform, Find(w[2]));
                    break;
                default:
                    throw new ArgumentException("unknown command");
            }
            // Runs one frame for each command that did not run its own.
            Frames(0);
        }
        catch (Exception e)
        {
            // Any failure, such as a missing word (IndexOutOfRangeException), an unparsable number
            // or an unknown name, is printed after the line, and the next command still runs.
            Console.Error.WriteLine($"{line}: {e.Message}");
        }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Frames(float seconds)
    {
        // The frame count is seconds divided by the step, rounded, and never below 1: with a step
        // of 0.02, 0.1 seconds gives 5 frames, while 0 or 0.001 seconds gives 1.
        for (int i = 0; running && i < Math.Max(1, (int)MathF.Round(seconds / Engine.step)); i++)
        {
            running = Engine.Step();
        }
    }

    static void Hold(string control, float seconds)
    {
        // The control is pressed before the frames and released after them, so it reads as held
        // through every one of them.
        Input.SetControl(control, true);
        Frames(seconds);
        Input.SetControl(control, false);
    }

    /// <summary>
    /// GameObject.Find sees only active objects, so anything under the inactive Prefabs root gives
    /// this error.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    /// <summary>
    /// Looks on the named object first, then up through its parents.
    /// </summary>
    static T Handler<T>(string name) => Find(name).GetComponentInParent<T>() ?? throw new ArgumentException($"{name} takes no {typeof(T).Name}");

    // The pointer takes the item drawn on top in `from` and lets it go over `to`.
    static void Drag(Transform from, GameObject to)
    {
        // An empty container cannot be dragged from.
        if (from.childCount == 0) throw new ArgumentException("nothing to drag in " + from.name);
        GameObject item = from.GetChild(from.childCount - 1).gameObject;
        var data = new PointerEventData { pointerDrag = item };
        // The pointer is placed over the target before any event is sent, so handlers that read
        // the mouse see the drop point.
        Input.mousePosition = to.transform.position;
        // Begin, drag, drop and end are all sent within one call; any handler that is missing is
        // skipped. The drop handler is searched for from the target upward.
        item.GetComponent<IBeginDragHandler>()?.OnBeginDrag(data);
        item.GetComponent<IDragHandler>()?.OnDrag(data);
        to.GetComponentInParent<IDropHandler>()?.OnDrop(data);
        item.GetComponent<IEndDragHandler>()?.OnEndDrag(data);
    }

    static void Show(Transform t, string indent)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeSelf) return;
        string line = indent + t.name + " " + t.position;
        Vector2 right = t.right;
        // The direction is printed only when the object is turned, meaning y is nonzero or it
        // points left.
        if (right.y != 0 || right.x < 0) line += " right " + right;
        if (t.localScale.x != 1 || t.localScale.y != 1) line += " scale " + (Vector2)t.localScale;
        foreach (Component c in t.GetComponents<Component>())
        {
            // The first matching arm wins, so a component already matched by an earlier arm never
            // reports " disabled".
            line += c switch
            {
                Slider s => $" value {s.value}/{s.maxValue}",
                Image i => $" alpha {i.color.a:0.##}",
                TextMeshProUGUI x => $" \"{x.text}\" alpha {x.color.a:0.##}",
                Animator a => $" state {a.state}" + (a.GetBool("IsRunning") ? " IsRunning" : ""),
                Rigidbody2D r => " velocity " + r.linearVelocity,
                SpriteRenderer r when r.flipX => " flipX",
                MonoBehaviour m when !m.enabled => " disabled " + m.GetType().Name,
                _ => ""
            };
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), indent + "  ");
        }
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // Passing false keeps local values, so x and y are relative to the parent; a null parent
        // leaves the object at the root.
        g.transform.SetParent(parent?.transform, false);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    // Adds a component and gives the named serialized fields their values, as the scene loader would.
    static T Add<T>(GameObject g, params object[] fields) where T : Component, new()
    {
        T c = g.AddComponent<T>();
        // The fields come as name and value pairs: Add<DamageCollider>(g, "damage", 2) sets damage
        // to 2.
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = null;
            // GetField on a derived type does not return the private fields of its base types, so
            // the search walks up the type chain. A name that no type declares makes t null and
            // throws a NullReferenceException.
            for (Type t = typeof(T); field == null; t = t.BaseType)
            {
                field = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // The value is stored as given; a value of the wrong type makes SetValue throw an
            // ArgumentException.
            field.SetValue(c, fields[i + 1]);
        }
        return c;
    }

    /// <summary>
    /// Clips carry only a name, and that name is what the stub AudioSource prints.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static ItemSO Item(string name, string description)
    {
        ItemSO item = ScriptableObject.CreateInstance<ItemSO>();
        item.itemName = name;
        item.description = description;
        return item;
    }

    static GameObject Pickable(ItemSO item, GameObject parent, float x = 0, float y = 0)
    {
        GameObject g = Make(item.itemName + " Pickup", parent, x, y);
        Add<SpriteRenderer>(g);
        Add<CircleCollider2D>(g, "isTrigger", true);
        Add<PickableItem>(g, "itemInfo", item, "pickUpSound", Clip("PickUp"));
        return g;
    }

    static GameObject InventoryItem<T>(ItemSO item, GameObject parent) where T : InventoryItem, new()
    {
        GameObject g = Make(item.itemName + " Item", parent);
        Add<Image>(g);
        Add<T>(g, "itemInfo", item);
        return g;
    }

    /// <summary>
    /// The state is always named Attack. Each event calls a method by name at a time in seconds.
    /// Passing endsPlayerAttack adds an EnableAttack behaviour, which the stub Animator runs when
    /// the state exits.
    /// </summary>
    static AnimatorState Attack(float length, bool endsPlayerAttack, params (float, string)[] events)
    {
        var state = new AnimatorState { name = "Attack", length = length };
        state.events.AddRange(events);
        if (endsPlayerAttack) state.behaviours.Add(ScriptableObject.CreateInstance<EnableAttack>());
        return state;
    }

    static void Melee(string name, GameObject weapon, int damage)
    {
        GameObject g = Make(name, weapon, 0.6f);
        // In the 0.4-second swing, the damage collider is switched on at 0.1 seconds and off at
        // 0.3 seconds.
        Add<Animator>(g).states.Add(Attack(0.4f, true, (0.1f, "EnableDamageCollider"), (0.3f, "DisableDamageCollider")));
        Add<DamageCollider>(g, "damage", damage);
        Add<CircleCollider2D>(g, "isTrigger", true, "radius", 0.6f);
    }

    static WaveSO Wave(GameObject enemy, GameObject reward, params int[][] miniWaves)
    {
        WaveSO wave = ScriptableObject.CreateInstance<WaveSO>();
        wave.enemiesPrefab = new List<GameObject> { enemy };
        wave.waveReward = reward;
        // Each int array is one mini wave, and each of its ints is an index into enemiesPrefab,
        // which holds one enemy here. So [0, 0], [0] makes two mini waves, of two enemies and then
        // one, with enemies 1 second apart.
        wave.wavesToSpawn = miniWaves.Select(enemies =>
        {
            MiniWaveSO miniWave = ScriptableObject.CreateInstance<MiniWaveSO>();
            miniWave.timeBetweenEnemy = 1;
            miniWave.indexEnemies = enemies.ToList();
            return miniWave;
        }).ToList();
        return wave;
    }

    // Scene 0, the arena: what its scene file holds, in the order it is built.
    static void Build()
    {
        // Camera.main looks the camera up by its MainCamera tag.
        Add<Camera>(Make("Main Camera", tag: "MainCamera"));

        GameObject manager = Make("GameManager");
        Add<GameManager>(manager, "winSound", Clip("Win"));
        Add<Image>(Make("PanelFade", manager), "color", new Color(0, 0, 0, 1));
        Add<Image>(Make("PanelWin", manager), "color", new Color(0, 0, 0, 0));
        Add<TextMeshProUGUI>(Make("WinText", manager), "text", "You win!", "color", new Color(1, 1, 1, 0));

        GameObject prefabs = Make("Prefabs");
        // Deactivated before anything is placed under it, so the templates built below are never
        // found or woken; they wait here to be copied.
        prefabs.SetActive(false);
        ItemSO sword = Item("Sword", "A quick blade.");
        ItemSO axe = Item("Axe", "Slow, but it hits twice as hard.");
        ItemSO bow = Item("Bow", "Shoots arrows where you aim.");
        ItemSO potion = Item("Potion", "A red potion.");
        // The order matters: pickables[1] to [3] (axe, bow, potion) become the rewards of the
        // first three waves below.
        var pickables = new List<GameObject> { Pickable(sword, prefabs), Pickable(axe, prefabs), Pickable(bow, prefabs), Pickable(potion, prefabs) };
        var items = new List<GameObject>
        {
            InventoryItem<WeaponItem>(sword, prefabs), InventoryItem<WeaponItem>(axe, prefabs),
            InventoryItem<WeaponItem>(bow, prefabs), InventoryItem<InventoryItem>(potion, prefabs)
        };
        GameObject enemy = Make("Enemy", prefabs, tag: "Enemy");
        Add<Rigidbody2D>(enemy);
        Add<CircleCollider2D>(enemy, "radius", 0.4f);
        Add<SpriteRenderer>(enemy);
        Add<EnemyHealth>(enemy, "maxHealth", 3, "timeStunDamage", 0.3f, "hitSound", Clip("EnemyHit"));
        Add<EnemyMovement>(enemy, "speedMove", 1.5f, "distanceToAttack", 1f, "cooldownToAttack", 1.5f);
        Add<Enemy>(enemy);
        GameObject claws = Make("Claws", enemy);
        Add<Animator>(claws).states.Add(Attack(0.6f, false, (0.2f, "EnableDamageCollider"), (0.4f, "DIsableDamageCollider")));
        Add<DamagePlayer>(claws, "damage", 10);
        // The claws start with their hit area switched off.
        Add<CircleCollider2D>(claws, "isTrigger", true, "radius", 0.8f).enabled = false;
        GameObject enemyBar = Make("Enemy Healthbar", enemy, 0, 0.8f);
        Add<Slider>(enemyBar);
        Add<HealthBar>(enemyBar);
        GameObject arrow = Make("Arrow", prefabs);
        Add<Rigidbody2D>(arrow);
        Add<CircleCollider2D>(arrow, "isTrigger", true, "radius", 0.2f);
        Add<Arrow>(arrow, "speedMove", 8f);

        GameObject sound = Make("SoundManager");
        Add<AudioSource>(sound);
        Add<SoundManager>(sound);
        GameObject vfx = Make("VfxManager");
        Add<VfxManager>(vfx, "VFX", new List<ParticleSystem> { Add<ParticleSystem>(Make("PlayerHitVfx", vfx)), Add<ParticleSystem>(Make("EnemyHitVfx", vfx)) });
        Add<ItemPrefabs>(Make("ItemPrefabs"), "inventoryItemsPrefab", items, "pickableItemsPrefab", pickables);
        Add<DataPersistenceManager>(Make("DataPersistenceManager"), "FileName", "gamedata.json");
        GameObject waves = Make("WavesManager");
        // Four waves in all; the last one gives no reward.
        Add<WavesManager>(waves,
            "waves", new List<WaveSO> { Wave(enemy, pickables[1], [0, 0], [0]), Wave(enemy, pickables[2], [0, 0, 0]), Wave(enemy, pickables[3], [0, 0]), Wave(enemy, null, [0, 0, 0]) },
            "spawnPoints", new[] { (-7, 0), (7, 0), (0, 5), (0, -5) }.Select(p => Make("SpawnPoint", waves, p.Item1, p.Item2).transform).ToList(),
            "rewardSpawn", Make("RewardSpawn", waves, 0, 2).transform,
            "clearWaveSound", Clip("WaveClear"));

        GameObject canvas = Make("Canvas");
        GameObject menu = Make("Menu", canvas);
        Add<Animator>(menu);
        GameObject fight = Make("FightButton", menu);
        Add<Image>(fight);
        Add<Button>(fight);
        Add<FightButton>(fight);
        GameObject healthBar = Make("Player Healthbar", canvas, -6, 4);
        Add<Slider>(healthBar);
        Add<HealthBar>(healthBar);
        GameObject popUp = Make("PopUp", canvas, 0, -3);
        Add<PopUpManager>(popUp);
        Add<TextMeshProUGUI>(Make("InteractText", popUp), "text", "Press E to pick up");
        GameObject toolTip = Make("ToolTip", canvas, 5, 2);
        Add<Animator>(toolTip);
        Add<ToolTipItems>(toolTip, "itemNameText", Add<TextMeshProUGUI>(Make("ItemName", toolTip)), "itemDescriptionText", Add<TextMeshProUGUI>(Make("ItemDescription", toolTip)));
        GameObject panel = Make("InventoryPanel", canvas, -2, -2);
        Add<Animator>(panel);
        GameObject inventory = Make("Inventory", panel);
        // The slot list starts empty; the slots built below are not added to it here.
        Add<Inventory>(inventory, "inventorySlots", new List<InventorySlot>());
        for (int i = 0; i < 12; i++)
        {
            // The grid has 4 columns and 3 rows: Slot5 gets x = 5 % 4 = 1 and y = -(5 / 4) = -1.
            GameObject slot = Make("Slot" + i, inventory, i % 4, -(i / 4));
            Add<Image>(slot);
            Add<InventorySlot>(slot);
        }
        GameObject weaponSlot = Make("WeaponSlot", panel, 5, 0);
        Add<Image>(weaponSlot);
        Add<WeaponSlot>(weaponSlot);
        Add<Image>(Make("SelectIcon", panel));
        GameObject remove = Make("RemoveButton", panel, 5, -2);
        Add<Image>(remove);
        Add<Button>(remove);

        GameObject player = Make("Player", tag: "Player");
        Add<Rigidbody2D>(player);
        Add<CircleCollider2D>(player, "radius", 0.4f);
        Add<SpriteRenderer>(player);
        Add<Animator>(player);
        // The weapon holder exists before PlayerAttack is added, so it can be passed to it as a
        // field value.
        GameObject weapon = Make("Weapon", player);
        Add<InputHandler>(player);
        Add<PlayerMovement>(player, "smoothMovement", 0.1f, "speedMovement", 4f);
        Add<PlayerAttack>(player, "Weapon", weapon);
        Add<PlayerHealth>(player, "maxHealth", 100, "hitSound", Clip("PlayerHit"), "DeathSound", Clip("Death"));
        Add<Player>(player);
        // The tags are listed in the same order as the weapons built under the holder.
        Add<WeaponManager>(weapon, "weaponTags", new List<string> { "Sword", "Axe", "Bow" });
        Melee("Sword", weapon, 1);
        Melee("Axe", weapon, 2);
        GameObject bowWeapon = Make("Bow", weapon, 0.5f);
        Add<Animator>(bowWeapon).states.Add(Attack(0.3f, true, (0.1f, "Shoot")));
        Add<BowWeapon>(bowWeapon, "damage", 2, "arrow", arrow);

        // The sword pickup is a root at (2, 0), outside Prefabs, so it is active in the arena from
        // the start.
        Pickable(sword, null, 2, 0);
    }
}
