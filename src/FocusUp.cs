using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "focusup", Name = "Focus Up", Categories = new[] { "Stat Up" },
        Description = "Increase the players Focus!", Morality = Morality.Good, Price = 25)]
    internal class FocusUp : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            // Succeeds whenever the game is ready, and no focus cap is checked.
            if (!Base.isReady()) return EffectResult.Retry;

            var pc = PlayerManager.GetPlayerController();

            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                // Raised when the queued action runs, not at trigger time.
                pc.BaseFocus += 1;

                TextPopupManager.DisplayTextDefaultPos(TextPopupType.Stats, "Focus Up",
                    PlayerManager.GetPlayerController());
            });


            return EffectResult.Success;
        }
    }
}
