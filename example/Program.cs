// The start: it does the engine's part. Scene.Load builds a level's scene as the game's editor scene
// would and wires it; Main then plays the player's moves given on the command line.
using System;
using System.Globalization;
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

/// <summary>
/// Builds a playable level without the engine's editor. Load replaces the static Bus and the four
/// triggers, and Play and Status then read them. The scene is rebuilt on every Load, because
/// Engine.LoadScene first destroys the earlier scene's objects.
/// </summary>
public static class Scene
{
    // The boarding targets of levels 1 to 8.
    static readonly int[] passengerCounts = { 2, 2, 3, 4, 5, 3, 4, 6 };
    /// <summary>
    /// Tests read the bus through this field. It points at the bus of the latest Load.
    /// </summary>
    public static GameObject Bus;
    static Collider env, water, park, drop;

    /// <summary>
    /// The object has no parent, so its position is also its world position.
    /// </summary>
    static GameObject Point(string name, float x, float y, float z) {
        GameObject point = new GameObject(name);
        point.transform.position = new Vector3(x, y, z);
        return point;
    }

    /// <summary>
    /// Both waypoints share the height y. The walker goes from (x, y, z) to (toX, y, toZ).
    /// </summary>
    static PathManager Path(string name, float x, float y, float z, float toX, float toZ) {
        PathManager path = new GameObject(name).AddComponent<PathManager>();
        path.waypoints = new[] { Point(name + " start", x, y, z).transform, Point(name + " end", toX, y, toZ).transform };
        return path;
    }

    /// <summary>
    /// The object's name and tag are both the given string, so a move's name, its trigger's tag and
    /// the object's name all match.
    /// </summary>
    static Collider Trigger(string tag) {
        return new GameObject(tag) { tag = tag }.AddComponent<Collider>();
    }

