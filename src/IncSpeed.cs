/*
 * Runs a timed speed-up: OnStart raises Base.incspeed and queues a notification for PatchB, OnStop
 * clears the flag, and ShouldRun reports readiness, all over the attribute's Duration of 30.0f.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using MelonLoader;
using WarpWorld.CrowdControl;
using ML_CrowdControl;
using RCG.UI;
using RCG.UI.Screens;
using UnityEngine;
using TMPro;
using RCG;
using Globals;
using HarmonyLib;
using CC;
using Tools.BinaryRollback;
using RCG.Rollback;
using Tools;
using UnityEngine.SceneManagement;
using RCG.UI.Screens.Widgets;

namespace TestEffectPack
{
    [MLCC_TimedEffectData(ID = 19u, Name = "Increase Speed", Duration = 30.0f)]
    internal class IncSpeed : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;
            // An active speed-up makes a second start wait with Retry instead of starting again.
            if (Base.incspeed) return EffectResult.Retry;
            Base.incspeed = true;
            Base.msgs.Add((effectInstance.user.name, "sped you up!"));
            return EffectResult.Success;
        }
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            // The flag is cleared whether or not the stop is forced, and the stop is always
            // reported as done.
            Base.incspeed = false;
            return true;
        }
        public override bool ShouldRun()
        {
            if (!Base.isReady()) return false;
            return true;
        }
    }
}
