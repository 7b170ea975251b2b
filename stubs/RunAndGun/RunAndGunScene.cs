// Stand-in scene of the run-and-gun game: a level, a plane level or the world map, with its camera and,
// in levels, its players. Load starts afresh in a boss level with two players.
using System.Collections.Generic;
using UnityEngine;

namespace Stubs
{
    public static class RunAndGunScene
    {
        public const float BossHealth = 1000f;

        static readonly List<GameObject> loaded = new List<GameObject>();

        public static void Load()
        {
            PlayerStatsManager.DebugInvincible = false;
            CupheadTime.GlobalSpeed = 1f;
            PlayerData.Data = new PlayerData();
            LoadLevel();
        }

        /// <summary>A level of that kind; boss levels have a boss.</summary>
        public static void LoadLevel(Level.Kind kind = Level.Kind.Boss, int players = 2)
        {
            Unload();
            StartLevel(kind);
            for (int i = 0; i < players; i++)
            {
                GameObject go = Make("Level Player " + (i + 1));
                var player = go.AddComponent<LevelPlayerController>();
                player.motor = go.AddComponent<LevelPlayerMotor>();
                player.weaponManager = go.AddComponent<LevelPlayerWeaponManager>();
                player.animationController = go.AddComponent<LevelPlayerAnimationController>();
                AddPlayer(player, (PlayerId)i);
            }
        }

        /// <summary>A boss level fought in planes.</summary>
        public static void LoadPlane(int players = 2)
        {
            Unload();
            StartLevel(Level.Kind.Boss);
            for (int i = 0; i < players; i++)
            {
                GameObject go = Make("Plane Player " + (i + 1));
                var player = go.AddComponent<PlanePlayerController>();
                player.motor = go.AddComponent<PlanePlayerMotor>();
                player.weaponManager = go.AddComponent<PlanePlayerWeaponManager>();
                player.animationController = go.AddComponent<PlanePlayerAnimationController>();
                AddPlayer(player, (PlayerId)i);
            }
        }

        public static void LoadMap()
        {
            Unload();
            Map.Current = Make("World Map").AddComponent<Map>();
            Make("Map Camera").AddComponent<GameCamera>();
        }

        static void StartLevel(Level.Kind kind)
        {
            Level.Current = Make("Level").AddComponent<Level>();
            Level.Current.kind = kind;
            Level.Current.hasBoss = kind == Level.Kind.Boss;
            Level.Current.bossHealth = Level.Current.hasBoss ? BossHealth : 0f;
            Make("Level Camera").AddComponent<GameCamera>();
        }

        static void AddPlayer(AbstractPlayerController player, PlayerId id)
        {
            player.id = id;
            player.stats = player.gameObject.AddComponent<PlayerStatsManager>();
            player.stats.id = id;
            player.input = player.gameObject.AddComponent<PlayerInput>();
            player.input.playerId = id;
            PlayerManager.levelPlayers[id] = player;
        }

        static GameObject Make(string name)
        {
            var go = new GameObject(name);
            loaded.Add(go);
            return go;
        }

        static void Unload()
        {
            foreach (GameObject go in loaded) Object.Destroy(go);
            loaded.Clear();
            Level.Current = null;
            Map.Current = null;
            PlayerManager.levelPlayers.Clear();
        }
    }
}
