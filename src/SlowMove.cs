/*
 * A timed effect that lowers the player's movement speed modifier by 0.5 on start and adds the
 * same 0.5 back on stop, so each start must be matched by one stop to leave the modifier where it
 * was. Base.slow marks it active while it runs.
 */
using MelonLoader;
using UnityEngine;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_TimedEffectData(ID = "slowmovement", Name = "Slow Movement", Description = "Slow down all in game movement!", Morality = Morality.BAD, Price = 25, Duration = 15f)]
    class SlowMove : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            // While Base.fast is set the start returns Retry rather than Failure, so the request
            // is attempted again later instead of being dropped.
            if (Base.fast)
                return EffectResult.Retry;

            Base.slow = true;
            PlayerController pc = PlayerManager.GetPlayerController();
            pc.MovementSpeedMod -= 0.5f;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            Base.slow = false;
            PlayerController pc = PlayerManager.GetPlayerController();
            pc.MovementSpeedMod += 0.5f;

            return true;
        }

        public override bool ShouldRun()
        {
            if (!Base.isReady())
                return false;

            return true;
        }
    }
}
