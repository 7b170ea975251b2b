/*
 * Raises the player's BaseMagic by 1 with no upper bound. The controller is fetched during the
 * trigger call and captured; the increase and the "Int Up" popup run later as one queued action.
 * Success is returned once the action is queued.
 */
using System;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using ML_CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData (
        ID = "intelligenceup",
        Name = "Intelligence Up",
        Categories = new string[] { "Stat Up"},
        Description = "Increases the players Intelligence!",
        Morality = ML_CrowdControl.Effects.Data.Morality.Good,
        Price = 25
    )]
    class IntUp : MLCC_Effect
    {
        public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return WarpWorld.CrowdControl.EffectResult.Retry;
            PlayerController playerController = PlayerManager.GetPlayerController();
            EffectProcessing.ActionQueue.Enqueue(new Action(delegate ()
            {
                // Each trigger adds exactly 1.0, so three requests raise a value of 5 to 8.
                playerController.BaseMagic += 1.0f;
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.RELIC, "Int Up", PlayerManager.GetPlayerController(), false, true);

            }));
            return WarpWorld.CrowdControl.EffectResult.Success;
        }
    }
}
