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

namespace TestEffectPack
{
    [MLCC_EffectData(ID = 18u, Name = "Drop Item")]
    internal class DropItem : MLCC_Effect
    {
        /// <summary>
        /// The effect raises Base.dropitem for PatchC. While that flag is set, or the game isn't ready,
        /// new requests return Retry instead of stacking.
        /// </summary>
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;
            if (Base.dropitem) return EffectResult.Retry;
            try
            {
                Base.dropitem = true;
                Base.msgs.Add((effectInstance.user.name, "made you drop your item!"));
            }
            catch (Exception exc) { MelonLogger.LogError(exc.ToString()); }
            return EffectResult.Success;
        }
    }
}
