/*
 * Timed effect that turns on screen rotation through shared state in Base. It sets Base.spin and
 * resets Base.rot, and OnStop clears spin. It refuses run-and-gun stages as well as unready or
 * non-level states, and ShouldRun applies the same test.
 */
using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_TimedEffectData(
        ID = "SpinScreen",
        Name = "Spin Screen",
        Duration = 15f,
        Description = "Makes the screen rotate ! Only works on boss levels.",
        Price = 800U,
        Categories = new string[]
        {
        "Screen Effects"
        },
        Morality = Morality.Good)]
    internal class SpinScreen : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            EffectResult result;
            if (!Base.isReady() || !Base.inLevel() || !Base.P1Ready() || Base.isRunAndGun())
            {
                result = EffectResult.Retry;
            }
            else
            {
                // Starts only from a rotation of exactly 0f; for example, a rot of 90f returns
                // Retry.
                if (Base.rot != 0f)
                {
                    result = EffectResult.Retry;
                }
                else
                {
                    Base.spin = true;
                    Base.rot = 0f;
                    result = EffectResult.Success;
                }
            }
            return result;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            // Only spin is cleared and rot is left as it is, so OnStart keeps retrying until rot
            // is 0f again.
            Base.spin = false;
            return true;
        }

        public override bool ShouldRun()
        {
            bool result;
            if (!Base.isReady() || !Base.inLevel() || !Base.P1Ready() || Base.isRunAndGun())
            {
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }
    }
}
