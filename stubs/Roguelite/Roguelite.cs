// Stand-in for the roguelite game (global types, plus the platform engine's Character): the player and
// enemy controllers, the save data, rooms, the enemy, trait and relic managers, the map, the character
// creator's ability pools, popups and game events. State lives in fields; what the game would show is
// one "[roguelite]" log line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    /// <summary>The engine's character: the pack's EffectProcessing prefix runs before its Update.</summary>
    public class Character : MonoBehaviour
    {
        // Movement and animation are not stood in: the frame's work here is the prefix's.
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Update() { }
    }
}

public enum GameEvent { GoldAmountChanged, GoldChanged, HEALTH_CHANGED, MAX_HEALTH_CHANGED, OnPlayerCoinsChanged, PerkModified, PlayerHealthChanged }

public enum TextPopupType { Aether, BonusHealth, COINS, ControlHint, DIALOGUE_THOUGHT, EFFECT, Gold, Health, InGameDebug, MANA_RESTORE, Mana, OreCollected, RELIC, Stats }

public enum TraitType
{
    AngryOnHit, BlurOnHit, BlurryClose, BlurryFar, BreakPropsForMana, CantAttack, ColorTrails, DarkScreen, DisarmOnHurt,
    EasyBreakables, EnemiesBlackFill, EnemiesCensored, EnemyKnockedFar, EnemyKnockedLow, ExplosiveChests, ExplosiveEnemies,
    Fart, GainDownStrike, HighJump, HorizontalDarkness, ItemsGoFlying, LongerCD, LowerGravity, LowerStorePrice,
    ManaCostAndDamageUp, ManaFromHurt, MapReveal, NoColor, NoEnemyHealthBar, NoHealthBar, NoImmunityWindow, NoMeat,
    OldYellowTint, OmniDash, OneHitDeath, Oversaturate, PlayerKnockedFar, PlayerKnockedLow, Retro, RevealAllChests,
    SkillCritsOnly, SuperFart, SuperHealer, SuperRetro, UpsideDown, Vampire, YouAreBlue, YouAreLarge, YouAreSmall,
}

public enum RelicType
{
    NONE, AllCritChanceUp, AllCritDamageUp, BonusDamageOnNextHit, BonusMana, CritKillsHeal, EnemiesDropMeat, ExtendInvuln,
    ExtraLife, ExtraLifeReset, FatalBlowDodge, GroundDamageBonus, InvulnDamageBuff, LandShockwave, ManaRestoreOnHurt,
    MeatMaxHealth, NoSpikeDamage, PlatformOnAerial, SporeburstKillAdd, WeaponsPoisonAdd,
}

public enum EnemyType
{
    ARCTHROWER, AXE_KNIGHT, BANDIT, BLOB_FISH, BOUNCY_SPIKE, EGGPLANTS, EYEBALL, FLAMER, FLYING_AXE, FLYING_BURST,
    FLYING_HAMMER, FLYING_HUNTER, FLYING_SHIELD, FLYING_SKULL, FLYING_SWORDSMAN, GHOST, MIMIC, NINJA, PLANT, ROCKETBOX,
    ROGUE_KNIGHT, SKELETON, SKELETON_ARCHER, SNIPER, SPEARKNIGHT, STARBURST, STEALTH_ASSASSIN, SWORDKNIGHT, VOLCANO,
    WISP, ZOMBIE, ZOMBIE_SLUG,
}

public enum EnemyRank { BASIC, ELITE, EXPERT, MINIBOSS }

/// <summary>Weapons, spells and talents share one type; NONE is an empty slot.</summary>
public enum AbilityType { NONE, Sword, Axe, Bow, Fireball, Lightning, Snowball, Dash, Shield, Heal }

public enum ClassType { ClassNone }

public enum CastAbilityType { Primary, Secondary, Talent }

public enum RngID { Miscellaneous }

public enum BiomeType { Town, Dungeon }

public partial class GameMessenger { }

/// <summary>The game's event bus: a broadcast tells the HUD, written here as one line.</summary>
public static partial class Messenger<TMessenger, TEvent>
{
    public static void Broadcast(TEvent gameEvent, MonoBehaviour sender, EventArgs args = null)
    {
        Console.WriteLine("[roguelite] event " + gameEvent + (args == null ? "" : ": " + args));
    }
}

