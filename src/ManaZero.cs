using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "emptymana", Name = "Empty Mana", Categories = new[] { "Mana" },
        Description = "Fully empty the players mana!", Morality = Morality.Bad, Price = 50)]
    internal class ManaZero : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            var pc = PlayerManager.GetPlayerController();

            // Empty mana retries rather than succeeding with no change.
            if (pc.CurrentMana <= 0) return EffectResult.Retry;

            // Captured at trigger time for the popup. Mana gained before the action runs is still
            // zeroed.
            var manaRemove = pc.CurrentMana;

            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                pc.SetMana(0f, false, true, false);

                TextPopupManager.DisplayTextDefaultPos(TextPopupType.Mana, "-" + manaRemove,
                    PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
