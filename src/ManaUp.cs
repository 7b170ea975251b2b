/*
 * Queues a mana change for the player, sized from the maximum mana, unless current mana already
 * reaches ActualMaxMana, which returns Retry. The same amount is passed to SetMana and shown as
 * the popup text.
 */
using System;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using ML_CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData (
        ID = "givemana",
        Name = "Increase Mana",
        Categories = new string[] { "Mana"},
        Description = "Recover some mana to the player!",
        Morality = ML_CrowdControl.Effects.Data.Morality.Good,
        Price = 25
    )]
    class ManaUp : MLCC_Effect
    {
        public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return WarpWorld.CrowdControl.EffectResult.Retry;

            PlayerController playerController = PlayerManager.GetPlayerController();

            int mana = playerController.ActualMaxMana;
            
            // 15% of the maximum, rounded down by integer division. A maximum of 250 gives 3750 /
            // 100 = 37, and any maximum below 7 gives 0.
            int manaR = (mana * 15) / 100;

            // The full-mana check happens only at trigger time; the queued call runs without
            // checking again.
            if (playerController.CurrentMana >= playerController.ActualMaxMana) return WarpWorld.CrowdControl.EffectResult.Retry;
            EffectProcessing.ActionQueue.Enqueue(new Action(delegate ()
            {          
                playerController.SetMana(manaR, true, true, false);
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.MANA_RESTORE, manaR.ToString(), PlayerManager.GetPlayerController(), false, true);

            }));
            return WarpWorld.CrowdControl.EffectResult.Success;
        }
    }
}
