using CC;
using HarmonyLib;
using MelonLoader;
using System;
using TestEffectPack;

/// <summary>
/// Runs before the player's own UpdateSimulation and always returns true. Each one-shot flag the
/// brawler effects raise is cleared and applied once here; while infspec or incspeed is set, the
/// special meter is kept full and the speed raised on every tick.
/// </summary>
[HarmonyPatch(typeof(PlayerCharacter), "UpdateSimulation")]
internal class PatchC
{
    public static bool Prefix(PlayerCharacter __instance)
    {
        try
        {
            if (Base.knock) { Base.knock = false; __instance.Knockback(); }
            if (Base.dropitem) { Base.dropitem = false; __instance.DropItem(); }
            if (Base.takemoney) { Base.takemoney = false; __instance.AddMoney(-5); }
            if (Base.givemoney) { Base.givemoney = false; __instance.AddMoney(5); }
            if (Base.takemoneybig) { Base.takemoneybig = false; __instance.AddMoney(-50); }
            if (Base.givemoneybig) { Base.givemoneybig = false; __instance.AddMoney(50); }
            // Take and give move the meter by a quarter of its maximum.
            if (Base.specdown) { Base.specdown = false; __instance.SetSpecial(__instance.special - __instance.specialMax / 4f); }
            if (Base.specup) { Base.specup = false; __instance.SetSpecial(__instance.special + __instance.specialMax / 4f); }
            if (Base.specempty) { Base.specempty = false; __instance.SetSpecial(0f); }
            if (Base.specfull) { Base.specfull = false; __instance.SetSpecial(__instance.specialMax); }
            if (Base.infspec) __instance.special = __instance.specialMax;
            __instance.speedMultiplier = Base.incspeed ? 1.5f : 1f;
        }
        catch (Exception ex)
        {
            MelonLogger.LogError(ex.ToString());
        }
        return true;
    }
}
