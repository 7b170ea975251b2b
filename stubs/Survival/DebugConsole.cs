// Stand-in for the survival game's debug console (DebugConsole): the cheat console the pack drives with text
// commands. Each command changes the game state it names; the console echoes each command as one line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using TheForest;
using TheForest.Items.Inventory;
using TheForest.Utils;
using UnityEngine;

public partial class DebugConsole : MonoBehaviour
{
    // Items the console takes by name, and places goto takes by name.
    static readonly Dictionary<string, int> itemIds = new Dictionary<string, int> { { "arrows", 1000 } };
    static readonly Dictionary<string, Vector3> places = new Dictionary<string, Vector3> { { "hull", new Vector3(100f, 20f, -200f) } };
    // forcerain takes a weather by name or by number.
    static readonly string[] weathers = { null, null, "light", "medium", "heavy", "cloudy", "sunny" };
    const int FamilySize = 3;

    // Whether the terrain is drawn (terrainrender).
    public bool terrainRender = true;

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake() { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnLevelWasLoaded(int level) { }

    public void HandleConsoleInput(string input)
    {
        string[] words = input.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "";
        if (!Cheats.DebugConsole || words.Length == 0)
        {
            Console.WriteLine("[survival] console off, ignored: " + input);
            return;
        }
        Console.WriteLine("[survival] console> " + input);
        PlayerStats stats = FindObjectOfType<PlayerStats>();
        mutantController enemies = FindObjectOfType<mutantController>();
        switch (words[0])
        {
            case "additem": AddItem(itemIds.TryGetValue(arg, out int named) ? named : int.Parse(arg)); break;
            case "removeitem": RemoveItem(int.Parse(arg)); break;
            case "goto":
                FindObjectOfType<FirstPersonCharacter>().transform.position = words.Length == 4
                    ? new Vector3(Number(words[1]), Number(words[2]), Number(words[3])) : places[arg];
                break;
            case "spawnmutant": enemies.activeWorldCannibals.Add(Spawn(arg)); break;
            // spawnenemy takes the worm and the girl; the other mutants come by spawnmutant.
            case "spawnenemy" when arg == "worm" || arg == "girl": (arg == "worm" ? enemies.activeWorms : enemies.activeWorldCannibals).Add(Spawn(arg)); break;
            case "spawnpaintedfamily":
            case "spawnskinnedfamily":
            case "spawnregularfamily":
            case "spawnskinnyfamily":
                for (int i = 0; i < FamilySize; i++) enemies.activeWorldCannibals.Add(Spawn(words[0]));
                break;
            case "spawnanimal": new GameObject(arg).AddComponent<AnimalHealth>(); break;
            case "killallanimals": foreach (AnimalHealth a in FindObjectsOfType<AnimalHealth>()) Destroy(a.gameObject); break;
            case "killallenemies": KillAll(enemies.activeWorldCannibals); break;
            case "killallworms": KillAll(enemies.activeWorms); break;
            case "forcerain":
                FindObjectOfType<TheForestAtmosphere>().Weather = int.TryParse(arg, out int n) ? weathers[n] : arg;
                break;
            case "setdifficultymode": GameSetup.Difficulty = Enum.Parse<GameSetup.DifficultyModes>(arg, true); break;
            // The console's stats run from 0 to 100; the 0-1 meters take the value as a fraction.
            case "setstat": typeof(PlayerStats).GetField(arg).SetValue(stats, Number(words[2]) / (arg == "Fullness" || arg == "Thirst" ? 100f : 1f)); break;
            case "poison": stats.FoodPoisoning.Infected = true; break;
            case "hitlocalplayer": stats.Health -= Number(arg); break;
            case "fakehitplayer": stats.FakeHits++; break;
            case "speedyrun": FindObjectOfType<FirstPersonCharacter>().speedyRun = arg == "on"; break;
            case "terrainrender": terrainRender = arg == "on"; break;
            case "timescale": Time.timeScale = Number(arg); break;
            default: Console.WriteLine("[survival] console: unknown command " + words[0]); break;
        }
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>One more of the item: a new entry (in the list and the cache), or one more on its stack up to the stack's size.</summary>
    static void AddItem(int itemId)
    {
        PlayerInventory inventory = FindObjectOfType<PlayerInventory>();
        if (inventory._possessedItemCache.TryGetValue(itemId, out InventoryItem item))
        {
            item._amount = Mathf.Min(item._amount + 1, item.MaxAmount);
            return;
        }
        item = new InventoryItem { _itemId = itemId, _amount = 1 };
        inventory._possessedItems.Add(item);
        inventory._possessedItemCache[itemId] = item;
    }

    /// <summary>One less of the item on its stack; the entry itself stays.</summary>
    static void RemoveItem(int itemId)
    {
        PlayerInventory inventory = FindObjectOfType<PlayerInventory>();
        if (inventory._possessedItemCache.TryGetValue(itemId, out InventoryItem item))
            item._amount = Mathf.Max(item._amount - 1, 0);
    }

    static GameObject Spawn(string kind)
    {
        GameObject enemy = new GameObject(kind);
        enemy.AddComponent<EnemyHealth>();
        return enemy;
    }

    static void KillAll(List<GameObject> enemies)
    {
        foreach (GameObject enemy in enemies) Destroy(enemy);
        enemies.Clear();
    }
}
