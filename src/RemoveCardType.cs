/*
 * Crowd Control effect that removes a chosen number of cards matching a color and value from a
 * chosen player's hand.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using System;
using TestEffectPack;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_ParamEffectData(ID = 4, Name = "Remove Cards of Type", Price = 20)]
    public class RemoveCardType : MLCC_ParamEffect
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
            // Indexes follow the OnLoad order: 0 hand, 1 color, 2 value, 3 amount.
            var card = new Card(effectInstance.GetParameter(1), effectInstance.GetParameter(2));
            // Fails without removing anything when fewer cards match than the amount.
            return Game.RemoveCardsOfType(effectInstance.GetParameter(0), card, Convert.ToInt32(effectInstance.GetParameter(3))) ? EffectResult.Success : EffectResult.Failure;
        }
        #endregion
    }
}
