using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "takedexterity", Name = "Dexterity Down", Categories = new[] { "Stat Down" },
        Description = "Decrease the players Dexterity!", Morality = Morality.Bad, Price = 35)]
    internal class DexDown : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            var pc = PlayerManager.GetPlayerController();


            // Keeps dexterity at 1 or above, so a value of 1 or less retries.
            if (pc.BaseDexterity <= 1) return EffectResult.Retry;

            // Changed at trigger time. Only the popup goes through the queue.
            pc.BaseDexterity -= 1;

            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.Stats, "Dex Down",
                    PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
