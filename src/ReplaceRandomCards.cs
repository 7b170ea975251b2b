/*
 * Defines a priced, parameterised effect that builds a card from the viewer's chosen colour and
 * value and uses it to replace random cards in the South player's hand.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using System;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_ParamEffectData(ID = 9, Name = "Replace Random Cards", Price = 20)]
    public class ReplaceRandomCards : MLCC_ParamEffect
    {
        #region EffectMethods
        public override void OnLoad()
        {
            CardHelper.AddCardParameters(this);
            // The quantity is registered after the card parameters, which matches the trigger
            // reading the amount last.
            CardHelper.AddQuantityParameter(this);
        }

        /// <summary>
        /// Always targets the bottom seat. Indexes: 0 colour, 1 value, 2 amount. Fails if the
        /// amount exceeds the hand size.
        /// </summary>
        public override EffectResult OnTriggerEffect(CCEffectInstanceParameters effectInstance)
        {
            var newCard = new Card(effectInstance.Parameters[0], effectInstance.Parameters[1]);
            // A false return from the game call is reported as Failure.
            return Game.ReplaceRandomCards(Game.Player(PlayerTarget.South), newCard, Convert.ToInt32(effectInstance.Parameters[2])) ? EffectResult.Success : EffectResult.Failure;
        }
        #endregion
    }
}
