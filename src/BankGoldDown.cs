using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "takebankgold100", Name = "Take 100 Gold from Bank", Categories = new[] { "Gold" },
        Description = "Steal 100 gold in the players bank!", Morality = Morality.Bad, Price = 50)]
    internal class BankGoldDown : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            // Bank gold is changed only when isReadyTown allows it. Otherwise Crowd Control
            // retries.
            if (!Base.isReadyTown()) return EffectResult.Retry;

            // Needs the full 100, e.g. a balance of 99 retries and stays untouched.
            if (SaveManager.PlayerSaveData.GoldSaved < 100) return EffectResult.Retry;


            // Deducted at trigger time, while the event and popup wait for the queue.
            SaveManager.PlayerSaveData.GoldSaved -= 100;

            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.GoldAmountChanged, null);
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.Gold, "-100 Bank Gold",
                    PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