public partial class HealthChangeEventArgs : EventArgs
{
    public BaseCharacterController Controller;
    public float NewHealthValue, PreviousHealthValue;

    public HealthChangeEventArgs(BaseCharacterController controller, float newHealthValue, float previousHealthValue)
    {
        Controller = controller;
        NewHealthValue = newHealthValue;
        PreviousHealthValue = previousHealthValue;
    }

    public override string ToString() { return "health " + PreviousHealthValue + " -> " + NewHealthValue; }
}

public partial class MaxHealthChangeEventArgs : EventArgs
{
    public float NewMaxHealthValue, PreviousMaxHealthValue;

    public MaxHealthChangeEventArgs(float newMaxHealthValue, float previousMaxHealthValue)
    {
        NewMaxHealthValue = newMaxHealthValue;
        PreviousMaxHealthValue = previousMaxHealthValue;
    }

    public override string ToString() { return "max health " + PreviousMaxHealthValue + " -> " + NewMaxHealthValue; }
}

public partial class GoldChangedEventArgs : EventArgs
{
    public int PreviousGold, NewGold;

    public GoldChangedEventArgs(int previousGold, int newGold)
    {
        PreviousGold = previousGold;
        NewGold = newGold;
    }

    public override string ToString() { return "gold " + PreviousGold + " -> " + NewGold; }
}

public partial class TextPopupManager
{
    public static void DisplayTextDefaultPos(TextPopupType popupType, string text, BaseCharacterController source, bool flagA = false, bool flagB = true)
    {
        Console.WriteLine("[roguelite] popup " + popupType + " over " + (source ? source.name : "nobody") + ": " + text);
    }
}

// ---- Characters ----

public partial class BaseCharacterController : MonoBehaviour
{
    public int BaseMaxHealth = 100;
    public float CurrentHealth = 100f;
    public bool IsDead;

    public virtual int ActualMaxHealth => BaseMaxHealth;

    public int CurrentHealthAsInt => (int)CurrentHealth;

    /// <summary>Adds the value to health when additive, else health becomes the value; health stays from 0 to the maximum.</summary>
    public void SetHealth(float value, bool additive, bool flagB)
    {
        CurrentHealth = Mathf.Clamp(additive ? CurrentHealth + value : value, 0f, ActualMaxHealth);
    }

    public void ResetHealth() { CurrentHealth = ActualMaxHealth; }

    public void KillCharacter(GameObject killer, bool flagB = false)
    {
        CurrentHealth = 0f;
        IsDead = true;
        Console.WriteLine("[roguelite] " + name + " killed by " + (killer ? killer.name : "nobody"));
    }
}

public partial class PlayerController : BaseCharacterController
{
    public int BaseStrength = 5, BaseVitality = 10, BaseDexterity = 5, BaseFocus = 5;
    public float BaseMagic = 5f;
    public int ArmorAdds, CurrentArmor;
    public float MovementSpeedMod = 1f;
    public int BaseMaxMana = 100;
    public float CurrentMana = 100f;
    public CharacterClass CharacterClass = new CharacterClass();
    public LookController LookController = new LookController();

    /// <summary>Ten health for each point of vitality.</summary>
    public override int ActualMaxHealth => BaseVitality * 10;

    public int ActualMaxMana => BaseMaxMana;

    /// <summary>Adds the value to mana when additive, else mana becomes the value; mana stays from 0 to the maximum.</summary>
    public void SetMana(float value, bool additive, bool flagB, bool flagC)
    {
        CurrentMana = Mathf.Clamp(additive ? CurrentMana + value : value, 0f, ActualMaxMana);
    }

    // No trait changes health or mana in the stand-in: there are no modifiers to rebuild.
    public void InitializeHealthMods() { }

    public void InitializeManaMods() { }
}

/// <summary>The player's class: the abilities equipped in each slot.</summary>
public partial class CharacterClass
{
    public ClassType ClassType;
    public readonly Dictionary<CastAbilityType, AbilityType> Abilities = new Dictionary<CastAbilityType, AbilityType>();

