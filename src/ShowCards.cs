/*
 * Crowd Control effect that reveals the AI players' cards for five seconds through Game.ShowCards.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_ParamEffectData(ID = 14, Name = "Show All Cards", Price = 20)]
    public class ShowCards : MLCC_ParamEffect
    {
        #region EffectMethods
        public override void OnLoad()
        {
            CardHelper.AddHandParameter(this);
        }

        public override EffectResult OnTriggerEffect(CCEffectInstanceParameters effectInstance)
        {
            // Fails while a previous reveal is still showing.
            return Game.ShowCards() ? EffectResult.Success : EffectResult.Failure;
        }
        #endregion
    }
}
