/*
 * Crowd Control effect that deletes a number of random cards from the South ("Bottom") player's
 * hand.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using System;
using TestEffectPack;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_ParamEffectData(ID = 5, Name = "Remove Random Cards", Price = 20)]
    public class RemoveRandomCards : MLCC_ParamEffect
    {
        #region EffectMethods
        public override void OnLoad()
        {
            CardHelper.AddQuantityParameter(this);
        }

        public override EffectResult OnTriggerEffect(CCEffectInstanceParameters effectInstance)
        {
            // The only parameter, index 0, is the amount; fails when that hand has fewer than two
            // cards.
            return Game.RemoveRandomCards(Game.Player(PlayerTarget.South), Convert.ToInt32(effectInstance.GetParameter(0))) ? EffectResult.Success : EffectResult.Failure;
        }

        #endregion
    }
}
