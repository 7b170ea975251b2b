using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "takebankgold1000", Name = "Take 1000 Gold from Bank", Categories = new[] { "Gold" },
        Description = "Steal 1000 gold in the players bank!", Morality = Morality.Bad, Price = 300)]
    internal class BankGoldDownBig : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            // Bank gold is changed only when isReadyTown allows it. Otherwise Crowd Control
            // retries.
            if (!Base.isReadyTown()) return EffectResult.Retry;

            // Needs the full 1000, e.g. a balance of 999 retries and stays untouched.
            if (SaveManager.PlayerSaveData.GoldSaved < 1000) return EffectResult.Retry;


            // Deducted at trigger time, while the event and popup wait for the queue.
            SaveManager.PlayerSaveData.GoldSaved -= 1000;

            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.GoldAmountChanged, null);
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.Gold, "-1000 Bank Gold",
                    PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
