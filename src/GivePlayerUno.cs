/*
 * Crowd Control effect that cuts a chosen player's hand to one card and calls Uno for them.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using TestEffectPack;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_ParamEffectData(ID = 2, Name = "Give Player Uno", Price = 20)]
    public class GivePlayerUno : MLCC_ParamEffect
    {
        #region EffectMethods
        public override void OnLoad()
        {
            CardHelper.AddHandParameter(this);
        }

        public override EffectResult OnTriggerEffect(CCEffectInstanceParameters effectInstance)
        {
            // Fails when the hand has fewer than two cards.
            return Game.SetForUno(effectInstance.GetParameter(0)) ? EffectResult.Success : EffectResult.Failure;
        }

        #endregion
    }
}
