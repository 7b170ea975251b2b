using System;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;

namespace TestEffectPack
{
    /// <summary>
    /// State the effects of every game share: the game objects the Harmony prefixes capture, the flags
    /// and saved values the effects set and restore, reflection helpers for the games' non-public
    /// members, and the checks that tell whether the game is ready for an effect.
    /// </summary>
    public static class Base
    {
        public static readonly string version = BuildInfo.Version;
        public static System.Random rnd = new System.Random();
        // The overlay helper's secret, made once at the first sign-in.
        public static string secret = "";
        // Viewer messages (name, text) waiting for the brawler's message feed.
        public static List<(string, string)> msgs = new List<(string, string)>();

        // ---- Game references captured by the Harmony prefixes ----

        // Survival (SurvivalPatches.cs)
        public static FirstPersonCharacter firstPersonCharacter;
        public static TheForest.Items.Inventory.PlayerInventory playerInventory;
        public static PlayerStats playerStats;
        public static DebugConsole debugConsole;
        public static camFollowHead camFollowHead;
        public static playerAnimatorControl playerAnimatorControl;
        public static TheForestAtmosphere theForestAtmosphere;
        public static TheForest.mutantController mutantController;
        public static TheForest.weaponInfo weaponInfo;
        public static HudGui hudGui;

        // Brick (BrickPatches.cs)
        public static LocalGamePlayController localGamePlayController;
        public static LocalGameController localGameController;
        public static GameStateController gameStateController;
        public static BrickControl brickControl;
        public static Tower tower;
        public static string state;

        // ---- Flags, counters and saved values ----

        // Run-and-gun
        public static bool highjump, highjump2, lowjump, lowjump2, longdash, longdash2, shortdash, shortdash2;
        public static bool slowwalk, slowwalk2, invert, invis, invul, noFire, noParry, noSwitch, slowmo, spin, ultra;
        public static float rot;

        // Brick
        public static bool fallSpeedChange, spinChange, smallBricks, largeBricks, microBricks, lockMovement, lockRotate;
        public static int rotate;

        // Survival
        public static bool invin, stam, gravity, strength, fov, fast, slow, speed, crouchSprint, crouchToggle;
        public static int hitCount, speedCount, fovUpdateCount, strengthCount;
        public static float oldHealth, oldFullness, oldFov, oldEnergy, oldStrength;

        // Brawler: PatchB sets ingame on each tick of the message list.
        public static bool knock, specdown, specup, specempty, specfull, takemoney, givemoney, takemoneybig, givemoneybig, dropitem, infspec, incspeed;
        public static int ingame;

        // ---- Harmony ----

        static bool patched;

        /// <summary>Applies every [HarmonyPatch] class of the pack; later calls do nothing.</summary>
        public static void patch()
        {
            if (patched) return;
            patched = true;
            new Harmony("TestEffectPack").PatchAll(typeof(Base).Assembly);
        }

        // ---- Reflection helpers: any visibility, declared on the object's type or a base type ----

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MemberInfo member(object obj, string name)
        {
            for (Type t = obj.GetType(); t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(name, All) ?? t.GetProperty(name, All);
                if (m != null) return m;
            }
            throw new MissingMemberException(obj.GetType().Name, name);
        }

        public static object getProperty(object obj, string name)
        {
            MemberInfo m = member(obj, name);
            return m is FieldInfo f ? f.GetValue(obj) : ((PropertyInfo)m).GetValue(obj);
        }

        public static void setProperty(object obj, string name, object value)
        {
            MemberInfo m = member(obj, name);
            if (m is FieldInfo f) f.SetValue(obj, value);
            else ((PropertyInfo)m).SetValue(obj, value);
        }

        /// <summary>Calls the method of that name taking as many arguments; null arguments mean none.</summary>
        public static void callFunc(object obj, string name, params object[] args)
        {
            callAndReturnFunc(obj, name, args);
        }

        public static object callAndReturnFunc(object obj, string name, params object[] args)
        {
            args = args ?? new object[0];
            for (Type t = obj.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(All))
                {
                    if (m.Name == name && m.GetParameters().Length == args.Length)
                        return m.Invoke(obj, args);
                }
            }
            throw new MissingMethodException(obj.GetType().Name, name);
        }

        // ---- Readiness: the pack runs in one game at a time, so it is ready when one game is ----

        public static bool isReady()
        {
            return runAndGunReady() || rogueliteReady() || survivalReady() || brickReady() || brawlerReady();
        }

        static bool runAndGunReady() { return inLevel() || onMap(); }

        // The roguelite's effects use the player controller and the save data together.
        static bool rogueliteReady() { return PlayerManager.GetPlayerController() && SaveManager.PlayerSaveData != null; }

        // The references the survival effects use unguarded, captured and still live.
        static bool survivalReady() { return playerStats && hudGui && debugConsole && playerInventory && firstPersonCharacter; }

        static bool brickReady() { return localGamePlayController && localGameController && gameStateController && brickControl && tower && state != null; }

        static int brawlerFrame;

        // PatchB sets ingame to 8 on each tick of the message list; it runs down by one a frame.
        static bool brawlerReady()
        {
            if (ingame > 0 && UnityEngine.Time.frameCount != brawlerFrame) ingame--;
            brawlerFrame = UnityEngine.Time.frameCount;
            return ingame > 0;
        }

        // ---- Roguelite ----

        /// <summary>Ready, and the player is in the town, where the bank is.</summary>
        public static bool isReadyTown() { return rogueliteReady() && PlayerManager.GetCurrentPlayerRoom().BiomeType == BiomeType.Town; }

        // ---- Run-and-gun ----

        public static bool inLevel() { return Level.Current; }

        public static bool onMap() { return Map.Current; }

        public static bool P1Ready() { return PlayerManager.GetPlayer(PlayerId.PlayerOne); }

        public static bool P2Ready() { return PlayerManager.GetPlayer(PlayerId.PlayerTwo); }

        public static bool isPlane() { return inLevel() && PlayerManager.GetPlayer(PlayerId.PlayerOne) is PlanePlayerController; }

        public static bool isRunAndGun() { return inLevel() && Level.Current.kind == Level.Kind.RunAndGun; }

        public static bool isMausoleum() { return inLevel() && Level.Current.kind == Level.Kind.Mausoleum; }

        /// <summary>Lowers the level's boss health by amount (a negative amount heals); false when the level has no boss.</summary>
        public static bool damageBoss(Level level, int amount)
        {
            if (!level.hasBoss) return false;
            level.bossHealth -= amount;
            return true;
        }
    }
}
