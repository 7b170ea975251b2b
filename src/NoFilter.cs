/*
 * One-shot effect that sets the player's visual filter to none by queuing a write to
 * PlayerData.Data.filter. It goes ahead only when Base reports ready and either the map is active,
 * or a level is active with player one ready. Otherwise, or when the filter is already none, it
 * returns Retry.
 */
using System;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "NoFilter",
        Name = "Set Filter to None",
        Description = "Disables Visual Filters",
        Price = 25U,
        Categories = new string[]
        {
        "Screen Effects"
        })]
    internal class NoFilter : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            EffectResult result;
            // The request passes only when ready and either on the map, or in a level with player
            // one ready. Example: in a level with player one not ready, the second clause is true
            // && true, so the effect retries.
            if (!Base.isReady() || (!Base.onMap() && !Base.inLevel()) || (!Base.onMap() && !Base.P1Ready()))
            {
                result = EffectResult.Retry;
            }
            else
            {
                try
                {
                    // When the filter is already none there is nothing to change, so the request
                    // gets Retry instead of Success.
                    if (PlayerData.Data.filter == BlurGamma.Filter.NoFilter)
                    {
                        return EffectResult.Retry;
                    }
                    PatchA.ActionQueue.Enqueue(delegate
                    {
                        PlayerData.Data.filter = BlurGamma.Filter.NoFilter;
                    });
                }
                catch (Exception)
                {
                    result = EffectResult.Retry;
                    return result;
                }
                result = EffectResult.Success;
            }
            return result;
        }
    }
}
