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

        // Survival (Patches.cs)
        public static FirstPersonCharacter firstPersonCharacter;
        public static PlayerInventory playerInventory;
        public static PlayerStats playerStats;
        public static DebugConsole debugConsole;
        public static camFollowHead camFollowHead;
        public static playerAnimatorControl playerAnimatorControl;
        public static TheForestAtmosphere theForestAtmosphere;
        public static mutantController mutantController;
        public static weaponInfo weaponInfo;
        public static HudGui hudGui;

        // Brick (Patches.2.cs)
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
        public static int hitCount, speedCount, fovUpdateCount;
        public static float oldHealth, oldFullness, oldFov;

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

        static bool runAndGunReady() { return false; }

        static bool rogueliteReady() { return false; }

        static bool survivalReady() { return false; }

        static bool brickReady() { return false; }

        static bool brawlerReady() { return false; }

        // ---- Roguelite ----

        public static bool isReadyTown() { return false; }

        // ---- Run-and-gun ----

        public static bool inLevel() { return false; }

        public static bool onMap() { return false; }

        public static bool P1Ready() { return false; }

        public static bool P2Ready() { return false; }

        public static bool isPlane() { return false; }

        public static bool isRunAndGun() { return false; }

        public static bool isMausoleum() { return false; }

        public static bool damageBoss(Level level, int amount) { return false; }
    }
}
