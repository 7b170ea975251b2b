// Stand-in scene of the roguelite game: builds the objects the pack patches or reads. The player, with
// the engine Character whose Update the pack patches, stands in the boss room of the dungeon, which holds
// a skeleton and a boss; one summoned skull flies about; the pool holds a skeleton and an elite ninja.
// The town and the start room are empty.
using System;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;

namespace Stubs
{
    public static class RogueliteScene
    {
        public static Room Town, StartRoom, BossRoom;
        public static EnemyController Grunt, Boss, Summoned;
        public static readonly List<MapRoomEntry> MapEntries = new List<MapRoomEntry>();

        public static void Load()
        {
            SaveManager.PlayerSaveData = new PlayerSaveData { GoldCollected = 500, GoldSaved = 2000, RuneOreCollected = 100, EquipmentOreCollected = 100 };
            SaveManager.PlayerSaveData.CurrentCharacter = new CharacterData { Weapon = AbilityType.Sword, Spell = AbilityType.Fireball, Talent = AbilityType.Dash };

            Town = MakeRoom("Town", BiomeType.Town, 0, 0f);
            StartRoom = MakeRoom("Start Room", BiomeType.Dungeon, 1, 100f);
            BossRoom = MakeRoom("Boss Room", BiomeType.Dungeon, 3, 200f);
            Grunt = MakeEnemy("Skeleton", EnemyType.SKELETON, EnemyRank.BASIC, BossRoom);
            Boss = MakeEnemy("Boss", EnemyType.ROGUE_KNIGHT, EnemyRank.MINIBOSS, BossRoom);
            Boss.IsBoss = true;
            BossRoom.SpawnControllerManager.EnemySpawnControllers = new[] { Grunt.EnemySpawnController, Boss.EnemySpawnController };

            var managers = new GameObject("Managers");
            EnemyManager.Instance = managers.AddComponent<EnemyManager>();
            Summoned = MakeEnemy("Summoned Skull", EnemyType.FLYING_SKULL, EnemyRank.BASIC, null);
            EnemyManager.Instance.m_summonedEnemyList.Add(Summoned);
            foreach ((EnemyType type, EnemyRank rank) in new[] { (EnemyType.SKELETON, EnemyRank.BASIC), (EnemyType.NINJA, EnemyRank.ELITE) })
            {
                EnemyController pooled = MakeEnemy("Pooled " + type, type, rank, null);
                pooled.gameObject.SetActive(false);
                EnemyManager.Instance.m_enemyPool.Add(pooled);
            }

            TraitManager.Instance = managers.AddComponent<TraitManager>();
            TraitManager.ActiveTraitList.Clear();
            TraitManager.ActiveTraitTypeList.Clear();
            TraitLibrary.m_traits.Clear();
            foreach (TraitType type in Enum.GetValues<TraitType>())
            {
                var prefab = new GameObject(type + " (library)");
                prefab.SetActive(false);
                TraitLibrary.m_traits[type] = prefab.AddComponent<BaseTrait>();
                TraitLibrary.m_traits[type].TraitType = type;
            }

            MapController.m_instance = managers.AddComponent<MapController>();
            MapEntries.Clear();
            int index = 0;
            foreach (Room room in new[] { Town, StartRoom, BossRoom })
            {
                if (!MapController.m_instance.m_mapRoomEntryDict.ContainsKey(room.BiomeType))
                    MapController.m_instance.m_mapRoomEntryDict[room.BiomeType] = new Dictionary<int, MapRoomEntry>();
                var entry = new MapRoomEntry { IsVisible = true };
                MapController.m_instance.m_mapRoomEntryDict[room.BiomeType][index++] = entry;
                MapEntries.Add(entry);
            }
            MapController.TeleporterList = new List<GlobalTeleporterController>
            {
                new GameObject("Town Teleporter").AddComponent<GlobalTeleporterController>(),
                new GameObject("Start Teleporter").AddComponent<GlobalTeleporterController>(),
            };

            WorldBuilder.Instance = managers.AddComponent<WorldBuilder>();
            WorldBuilder.Instance.StartingRoom = StartRoom;

            var player = new GameObject("Player");
            PlayerController pc = player.AddComponent<PlayerController>();
            pc.CurrentHealth = pc.ActualMaxHealth;
            pc.CurrentMana = pc.ActualMaxMana;
            pc.CharacterClass.LoadPlayerSaveData();
            player.AddComponent<Character>();
            PlayerManager.roguelitePlayer = player;
            PutPlayerIn(BossRoom);
        }

        /// <summary>Moves the player into the room (the town is where the bank is).</summary>
        public static void PutPlayerIn(BaseRoom room)
        {
            PlayerManager.rogueliteRoom = room;
            PlayerManager.roguelitePlayer.transform.position = room.transform.position;
            PlayerManager.roguelitePlayer.transform.localPosition = room.transform.position;
        }

        static Room MakeRoom(string name, BiomeType biome, int level, float x)
        {
            var go = new GameObject(name);
            // Both are set because the stub Transform keeps position and localPosition apart,
            // whereas Unity derives one from the other.
            go.transform.position = go.transform.localPosition = new Vector3(x, 0f, 0f);
            go.AddComponent<GridPointManager>();
            Room room = go.AddComponent<Room>();
            room.BiomeType = biome;
            room.Level = level;
            return room;
        }

        /// <summary>An enemy at full health; in a room, it stands at the room's place and has a spawn controller there.</summary>
        static EnemyController MakeEnemy(string name, EnemyType type, EnemyRank rank, Room room)
        {
            EnemyController enemy = new GameObject(name).AddComponent<EnemyController>();
            enemy.EnemyType = type;
            enemy.EnemyRank = rank;
            enemy.ResetHealth();
            if (room == null) return enemy;
            enemy.SetRoom(room);
            enemy.SetLevel(room.Level);
            enemy.transform.localPosition = room.transform.position;
            enemy.EnemySpawnController = new EnemySpawnController { EnemyInstance = enemy };
            return enemy;
        }
    }
}
