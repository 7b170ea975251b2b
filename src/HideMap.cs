/*
 * Hides the map by queueing a call to MapController.SetAllBiomeVisibility with the flags false,
 * true, false, followed by a "Map Hidden" popup. Once the game is ready it always returns Success,
 * without checking whether the map was already hidden.
 */
using System;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using ML_CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData (
        ID = "hidemap",
        Name = "Hide Map",
        Description = "Hide the map!",
        Morality = ML_CrowdControl.Effects.Data.Morality.Bad,
        Price = 50
    )]
    class HideMap : MLCC_Effect
    {
        public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return WarpWorld.CrowdControl.EffectResult.Retry;
            EffectProcessing.ActionQueue.Enqueue(new Action(delegate ()
            {
                // Runs when the queue is processed, not during the trigger call.
                MapController.SetAllBiomeVisibility(false, true, false);
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.RELIC, "Map Hidden", PlayerManager.GetPlayerController(), false, true);

            }));
            return WarpWorld.CrowdControl.EffectResult.Success;
        }
    }
}
