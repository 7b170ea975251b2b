/*
 * Crowd Control effect that turns a number of cards matching one color and value into another card
 * in a chosen player's hand.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using System;
using TestEffectPack;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_ParamEffectData(ID = 8, Name = "Replace Cards of Type", Price = 20)]
    public class ReplaceCardType : MLCC_ParamEffect
    {
        #region EffectMethods
        public override void OnLoad()
        {
            CardHelper.AddHandParameter(this);
            CardHelper.AddCardParameters(this, "Old");
            CardHelper.AddCardParameters(this, "New");
            CardHelper.AddQuantityParameter(this);
        }

        public override EffectResult OnTriggerEffect(CCEffectInstanceParameters effectInstance)
        {
            // Indexes: 0 hand, 1 and 2 old color and value, 3 and 4 new color and value, 5 amount.
            // Identical old and new cards are refused as Unsupported, since replacing them would
            // change nothing.
            if (string.Equals(effectInstance.Parameters[1], effectInstance.Parameters[3]) && string.Equals(effectInstance.Parameters[2], effectInstance.Parameters[4]))
                return EffectResult.Unsupported;
            var oldCard = new Card(effectInstance.Parameters[1], effectInstance.Parameters[2]);
            var newCard = new Card(effectInstance.Parameters[3], effectInstance.Parameters[4]);
            // Fails when fewer cards match than the amount.
            return Game.ReplaceCardsOfType(effectInstance.Parameters[0], oldCard, newCard, Convert.ToInt32(effectInstance.Parameters[5])) ? EffectResult.Success : EffectResult.Failure;
        }
        #endregion
    }
}
