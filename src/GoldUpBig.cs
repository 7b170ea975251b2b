/*
 * Adds 1000 gold to the player's saved total once the game is ready. The queued action reads the
 * current gold, adds 1000, broadcasts GoldChanged with the old and new totals, and shows a popup.
 * No upper limit is checked, so Success is returned as soon as the action is queued.
 */
using System;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using ML_CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData (
        ID = "givegold1000",
        Name = "Give 1000 gold to Player",
        Categories = new string[] { "Gold"},
        Description = "Give 1000 gold to Player!",
        Morality = ML_CrowdControl.Effects.Data.Morality.Good,
        Price = 75
    )]
    class GoldUpBig : MLCC_Effect
    {
        public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return WarpWorld.CrowdControl.EffectResult.Retry;
            EffectProcessing.ActionQueue.Enqueue(new Action(delegate ()
            {
                PlayerController playerController = PlayerManager.GetPlayerController();
                // Read inside the action, so the event's old value is the total at run time. For
                // example, 40 becomes 1040 and GoldChanged carries 40 and 1040.
                int oldGoldAmount = SaveManager.PlayerSaveData.GoldCollected;
                SaveManager.PlayerSaveData.GoldCollected = SaveManager.PlayerSaveData.GoldCollected + 1000;
                Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.GoldChanged, PlayerManager.GetPlayerController(), new GoldChangedEventArgs(oldGoldAmount, SaveManager.PlayerSaveData.GoldCollected));
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.COINS, "1000 Gold", PlayerManager.GetPlayerController(), false, true);

            }));
            return WarpWorld.CrowdControl.EffectResult.Success;
        }
    }
}
