/*
 * Crowd Control effect with no parameters that flips the game's turn direction; Game.Reverse
 * always returns true, so this always reports Success.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using System;
using TestEffectPack;
using UNO;
using WarpWorld.CrowdControl;
namespace TestEffectPack
{
    [MLCC_ParamEffectData(ID = 11, Name = "Reverse Turn Order", Price = 20)]
    public class Reverse : MLCC_ParamEffect
    {
        #region EffectMethods
        public override EffectResult OnTriggerEffect(CCEffectInstanceParameters effectInstance)
        {
            return Game.Reverse() ? EffectResult.Success : EffectResult.Failure;
        }

        #endregion



    }
}
