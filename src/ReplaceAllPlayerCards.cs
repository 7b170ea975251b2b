/*
 * Crowd Control effect with no parameters that rerolls every card in the South player's hand to a
 * random color and a value from One to Joker.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_ParamEffectData(ID = 6, Name = "Replace All Player Cards", Price = 20)]
    public class ReplaceAllPlayerCards : MLCC_ParamEffect
    {
        #region EffectMethods
        public override EffectResult OnTriggerEffect(CCEffectInstanceParameters effectInstance)
        {
            return Game.ReplaceAllPlayerCards(Game.Player(PlayerTarget.South)) ? EffectResult.Success : EffectResult.Failure;
        }

        #endregion
    }
}
