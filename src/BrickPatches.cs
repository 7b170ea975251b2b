/*
 * Harmony patches that copy game instances into static fields on TestEffectPack.Base and rewrite
 * brick input according to Base's flags. Each capturing patch overwrites its field every time the
 * patched method runs, so the effects always use the most recent instance. The ChangeState prefix
 * records the requested state name. The MoveHorizontal and Rotate prefixes change the ref value
 * before the game's own method runs.
 */
using HarmonyLib;

[HarmonyPatch(typeof(LocalGamePlayController), "_Init")]
class LocalGamePlayControllerPatch
{
    public static void Prefix(LocalGamePlayController __instance)
    {
        TestEffectPack.Base.localGamePlayController = __instance;
    }
}

[HarmonyPatch(typeof(LocalGameController), "_Init")]
class LocalGameControllerPatch
{
    public static void Prefix(LocalGameController __instance)
    {
        TestEffectPack.Base.localGameController = __instance;
    }
}
[HarmonyPatch(typeof(GameStateController), "_OnDelayedStateLoaded")]
class GameStateControllerPatch
{
    public static void Postfix(GameStateController __instance)
    {
        TestEffectPack.Base.gameStateController = __instance;
    }
}

[HarmonyPatch(typeof(BrickControl), "Update")]
class BrickControlPatch
{
    public static void Postfix(BrickControl __instance)
    {
        // Runs after every BrickControl.Update, so brickControl tracks whichever instance updated
        // last.
        TestEffectPack.Base.brickControl = __instance;
    }
}

[HarmonyPatch(typeof(StateMachine), "ChangeState")]
class StateMachinePatch
{
    public static void Prefix(StateMachine __instance, ref string state)
    {
        TestEffectPack.Base.state = state;
    }
}

[HarmonyPatch(typeof(BrickControl), "MoveHorizontal")]
class MoveHorizontalPatch
{
    public static void Prefix(BrickControl __instance, ref float value)
    {
        // Inversion is applied before the lock, so the lock wins. For example, 1 becomes -1 under
        // invert and then 0 under lockMovement.
        if(TestEffectPack.Base.invert)
        {
            value = value * -1;
        }
        if(TestEffectPack.Base.lockMovement)
        {
            value = 0f;
        }
    }
}

[HarmonyPatch(typeof(BrickControl), "Rotate")]
class RotatePatch
{
    public static void Prefix(BrickControl __instance, ref float value)
    {
        // Setting the ref value to 0 before Rotate runs turns every rotation into a zero rotation.
        if(TestEffectPack.Base.lockRotate)
        {
            value = 0f;
        }
    }
}

[HarmonyPatch(typeof(Tower), "Update")]
class TowerPatch
{
    public static void Prefix(Tower __instance)
    {
        TestEffectPack.Base.tower = __instance;
    }
}
