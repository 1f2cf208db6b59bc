// Does Unity's part: builds the scene in code, sets the scripts' fields by name as a scene file does,
// plays the frames and turns typed commands into mouse and button presses.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Printed once at start, and returned for an unknown command, an empty line or a number that
    /// fails its guard.
    /// </summary>
    const string Commands = "commands: hover N, leave N, click N, buy, sniper, cancel, upgrade, close, wait S";
    /// <summary>
    /// Enemy prefabs go on this layer and each turret's mask holds only its bit, 1 &lt;&lt; 8 =
    /// 256, so the turrets' overlap queries find enemies alone.
    /// </summary>
    const int EnemyLayer = 8;
    public static readonly Color Hover = new Color(0.8f, 0.8f, 0.8f, 1f);

    /// <summary>
    /// Build fills these, and Do and the tests read them; they always point at the most recently
    /// built scene.
    /// </summary>
    public static TMP_Text MoneyLabel, HealthLabel, WaveLabel, CostLabel;
    public static GameObject BuyMenu, UpMenu, FiftyPanel, SniperPanel;
    public static Button BuyButton, SniperButton, CancelButton, UpgradeButton, CloseButton;
    public static EnemySpawner Spawner;
    public static TileManager[] Tiles;

    /// <summary>
    /// Builds once, then answers each input line with Do until ReadLine gives null at the end of
    /// input.
    /// </summary>
    public static void Main()
    {
        Build();
        Console.WriteLine(Commands);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Do(line));
        }
    }

    /// <summary>
    /// Each call makes every object anew, overwrites the static fields and passes them to
    /// Engine.Load, which drops the previous scene, so calling it again gives a fresh game.
    /// </summary>
    public static void Build()
    {
        // Labels, menus and buttons are never passed to Engine.Load, so they get no frame calls;
        // the menus start active, as every new GameObject does here, and Press checks that flag.
        MoneyLabel = Make<TMP_Text>("Money");
        HealthLabel = Make<TMP_Text>("Health");
        WaveLabel = Make<TMP_Text>("Wave");
        CostLabel = Make<TMP_Text>("Cost");
        BuyMenu = new GameObject("Buy menu");
        UpMenu = new GameObject("Upgrade menu");
        FiftyPanel = new GameObject("Fifty panel");
        SniperPanel = new GameObject("Sniper panel");
        BuyButton = Make<Button>("Buy");
        SniperButton = Make<Button>("Sniper");
        CancelButton = Make<Button>("Cancel");
        UpgradeButton = Make<Button>("Upgrade");
        CloseButton = Make<Button>("Close");

        // The bullet's body is kinematic, so Engine.Physics reports its collisions only with a
        // non-kinematic body such as an enemy's, never with another bullet.
        var bullet = new GameObject("Bullet");
        var body = bullet.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        bullet.AddComponent<CircleCollider2D>().radius = 0.1f;
        Set(bullet.AddComponent<Bullet>(), ("rb", body));

        // The path runs from (0,0) through (4,0) and (4,3) to (10,3), 4 + 3 + 6 = 13 units in all.
        var level = Set(Make<LevelManager>("Level"), ("startPoint", Point(0, 0)), ("path", new[] { Point(4, 0), Point(4, 3), Point(10, 3) }),
            ("LabelCurrency", MoneyLabel), ("LabelHealth", HealthLabel), ("WaveNum", WaveLabel));
        // The three enemy prefabs differ only in name, speed and health: Speed moves twice as fast
        // and Heavy has three times the health, and the names carry over to spawned copies.
        Spawner = Set(Make<EnemySpawner>("Spawner"), ("enemyPrefabs", new[] { Enemy("Enemy", 2f, 2), Enemy("Speed", 4f, 2), Enemy("Heavy", 2f, 6) }));
        // Both turret prefabs share the one bullet prefab and differ only in range, 2.5 for Fifty
        // and 5 for Sniper.
        var building = Set(Make<BuildingManager>("Building"), ("buildingPrefabs", new[] { Turret("Fifty", 2.5f, bullet), Turret("Sniper", 5f, bullet) }));
        // Each tile is a Point at (2,1) or (6,2) given a TileManager and a white SpriteRenderer;
        // both tiles share the one buy menu and its three buttons.
        Tiles = new[] { Point(2, 1), Point(6, 2) }.Select(p => Set(p.gameObject.AddComponent<TileManager>(),
            ("sr", Set(p.gameObject.AddComponent<SpriteRenderer>(), ("color", new Color(1f, 1f, 1f, 1f)))), ("hover", Hover),
            ("denied", new Color(1f, 0f, 0f, 1f)), ("BuyMenu", BuyMenu), ("buyFButton", BuyButton), ("buySButton", SniperButton),
            ("CancelButton", CancelButton))).ToArray();
        // The upgrade script's CancelButton field gets CloseButton, a separate button from the buy
        // menu's Cancel, so "close" and "cancel" act on different menus.
        var upgrade = Set(Make<UpgradeScript>("Upgrade"), ("UpMenu", UpMenu), ("UpgradeBut", UpgradeButton), ("CancelButton", CloseButton),
            ("Cost", CostLabel), ("fifty", FiftyPanel), ("sniper", SniperPanel));

        // Only these six objects are loaded and get Awake here; everything else is reached through
        // fields, and enemies and turrets enter the scene later as Instantiate copies of the
        // prefabs.
        Engine.Load(level.gameObject, Spawner.gameObject, building.gameObject, Tiles[0].gameObject, Tiles[1].gameObject, upgrade.gameObject);
        // Unity plays the first frame, where Start runs, before the player can click.
        Engine.Run(Engine.Step);
    }

    // Runs one command and returns what a player would see.
    public static string Do(string line)
    {
        // n stays 0 unless there are exactly two words and the second parses with a dot as decimal
        // separator, whatever the machine's culture.
        float n = 0f;
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        bool number = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out n);
        // With two tiles, "click 1" passes this check while "click 2" or "click 0.5" fails it and
        // falls through to default.
        bool tile = number && n == (int)n && n >= 0 && n < Tiles.Length;
        string shown = "";
        // Cases without a when guard ignore an extra word, so "buy now" still presses Buy; an
        // empty line gives null here and reaches default.
        switch (words.FirstOrDefault())
        {
            case "hover" when tile:
            case "leave" when tile:
                // SendMessage reaches the tile's handlers even when they are private, as Unity's
                // mouse events do.
                Tiles[(int)n].gameObject.SendMessage(words[0] == "hover" ? "OnMouseEnter" : "OnMouseExit");
                var c = Tiles[(int)n].GetComponent<SpriteRenderer>().color;
                shown = $", tile {n} colour {c.r} {c.g} {c.b} {c.a}";
                break;
            case "click" when tile:
                Tiles[(int)n].gameObject.SendMessage("OnMouseDown");
                break;
            // Engine.Run turns the seconds into rounded whole frames of 0.02 s, so "wait 1" plays
            // 50 frames.
            case "wait" when number:
                Engine.Run(n);
                break;
            case "buy":
                Press(BuyMenu, BuyButton);
                break;
            case "sniper":
                Press(BuyMenu, SniperButton);
                break;
            case "cancel":
                Press(BuyMenu, CancelButton);
                break;
            case "upgrade":
                Press(UpMenu, UpgradeButton);
                break;
            case "close":
                Press(UpMenu, CloseButton);
                break;
            default:
                return Commands;
        }
        // Every result reads the shared objects: label texts, whether each menu and panel is
        // active, and counts of live enemy and turret scripts, which leave out the unloaded
        // prefabs.
        return $"money {MoneyLabel.text}, health {HealthLabel.text}, wave {WaveLabel.text}, buy menu {Shown(BuyMenu)}, upgrade menu {Shown(UpMenu)}"
            + $" (fifty {Shown(FiftyPanel)}, sniper {Shown(SniperPanel)}, cost {CostLabel.text}), enemies {Count<EnemyMovement>()}, turrets {Count<TurretScript>()}{shown}";
    }

    /// <summary>
    /// Counts components of type T on active objects in the scene, so prefabs and objects already
    /// removed by Destroy are not counted.
    /// </summary>
    public static int Count<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

    // Sets fields by name, private ones included, as Unity's scene loading does.
    public static T Set<T>(T script, params (string name, object value)[] fields)
    {
        // typeof(T) is the type passed in, so each name must be a field of that type; an unknown
        // name makes GetField return null and SetValue then throws, and the value must fit the
        // field's type.
        foreach (var (name, value) in fields)
        {
            typeof(T).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic).SetValue(script, value);
        }
        return script;
    }

    // A hidden button can't be pressed.
    static void Press(GameObject menu, Button button)
    {
        // With the menu hidden the command does nothing, yet Do still returns the status line.
        if (menu.activeSelf)
        {
            button.onClick.Invoke();
        }
    }

    static string Shown(GameObject o) => o.activeSelf ? "shown" : "hidden";

    /// <summary>
    /// The new object stays out of the scene until it is passed to Engine.Load or copied by
    /// Instantiate.
    /// </summary>
    static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// A bare object used only for its position, as a path point or as a tile.
    /// </summary>
    static Transform Point(float x, float y)
    {
        var o = new GameObject("Point");
        o.transform.position = new Vector3(x, y);
        return o.transform;
    }

    // Prefabs are never loaded into the scene; Instantiate copies them.
    static GameObject Enemy(string name, float speed, int health)
    {
        // The body is left non-kinematic so bullets can collide with it; an enemy circle of 0.25
        // and a bullet of 0.1 touch once their centres are less than 0.35 apart.
        var enemy = new GameObject(name) { layer = EnemyLayer };
        var body = enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<CircleCollider2D>().radius = 0.25f;
        Set(enemy.AddComponent<EnemyMovement>(), ("rb", body), ("moveSpeed", speed));
        Set(enemy.AddComponent<Health>(), ("health", health));
        return enemy;
    }

    static GameObject Turret(string name, float range, GameObject bullet)
    {
        var turret = new GameObject(name);
        // rotation and firingPoint hold the prefab's own transform, which Instantiate maps to the
        // copy's transform, while bulletPrefab stays the shared prefab.
        Set(turret.AddComponent<TurretScript>(), ("rotation", turret.transform), ("enemyMask", (LayerMask)(1 << EnemyLayer)),
            ("bulletPrefab", bullet), ("firingPoint", turret.transform), ("range", range));
        return turret;
    }
}
