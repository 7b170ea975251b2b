using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "givedexterity", Name = "Dexterity Up", Categories = new[] { "Stat Up" },
        Description = "increase the players Dexterity!", Morality = Morality.Good, Price = 25)]
    internal class DexUp : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            // Succeeds whenever the game is ready, and no dexterity cap is checked.
            if (!Base.isReady()) return EffectResult.Retry;

            var pc = PlayerManager.GetPlayerController();


            // Raised at once, while the popup waits for Character.Update.
            pc.BaseDexterity += 1;

            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.Stats, "Dex Up",
                    PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
