using System.Collections.Generic;
using HarmonyLib;
using MoreMountains.CorgiEngine;

[HarmonyPatch(typeof(Character), "Update")]
internal class EffectProcessing
{
    public static Queue<System.Action> ActionQueue = new Queue<System.Action>();

    /// <summary>
    /// Harmony prefix that runs before each Character.Update and applies at most one queued action
    /// per call.
    /// </summary>
    public static void Prefix()
    {
        if (ActionQueue.Count == 0) return;
        var action = ActionQueue.Dequeue();
        action();
    }
}
