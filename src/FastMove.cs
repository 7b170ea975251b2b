using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using System.Timers;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_TimedEffectData(ID = "fastmovement", Name = "Fast Movement",
        Description = "Speed up all in game movement!", Morality = Morality.Good, Price = 25, Duration = 15f)]
    internal class FastMove : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;
            // Retries while Base.slow is set, so this effect does not start during a slow effect.
            if (Base.slow) return EffectResult.Retry;
            Base.fast = true;
            var pc = PlayerManager.GetPlayerController();
            // Adds 0.5 to the modifier. OnStop subtracts the same 0.5 and clears Base.fast.
            pc.MovementSpeedMod += 0.5f;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            Base.fast = false;
            var pc = PlayerManager.GetPlayerController();
            pc.MovementSpeedMod -= 0.5f;
            return true;
        }

        /// <summary>
        /// The timed effect only keeps running while Base.isReady is true.
        /// </summary>
        public override bool ShouldRun()
        {
            if (!Base.isReady()) return false;
            return true;
        }
    }
}
