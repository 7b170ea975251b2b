using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "givebankgold1000", Name = "Add 1000 Gold to Bank", Categories = new[] { "Gold" },
        Description = "Drop 1000 gold in the players bank!", Morality = Morality.Good, Price = 250)]
    internal class BankGoldUpBig : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            // Bank gold is changed only when isReadyTown allows it. No upper limit is checked.
            if (!Base.isReadyTown()) return EffectResult.Retry;


            // Added at trigger time. GoldAmountChanged and the popup run later from the queue.
            SaveManager.PlayerSaveData.GoldSaved += 1000;

            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.GoldAmountChanged, null);
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.Gold, "+1000 Bank Gold",
                    PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
