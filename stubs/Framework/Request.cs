// Stand-in for a request as the viewers' server delivers it (ML_CrowdControl.Networking): the effect, the
// instance handed to it, and the answers it has given so far.
using ML_CrowdControl.Effects;
using WarpWorld.CrowdControl;

namespace ML_CrowdControl.Networking
{
    public class EffectRequest
    {
        public readonly EffectWrapper Effect;
        public readonly CCEffectInstance Instance;

        /// <summary>How often the effect was asked, and its last answer (null before the first).</summary>
        public int Tries;
        public EffectResult? Result;
        public bool GaveUp;

        public EffectRequest(EffectWrapper effect, CCEffectInstance instance)
        {
            Effect = effect;
            Instance = instance;
        }

        public bool Done => GaveUp || (Result.HasValue && !IsRetry(Result.Value));

        public bool Succeeded => Result == EffectResult.Success || Result == EffectResult.SUCCESS;

        public static bool IsRetry(EffectResult result)
        {
            return result == EffectResult.Retry || result == EffectResult.RetryNow
                || result == EffectResult.Failure_Retryable || result == EffectResult.FAILURE_TEMPORARY;
        }
    }
}
