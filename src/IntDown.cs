using System;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using ML_CrowdControl;

namespace TestEffectPack
{
    /// <summary>
    /// Viewer effect that lowers BaseMagic by 1.
    /// </summary>
    [MLCC_EffectData (
        ID = "intelligencedown",
        Name = "Intelligence Down",
        Categories = new string[] { "Stat Down"},
        Description = "Decreases the players Intelligence!",
        Morality = ML_CrowdControl.Effects.Data.Morality.Bad,
        Price = 35
    )]
    class IntDown : MLCC_Effect
    {
        public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return WarpWorld.CrowdControl.EffectResult.Retry;
            PlayerController playerController = PlayerManager.GetPlayerController();
            // Retry at 1 or below, so a value that passes the check stays above 0 after the cut.
            // For example, 1.5 becomes 0.5. The cut checks again when it runs, after any cut
            // queued before it.
            if (playerController.BaseMagic <= 1.0f) return WarpWorld.CrowdControl.EffectResult.Retry;
            EffectProcessing.ActionQueue.Enqueue(new Action(delegate ()
            {
                if (playerController.BaseMagic > 1.0f) playerController.BaseMagic -= 1.0f;
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.RELIC, "Int Down", PlayerManager.GetPlayerController(), false, true);

            }));
            return WarpWorld.CrowdControl.EffectResult.Success;

        }
    }
}
