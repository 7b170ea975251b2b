using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "focusdown", Name = "Focus Down", Categories = new[] { "Stat Down" },
        Description = "Decrease the players Focus!", Morality = Morality.Bad, Price = 35)]
    internal class FocusDown : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            var pc = PlayerManager.GetPlayerController();


            // Keeps focus at 1 or above. The check is made now, and again when the decrease runs
            // from the queue.
            if (pc.BaseFocus <= 1) return EffectResult.Retry;

            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                if (pc.BaseFocus > 1) pc.BaseFocus -= 1;

                TextPopupManager.DisplayTextDefaultPos(TextPopupType.Stats, "Focus Down",
                    PlayerManager.GetPlayerController());
            });


            return EffectResult.Success;
        }
    }
}