    /// <summary>
    /// Panels start inactive, so Status reports "running" until the game shows one.
    /// </summary>
    static GameObject Panel(string name) {
        GameObject panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// AddComponent calls Awake at once, but Start only runs in the first step of Engine.Play.
    /// Every field set below therefore reaches the behaviours before their Start, as long as the
    /// closing Engine.Play stays last.
    /// </summary>
    public static void Load(int level) {
        Engine.LoadScene();
        Bus = Point("Bus", 0, 0, -50);
        Water_Collision bus = Bus.AddComponent<Water_Collision>();
        Bus.AddComponent<BusHealthWork>().health = new GameObject("Health").AddComponent<Image>();
        counter_addition count = Bus.AddComponent<counter_addition>();
        Bus.AddComponent<Rigidbody>();
        Bus.AddComponent<AudioSource>();
        bus.controls = new GameObject("Controls");
        bus.park_points = new GameObject[8];
        bus.drop_points = new GameObject[8];
        bus.level_paths = new PathManager[8];
        // Level i+1 parks at x = 100(i+1), z = 0 and drops off at z = 200. For level 3 that is
        // (300, 0, 0) and then (300, 0, 200).
        for (int i = 0; i < 8; i++) {
            float x = 100 * (i + 1);
            bus.park_points[i] = Point("Park point " + (i + 1), x, 0, 0);
            bus.drop_points[i] = Point("Drop point " + (i + 1), x, 0, 200);
            // 20 units at the walkers' speed of 2 take 10 s, longer than 1.5 s for each of the most passengers, 6.
            bus.level_paths[i] = Path("Drop-off path " + (i + 1), x, 0, 200, x, 220);
        }
        // For level 2, door = 201, one unit past the park point at x = 200. The boarding path runs
        // 3 units, from x = 204 to x = 201, which takes 1.5 s at speed 2.
        float door = 100 * level + 1;
        PathManager boarding = Path("Boarding path", door + 3, 0.5f, 0, door, 0);
        // Indexing by level - 1 needs a level from 1 to 8; any other level throws.
        GameObject[] passengers = new GameObject[passengerCounts[level - 1]];
        for (int i = 0; i < passengers.Length; i++) {
            passengers[i] = Point("Passenger " + (i + 1), door + 3, 0.5f, 0);
            splineMove move = passengers[i].AddComponent<splineMove>();
            move.pathContainer = boarding;
            // Each passenger that reaches the door calls counter on the bus's counter_addition.
            move.PathEnd += count.counter;
        }
        // This sets the public field named for the level, such as Level3_passengers for level 3.
        // GetField finds only public fields, and a missing one gives null and a
        // NullReferenceException here.
        typeof(Water_Collision).GetField("Level" + level + "_passengers").SetValue(bus, passengers);

        park = Trigger("Park");
        park.gameObject.AddComponent<bl_MiniMapItem>();
        drop = Trigger("Drop");
        drop.gameObject.AddComponent<bl_MiniMapItem>();
        // The order of tasks is the order of play. GameManager.Start activates only the Park
        // trigger, so a Drop before Park meets an inactive trigger and does nothing.
        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        game.CurrentLevel = level;
        game.tasks = new[] { park.gameObject, drop.gameObject };
        game.levelComplete = Panel("Level complete");
        game.levelFailed = Panel("Level failed");
        new GameObject("Fader").AddComponent<Fader>().image = new GameObject("Screen").AddComponent<Image>();
        // These two triggers are not tasks, so they stay active for the whole level.
        env = Trigger("env");
        water = Trigger("Water");

        PurchaseController shop = new GameObject("Shop").AddComponent<PurchaseController>();
        shop.PurchaseId = new[] { "product_1", "product_2" };
        // The store's product list is built from the controller's ids, so the two always match.
        // Both are set before the first Start runs.
        NPSettings.Billing.Products = shop.PurchaseId.Select(id => new BillingProduct { ProductIdentifier = id }).ToArray();
        // One step of 1/64 s runs every Start, so a level is already running when Load returns.
        Engine.Play(Time.deltaTime);
    }

    // Plays one move of the player, then enough game time for the coroutines and walkers to finish.
    public static void Play(string move) {
        switch (move) {
            case "env": Engine.Enter(Bus, env); break;
            case "Water": Engine.Enter(Bus, water); break;
            case "Park": Engine.Enter(Bus, park); break;
            case "Drop": Engine.Enter(Bus, drop); break;
            case "buy0": PurchaseController.Instance.BuyProduct(0); break;
            case "buy1": PurchaseController.Instance.BuyProduct(1); break;
            case "restore": PurchaseController.Instance.RestoreProduct(); break;
            // An unknown move throws here instead of printing the usage text.
            default: throw new ArgumentException("unknown move " + move);
        }
        // 30 s of game time is 1920 steps of 1/64 s.
        Engine.Play(30);
    }

    /// <summary>
    /// The invariant culture always prints decimals with a dot. When both panels are shown,
    /// "failed" wins over "complete".
    /// </summary>
    public static string Status() {
        Vector3 p = Bus.transform.position;
        Water_Collision bus = Bus.GetComponent<Water_Collision>();
        GameManager game = GameManager.Instance;
        return string.Format(CultureInfo.InvariantCulture,
            "bus ({0:F2}, {1:F2}, {2:F2}) kinematic={3} health={4:F2} controls={5} stage={6} count={7} level={8}",
            p.x, p.y, p.z, Bus.GetComponent<Rigidbody>().isKinematic, BusHealthWork.instance.health.fillAmount,
            bus.controls.activeSelf, bus.counter,
            counter_addition.instance.count, game.levelFailed.activeSelf ? "failed" : game.levelComplete.activeSelf ? "complete" : "running");
    }
}

public static class Program
{
    /// <summary>
    /// For example, "3 Park Drop" loads level 3, prints its start status, then plays each move and
    /// prints the status after it.
    /// </summary>
    public static int Main(string[] args) {
        // The range 1 to 8 matches the eight passenger counts and the eight park and drop points.
        if (args.Length == 0 || !int.TryParse(args[0], out int level) || level < 1 || level > 8) {
            Console.WriteLine("usage: dotnet run --project example -- LEVEL(1-8) [env|Water|Park|Drop|buy0|buy1|restore]...");
            return 1;
        }
        Scene.Load(level);
        Console.WriteLine("start: " + Scene.Status());
        for (int i = 1; i < args.Length; i++) {
            Scene.Play(args[i]);
            Console.WriteLine(args[i] + ": " + Scene.Status());
        }
        return 0;
    }
}
