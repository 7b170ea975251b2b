/*
 * Timed effect that slows the whole game by setting CupheadTime.GlobalSpeed to 0.25f, and back to
 * 1f on stop. Base.slowmo tracks the state. Both changes run inside queued delegates, so the flag
 * flips together with the speed, not when OnStart or OnStop returns.
 */
using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_TimedEffectData(
        ID = "SlowMotion",
        Name = "Slow Motion",
        Duration = 15f,
        Description = "Makes the game run in slow motion",
        Price = 100U,
        Morality = Morality.Good)]
    internal class SlowMotion : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            EffectResult result;
            if (!Base.isReady() || !Base.inLevel() || !Base.P1Ready())
            {
                result = EffectResult.Retry;
            }
            else
            {
                // There is no try/catch here, so an exception from Enqueue propagates out of
                // OnStart instead of becoming Retry.
                PatchA.ActionQueue.Enqueue(delegate
                {
                    CupheadTime.GlobalSpeed = 0.25f;
                    Base.slowmo = true;
                });
                result = EffectResult.Success;
            }
            return result;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            PatchA.ActionQueue.Enqueue(delegate
            {
                // Restores a fixed 1f rather than a speed saved at start.
                CupheadTime.GlobalSpeed = 1f;
                Base.slowmo = false;
            });
            return true;
        }

        public override bool ShouldRun()
        {
            bool result;
            if (!Base.isReady() || !Base.inLevel() || !Base.P1Ready())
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
