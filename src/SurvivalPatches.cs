/*
 * Harmony prefix patches copy live game instances into Base's static fields so the effects can
 * reach them. Most run before each Update call, so each field holds the instance whose Update ran
 * last. The debug console is captured at Awake and on level load, where cheats are also switched
 * on. One patch scales enemy damage while Base.strength is set.
 */
using HarmonyLib;
using TheForest;
using TheForest.Items.Inventory;
using TestEffectPack;

[HarmonyPatch(typeof(FirstPersonCharacter), "Update")]
class FirstPersonCharacterPatch
{
    public static void Prefix(FirstPersonCharacter __instance)
    {
        Base.firstPersonCharacter = __instance;
    }
}

[HarmonyPatch(typeof(PlayerInventory), "Update")]
class PlayerInventoryPatch
{
    public static void Prefix(PlayerInventory __instance)
    {
        Base.playerInventory = __instance;
    }
}

[HarmonyPatch(typeof(PlayerStats), "Update")]
class PlayerStatsPatch
{
    public static void Prefix(PlayerStats __instance)
    {
        Base.playerStats = __instance;
    }
}

[HarmonyPatch(typeof(DebugConsole), "Awake")]
class DebugConsoleAwakePatch
{
    /// <summary>
    /// Cheats.DebugConsole is set before the original Awake runs, and the instance is stored so
    /// effects can send commands through HandleConsoleInput.
    /// </summary>
    public static void Prefix(DebugConsole __instance)
    {
        Cheats.DebugConsole = true;
        Base.debugConsole = __instance;
    }
}

[HarmonyPatch(typeof(DebugConsole), "OnLevelWasLoaded")]
class OnLevelWasLoadedPatch
{
    /// <summary>
    /// Repeats the Awake setup on each level load, re-enabling cheats and storing the console
    /// again.
    /// </summary>
    public static void Prefix(DebugConsole __instance)
    {
        Cheats.DebugConsole = true;
        Base.debugConsole = __instance;
    }
}

[HarmonyPatch(typeof(EnemyHealth), "HitReal")]
class EnemyHitPatch
{
    /// <summary>
    /// The ref parameter lets the prefix change the value the original HitReal receives. While
    /// Base.strength is true, 12 damage becomes 1200; otherwise damage passes through unchanged.
    /// </summary>
    public static void Prefix(ref int damage)
    {
        if(Base.strength) damage *= 100;
    }
}

[HarmonyPatch(typeof(camFollowHead), "Update")]
class CamFollowHeadPatch
{
    public static void Prefix(camFollowHead __instance)
    {
        Base.camFollowHead = __instance;
    }
}

[HarmonyPatch(typeof(playerAnimatorControl), "Update")]
class PlayerAnimatorControlPatch
{
    public static void Prefix(playerAnimatorControl __instance)
    {
        Base.playerAnimatorControl = __instance;
    }
}

[HarmonyPatch(typeof(TheForestAtmosphere), "Update")]
class TheForestAtmospherePatch
{
    public static void Prefix(TheForestAtmosphere __instance)
    {
        Base.theForestAtmosphere = __instance;
    }
}

[HarmonyPatch(typeof(mutantController), "Update")]
class MutantControllerPatch
{
    public static void Prefix(mutantController __instance)
    {
        Base.mutantController = __instance;
    }
}

[HarmonyPatch(typeof(weaponInfo), "Update")]
class WeaponInfoPatch
{
    public static void Prefix(weaponInfo __instance)
    {
        Base.weaponInfo = __instance;
    }
}

[HarmonyPatch(typeof(HudGui), "Update")]
class HudGuiPatch
{
    public static void Prefix(HudGui __instance)
    {
        Base.hudGui = __instance;
    }
}
