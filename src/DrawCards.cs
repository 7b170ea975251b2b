/*
 * Crowd Control effect that adds cards of a chosen color and value to a chosen player's hand.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using System;
using TestEffectPack;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_ParamEffectData(ID = 1, Name = "Draw Cards", Price = 20)]
    public class DrawCards : MLCC_ParamEffect
    {
        #region EffectMethods
        public override void OnLoad()
        {
            CardHelper.AddHandParameter(this);
            CardHelper.AddCardParameters(this);
            CardHelper.AddQuantityParameter(this);
        }

        public override EffectResult OnTriggerEffect(CCEffectInstanceParameters effectInstance)
        {
            // Parameter indexes follow the OnLoad order: 0 hand, 1 color, 2 value, 3 amount.
            var card = new Card(effectInstance.GetParameter(1), effectInstance.GetParameter(2));
            // Fails when the hand would reach 30 cards.
            return Game.DrawCardFromDeck(effectInstance.GetParameter(0), card, Convert.ToInt32(effectInstance.GetParameter(3))) ? EffectResult.Success : EffectResult.Failure;
        }
        #endregion

      

    }
}
