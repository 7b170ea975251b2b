/*
 * Adds some special on an effect request: when the game is ready and Base.specup is clear, it
 * raises that flag and appends the requester's name and a message to Base.msgs for PatchB's
 * notification list.
 */
using System;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using MelonLoader;
using WarpWorld.CrowdControl;
using ML_CrowdControl;
using RCG.UI;
using RCG.Rollback;
using RCG.UI.Screens;
using UnityEngine;
using TMPro;
using RCG;
using Globals;
using HarmonyLib;
using Tools;
using Tools.BinaryRollback;
using CC;
using System.Reflection;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = 7u, Name = "Give Special")]
    internal class GiveSpecial : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;
            // The raised flag blocks a second request with Retry until it is cleared, so requests
            // never stack.
            if (Base.specup) return EffectResult.Retry;
            try
            {
                // The iteration value is read but not used; only the flag drives the effect, applied by PatchC.
                FieldInfo field = typeof(RCGRollback).GetField("m_iterator", BindingFlags.Static | BindingFlags.NonPublic);
                SimulationIteration iter = (SimulationIteration)field.GetValue(null);
                Base.specup = true;
                Base.msgs.Add((effectInstance.user.name, "gave you some special!"));
            }
            catch (Exception exc) { MelonLogger.LogError(exc.ToString()); }
            return EffectResult.Success;
        }
    }
}
