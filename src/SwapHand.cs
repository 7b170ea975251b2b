/*
 * Crowd Control effect that swaps the hands of two chosen seats.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using TestEffectPack;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_ParamEffectData(ID = 12, Name = "Swap Hands", Price = 20)]
    public class SwapHand : MLCC_ParamEffect
    {
        #region EffectMethods
        public override void OnLoad()
        {
            CardHelper.AddHandParameter(this, "First Player");
            CardHelper.AddHandParameter(this, "Second Player");
        }

        public override EffectResult OnTriggerEffect(CCEffectInstanceParameters effectInstance)
        {
            // Index 0 is "First Player" and 1 is "Second Player", per the OnLoad order; choosing
            // the same seat for both fails.
            return Game.SwapHand(effectInstance.GetParameter(0), effectInstance.GetParameter(1)) ? EffectResult.Success : EffectResult.Failure;
        }
        #endregion
    }
}
