// Stand-in for the survival game's TheForest* namespaces: the cheat flags, the enemy registry, the held
// weapon, animals, the game setup (difficulty) and the player's inventory with its item cache.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace TheForest
{
    public class Cheats
    {
        // The debug console runs commands only while this is set.
        public static bool DebugConsole;
    }

    public class mutantController : MonoBehaviour
    {
        public List<GameObject> activeWorldCannibals = new List<GameObject>();
        public List<GameObject> activeWorms = new List<GameObject>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        void Update() { }
    }

    public class weaponInfo : MonoBehaviour
    {
        // The strength the held weapon was set up with.
        public float weaponStrength;

        [MethodImpl(MethodImplOptions.NoInlining)]
        void Update() { }

        /// <summary>Sets the held weapon up again from the player's current strength.</summary>
        void setupHeldWeapon()
        {
            weaponStrength = FindObjectOfType<PlayerStats>().PhysicalStrength.CurrentStrength;
        }
    }

    /// <summary>An animal in the world (the console's spawnanimal makes one).</summary>
    public class AnimalHealth : MonoBehaviour
    {
    }
}

namespace TheForest.Utils
{
    public class GameSetup
    {
        public enum DifficultyModes { Peaceful, Normal, Hard, HardSurvival }

        public static DifficultyModes Difficulty = DifficultyModes.Normal;
    }
}

namespace TheForest.Items.Inventory
{
    public class InventoryItem
    {
        public int _itemId;
        public int _amount;
        public int MaxAmount = 10;
    }

    public class PlayerInventory : MonoBehaviour
    {
        public List<InventoryItem> _possessedItems = new List<InventoryItem>();
        // The same items by id.
        internal Dictionary<int, InventoryItem> _possessedItemCache = new Dictionary<int, InventoryItem>();
        // The item id held in each hand, -1 when empty.
        public int RightHand = -1, LeftHand = -1;

        [MethodImpl(MethodImplOptions.NoInlining)]
        void Update() { }

        /// <summary>Puts the held weapon away.</summary>
        public void StashEquipedWeapon(bool equipPreviousWeapon)
        {
            RightHand = -1;
        }

        public void StashLeftHand()
        {
            LeftHand = -1;
        }

        /// <summary>Takes an owned item into the free hand, the left one first; false when it is not owned.</summary>
        public bool Equip(int itemId, bool pickedUpFromWorld)
        {
            if (!_possessedItemCache.ContainsKey(itemId)) return false;
            if (LeftHand == -1) LeftHand = itemId; else RightHand = itemId;
            return true;
        }
    }
}
