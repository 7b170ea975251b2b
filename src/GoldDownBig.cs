using System;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using ML_CrowdControl;

namespace TestEffectPack
{
    /// <summary>
    /// Viewer effect that takes up to 1000 gold.
    /// </summary>
    [MLCC_EffectData (
        ID = "takegold1000",
        Name = "Take 1000 gold from Player",
        Categories = new string[] { "Gold"},
        Description = "Steal 1000 gold from the player!",
        Morality = ML_CrowdControl.Effects.Data.Morality.Bad,
        Price = 75
    )]
    class GoldDownBig : MLCC_Effect
    {
        public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return WarpWorld.CrowdControl.EffectResult.Retry;

            PlayerController playerController = PlayerManager.GetPlayerController();

            int goldTake = 1000;

            // Read at trigger time. It decides whether the effect runs and how much it takes; it is
            // read again when the action runs, and sent as the old value in GoldChanged.
            int oldGoldAmount = SaveManager.PlayerSaveData.GoldCollected;

            // 500 gold or less gives Retry, so this costly effect waits until the player has more.
            if (oldGoldAmount <= 500) return WarpWorld.CrowdControl.EffectResult.Retry;

            // Between 501 and 999 gold, everything is taken. For example, 700 gold means 700 is
            // taken and 0 is left.
            if (oldGoldAmount < 1000) goldTake = oldGoldAmount;
            EffectProcessing.ActionQueue.Enqueue(new Action(delegate ()
            {
                
                // Subtracts from the value current when the action runs, and never below 0.
                oldGoldAmount = SaveManager.PlayerSaveData.GoldCollected;
                SaveManager.PlayerSaveData.GoldCollected = Math.Max(oldGoldAmount - goldTake, 0);
                // GoldChanged is broadcast so listeners learn of a change made by writing the save
                // data directly.
                Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.GoldChanged, PlayerManager.GetPlayerController(), new GoldChangedEventArgs(oldGoldAmount, SaveManager.PlayerSaveData.GoldCollected));
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.COINS, "-1000 Gold", PlayerManager.GetPlayerController(), false, true);

            }));
            return WarpWorld.CrowdControl.EffectResult.Success;
        }
    }
}