    /// <summary>Equips the current character's weapon, spell and talent from the save data.</summary>
    internal void LoadPlayerSaveData()
    {
        CharacterData data = SaveManager.PlayerSaveData.CurrentCharacter;
        Abilities[CastAbilityType.Primary] = data.Weapon;
        Abilities[CastAbilityType.Secondary] = data.Spell;
        Abilities[CastAbilityType.Talent] = data.Talent;
    }

    public void SetAbility(CastAbilityType castAbilityType, AbilityType abilityType) { Abilities[castAbilityType] = abilityType; }
}

public partial class LookController
{
    public void InitializeEquipmentLook(CharacterData data)
    {
        Console.WriteLine("[roguelite] player looks equipped with " + data.Weapon + ", " + data.Spell + ", " + data.Talent);
    }
}

public partial class EnemyController : BaseCharacterController
{
    public EnemyType EnemyType;
    public EnemyRank EnemyRank;
    public bool IsBoss, IsCommander;
    public int Level;
    public BaseRoom Room;
    public EnemySpawnController EnemySpawnController;

    public void SetLevel(int level) { Level = level; }

    public void SetRoom(BaseRoom room) { Room = room; }

    // The stand-in draws no enemy, so it has no facing to turn.
    public void ForceFaceTarget() { }
}

// ---- Save data ----

public partial class SaveManager
{
    public static PlayerSaveData PlayerSaveData;
}

public partial class PlayerSaveData
{
    public int GoldCollected, GoldSaved, RuneOreCollected, EquipmentOreCollected;
    public float Assist_EnemyDamageMod = 1f, Assist_EnemyHealthMod = 1f;
    public bool EnableHouseRules;
    public CharacterData CurrentCharacter = new CharacterData();

    // One entry for every relic type.
    readonly Dictionary<RelicType, RelicObj> relics = Enum.GetValues<RelicType>().Where(t => t != RelicType.NONE).ToDictionary(t => t, t => new RelicObj());

    public RelicObj GetRelic(RelicType relicType) { return relics.TryGetValue(relicType, out RelicObj relic) ? relic : null; }
}

public partial class CharacterData
{
    public AbilityType Weapon, Spell, Talent;
}

public partial class RelicObj
{
    public int Level;

    public void SetLevel(int level, bool flagA = false, bool flagB = true) { Level = level; }
}

// ---- Rooms and enemies ----

public partial class BaseRoom : MonoBehaviour
{
    public BiomeType BiomeType;
    public int Level;
    public SpawnControllerManager SpawnControllerManager = new SpawnControllerManager();
}

public partial class Room : BaseRoom
{
    public GridPointManager GridPointManager => GetComponent<GridPointManager>();
}

/// <summary>The grid of a room, on the room's own object.</summary>
public partial class GridPointManager : MonoBehaviour { }

public partial class SpawnControllerManager
{
    public EnemySpawnController[] EnemySpawnControllers = new EnemySpawnController[0];
}

public partial class EnemySpawnController
{
    public EnemyController EnemyInstance;
}

public partial class EnemyManager : MonoBehaviour
{
    internal static EnemyManager Instance { get; set; }

    internal List<EnemyController> m_summonedEnemyList = new List<EnemyController>();
    internal List<EnemyController> m_enemyPool = new List<EnemyController>();

    /// <summary>Live enemies of the player's room.</summary>
    public static int NumActiveEnemies => PlayerManager.GetCurrentPlayerRoom().SpawnControllerManager.EnemySpawnControllers.Count(s => s.EnemyInstance && !s.EnemyInstance.IsDead);

    public static int NumActiveSummonedEnemies => Instance.m_summonedEnemyList.Count(e => e && !e.IsDead);

    /// <summary>Takes a pooled enemy of that type and rank out of the pool and wakes it; null when there is none.</summary>
    public static EnemyController GetEnemyFromPool(EnemyType enemyType, EnemyRank enemyRank = EnemyRank.BASIC)
    {
        EnemyController enemy = Instance.m_enemyPool.FirstOrDefault(e => e.EnemyType == enemyType && e.EnemyRank == enemyRank);
        if (enemy == null) return null;
        Instance.m_enemyPool.Remove(enemy);
        enemy.gameObject.SetActive(true);
        return enemy;
    }
}

