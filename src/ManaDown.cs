using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "takemana", Name = "Decrease Mana", Categories = new[] { "Mana" },
        Description = "Steal some mana from the player!", Morality = Morality.Bad, Price = 25)]
    internal class ManaDown : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            var pc = PlayerManager.GetPlayerController();

            var MaxMana = pc.ActualMaxMana;

            // Takes 15% of maximum mana, e.g. 200 max gives 30.
            float ManaRemove = (MaxMana * 15) / 100;

            // A zero or negative share retries instead of removing nothing.
            if (ManaRemove <= 0) return EffectResult.Retry;


            if (pc.CurrentMana <= 0) return EffectResult.Retry;
            // Clamps to current mana, e.g. 12 left against a 30 share removes 12.
            if (pc.CurrentMana <= ManaRemove) ManaRemove = pc.CurrentMana;

            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                // Passes the negated amount, and the popup shows it after a minus sign.
                pc.SetMana(-1f * ManaRemove, true, true, false);

                TextPopupManager.DisplayTextDefaultPos(TextPopupType.Mana, "-" + ManaRemove,
                    PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
