using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "fillmana", Name = "Fill Mana", Categories = new[] { "Mana" },
        Description = "Completely fill the players mana!", Morality = Morality.Good, Price = 50)]
    internal class ManaFull : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            var pc = PlayerManager.GetPlayerController();
            var MaxMana = pc.ActualMaxMana;

            // Full mana retries rather than succeeding with no change.
            if (pc.CurrentMana >= pc.ActualMaxMana) return EffectResult.Retry;

            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                // Measured when the action runs, before SetMana. The fraction is dropped by the
                // int cast.
                var healed = (int)(pc.ActualMaxMana - pc.CurrentMana);
                // MaxMana holds the mana maximum read at trigger time.
                pc.SetMana(MaxMana, false, true, false);
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.Mana, healed.ToString(),
                    PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
