/*
 * Runs timed infinite special: OnStart raises Base.infspec and queues a message that PatchB
 * displays, OnStop lowers it, and ShouldRun reports false while Base.isReady() is false, over the
 * attribute's Duration of 30.0f.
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
    [MLCC_TimedEffectData(ID = 16u, Name = "Infinite Special", Duration = 30.0f)]
    internal class InfSpecial : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;
            // An infinite-special effect already running makes this start return Retry.
            if (Base.infspec) return EffectResult.Retry;
            Base.infspec = true;
            Base.msgs.Add((effectInstance.user.name, "gave you infinite special!"));
            return EffectResult.Success;
        }
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            // Cleared regardless of force, so the flag never outlives the stop call.
            Base.infspec = false;
            return true;
        }
        public override bool ShouldRun()
        {
            if (!Base.isReady()) return false;
            return true;
        }
    }
}
