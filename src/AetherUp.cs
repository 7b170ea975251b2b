using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "giveaether50", Name = "Give 50 Aether", Categories = new[] { "Aether" },
        Description = "Give 50 Aether to the player!", Morality = Morality.Good, Price = 25)]
    internal class AetherUp : MLCC_Effect
    {
        // Succeeds whenever the game is ready, and no upper limit on Aether is checked.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;


            var PlayerController = PlayerManager.GetPlayerController();

            int Aether_to_Give = 50;

            int Aether_current = SaveManager.PlayerSaveData.RuneOreCollected;


            // The gain is applied later from the Character.Update prefix, not when the effect
            // triggers.
            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                SaveManager.PlayerSaveData.RuneOreCollected += Aether_to_Give;
                // Broadcast after the change, so PerkModified listeners read the new total.
                Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.PerkModified,
                    PlayerManager.GetPlayerController());
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.Aether, "Gained 50 Aether",
                    PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
