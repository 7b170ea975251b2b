using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "takeaether50", Name = "Take 50 Aether", Categories = new[] { "Aether" },
        Description = "Steal 50 Aether from the player!", Morality = Morality.Bad, Price = 35)]
    internal class AetherDown : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;


            var PlayerController = PlayerManager.GetPlayerController();

            int Aether_to_remove = 50;

            // The amount is fixed now, but the queued action subtracts it from whatever Aether is
            // held when it runs, and never below 0.
            int Aether_remaining = SaveManager.PlayerSaveData.RuneOreCollected;
            // With no Aether held, the effect retries rather than succeeding with nothing taken.
            if (Aether_remaining == 0) return EffectResult.Retry;
            // Clamps the loss to the amount held, e.g. 30 held removes 30 instead of 50.
            if (Aether_remaining < Aether_to_remove) Aether_to_remove = Aether_remaining;

            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                SaveManager.PlayerSaveData.RuneOreCollected = System.Math.Max(SaveManager.PlayerSaveData.RuneOreCollected - Aether_to_remove, 0);
                Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.PerkModified,
                    PlayerManager.GetPlayerController());

                // The popup is queued again, so it appears on a later Character.Update than the
                // Aether change.
                EffectProcessing.ActionQueue.Enqueue(() =>
                {
                    TextPopupManager.DisplayTextDefaultPos(TextPopupType.Aether, "Lost 50 Aether",
                        PlayerManager.GetPlayerController());
                });
            });

            return EffectResult.Success;
        }
    }
}
