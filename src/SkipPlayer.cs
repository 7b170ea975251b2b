/*
 * Crowd Control effect that makes a chosen player's next turn end at its start.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_ParamEffectData(ID = 13, Name = "Skip Player", Price = 20)]
    public class SkipPlayer : MLCC_ParamEffect
    {
        #region EffectMethods
        public override void OnLoad()
        {
            CardHelper.AddHandParameter(this);
        }

        public override EffectResult OnTriggerEffect(CCEffectInstanceParameters effectInstance)
        {
            // Fails unless the target is IDLE when the effect triggers.
            return Game.SkipPlayer(effectInstance.GetParameter(0)) ? EffectResult.Success : EffectResult.Failure;
        }

        #endregion
    }
}