// ---- Traits ----

public partial class BaseTrait : MonoBehaviour
{
    public TraitType TraitType;
    public bool IsPaused;

    public void SetPaused(bool paused) { IsPaused = paused; }
}

/// <summary>The trait library: one trait object for each trait type.</summary>
public partial class TraitLibrary
{
    internal static readonly Dictionary<TraitType, BaseTrait> m_traits = new Dictionary<TraitType, BaseTrait>();

    public static BaseTrait GetTrait(TraitType traitType) { return m_traits.TryGetValue(traitType, out BaseTrait trait) ? trait : null; }
}

public partial class TraitManager : MonoBehaviour
{
    public static TraitManager Instance { get; internal set; }

    public static readonly List<BaseTrait> ActiveTraitList = new List<BaseTrait>();
    public static readonly List<TraitType> ActiveTraitTypeList = new List<TraitType>();

    public static bool IsTraitActive(TraitType traitType) { return ActiveTraitTypeList.Contains(traitType); }

    /// <summary>Makes the trait's object and adds it to the active lists.</summary>
    void InstantiateTrait(TraitType traitType, bool flagB)
    {
        BaseTrait trait = new GameObject(traitType.ToString()).AddComponent<BaseTrait>();
        trait.TraitType = traitType;
        ActiveTraitList.Add(trait);
        ActiveTraitTypeList.Add(traitType);
        Console.WriteLine("[roguelite] trait " + traitType + " gained");
    }
}

// ---- Map and world ----

public partial class MapRoomEntry
{
    public bool IsVisible;
}

public partial class GlobalTeleporterController : MonoBehaviour { }

public partial class MapController : MonoBehaviour
{
    internal static MapController m_instance;

    internal Dictionary<BiomeType, Dictionary<int, MapRoomEntry>> m_mapRoomEntryDict = new Dictionary<BiomeType, Dictionary<int, MapRoomEntry>>();

    public static List<GlobalTeleporterController> TeleporterList = new List<GlobalTeleporterController>();

    /// <summary>Shows or hides every room of every biome on the map.</summary>
    public static void SetAllBiomeVisibility(bool isVisible, bool flagB, bool flagC)
    {
        foreach (Dictionary<int, MapRoomEntry> biome in m_instance.m_mapRoomEntryDict.Values)
            foreach (MapRoomEntry entry in biome.Values) entry.IsVisible = isVisible;
        Console.WriteLine("[roguelite] map " + (isVisible ? "revealed" : "hidden"));
    }

    /// <summary>Moves the player to the room that owns the grid.</summary>
    public static IEnumerator TeleportPlayerToRoom_Coroutine(BiomeType biomeType, GridPointManager gridPointManager)
    {
        yield return null;
        BaseRoom room = gridPointManager.GetComponent<BaseRoom>();
        PlayerManager.rogueliteRoom = room;
        PlayerManager.GetPlayer().transform.position = room.transform.position;
        PlayerManager.GetPlayer().transform.localPosition = room.transform.position;
        Console.WriteLine("[roguelite] player teleported to " + room.name + " (" + biomeType + ")");
    }
}

public partial class WorldBuilder : MonoBehaviour
{
    public static WorldBuilder Instance { get; internal set; }

    public BaseRoom StartingRoom;
}

// ---- Character creation and chance ----

/// <summary>The abilities a new character may get; the stand-in offers every one to every class.</summary>
public partial class CharacterCreator
{
    public static AbilityType[] GetAvailableWeapons(ClassType classType) { return new[] { AbilityType.Sword, AbilityType.Axe, AbilityType.Bow }; }

    public static AbilityType[] GetAvailableSpells(ClassType classType) { return new[] { AbilityType.Fireball, AbilityType.Lightning, AbilityType.Snowball }; }

    public static AbilityType[] GetAvailableTalents(ClassType classType) { return new[] { AbilityType.Dash, AbilityType.Shield, AbilityType.Heal }; }
}

public partial class RNGManager
{
    /// <summary>A number from min to max, max excluded.</summary>
    public static int GetRandomNumber(RngID rngID, string source, int min, int max) { return UnityEngine.Random.Range(min, max); }
}
