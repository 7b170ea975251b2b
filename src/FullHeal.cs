using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "fullheal", Name = "Full Heal Player", Categories = new[] { "Health" },
        Description = "Fully heal the player!", Morality = Morality.Good, Price = 50)]
    internal class FullHeal : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            var pc = PlayerManager.GetPlayerController();
            var MaxHealth = pc.ActualMaxHealth;

            // Full health retries rather than succeeding with no change.
            if (pc.CurrentHealth >= pc.ActualMaxHealth) return EffectResult.Retry;

            // Measured before healing, with the fraction dropped, e.g. 100 max and 57.5 current
            // shows 42.
            var healed = (int)(pc.ActualMaxHealth - pc.CurrentHealth);
            // Health is set at trigger time. Only the popup waits for the queue.
            pc.SetHealth(MaxHealth, false, true);

            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.Health, healed.ToString(),
                    PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
