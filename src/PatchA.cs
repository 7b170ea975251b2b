using System;
using System.Collections.Generic;
using HarmonyLib;
using MelonLoader;
using TestEffectPack;
using UnityEngine;

/// <summary>
/// The run-and-gun game's frame: a prefix on the scene camera's Update, which runs in levels, plane
/// levels and on the world map. It runs the actions the effects queue, then applies the flags that
/// must hold every frame: invisible players and the spinning level camera.
/// </summary>
[HarmonyPatch(typeof(GameCamera), "Update")]
public class PatchA
{
    public static Queue<Action> ActionQueue = new Queue<Action>();

    // Degrees per second the level camera turns while SpinScreen runs, and afterwards until upright.
    const float spinSpeed = 90f;

    static void Prefix(GameCamera __instance)
    {
        // A failing action is logged and the rest still run this frame.
        while (ActionQueue.Count > 0)
        {
            try { ActionQueue.Dequeue()(); }
            catch (Exception ex) { MelonLogger.Msg("[PatchA] queued action failed: " + ex.GetBaseException()); }
        }

        if (!Base.inLevel())
            return;

        if (Base.invis)
        {
            foreach (PlayerId id in new[] { PlayerId.PlayerOne, PlayerId.PlayerTwo })
            {
                AbstractPlayerController player = PlayerManager.GetPlayer(id);
                if (player)
                    Base.callFunc(player is PlanePlayerController plane ? plane.animationController : ((LevelPlayerController)player).animationController, "SetAlpha", 0f);
            }
        }

        // Once the spin stops, the camera turns on to a full circle, where rot is 0 again.
        if (Base.spin || Base.rot != 0f)
        {
            Base.rot += spinSpeed * Time.deltaTime;
            if (Base.rot >= 360f)
                Base.rot = Base.spin ? Base.rot - 360f : 0f;
            __instance.transform.eulerAngles = new Vector3(0f, 0f, Base.rot);
        }
    }
}

/// <summary>InvertControls: every player's stick reads reversed while Base.invert is set.</summary>
[HarmonyPatch(typeof(PlayerInput), nameof(PlayerInput.GetAxis))]
public class PatchAInvert
{
    static void Postfix(ref float __result)
    {
        if (Base.invert)
            __result = -__result;
    }
}

/// <summary>NoFire, NoParry, NoSwitch: player 1's shoot, parry and switch buttons read as released while the flag is set.</summary>
[HarmonyPatch(typeof(PlayerInput), nameof(PlayerInput.GetButton))]
public class PatchAButtons
{
    static bool Prefix(PlayerInput __instance, PlayerInput.Button button, ref bool __result)
    {
        if (__instance.playerId != PlayerId.PlayerOne)
            return true;
        if ((button == PlayerInput.Button.Shoot && Base.noFire) || (button == PlayerInput.Button.Parry && Base.noParry) || (button == PlayerInput.Button.Switch && Base.noSwitch))
        {
            __result = false;
            return false;
        }
        return true;
    }
}
