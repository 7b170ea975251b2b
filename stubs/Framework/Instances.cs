// Stand-in for the effect framework's request types (WarpWorld.CrowdControl): the answer an effect gives,
// and the instance of a viewer's request that the framework hands to the effect.
using WarpWorld.CrowdControl.Classes;
using ML_CrowdControl.Effects;

namespace WarpWorld.CrowdControl
{
    /// <summary>
    /// An effect's answer. Success/SUCCESS are done, Failure and Unsupported final refusals; Retry,
    /// RetryNow, Failure_Retryable and FAILURE_TEMPORARY ask the framework to try again later.
    /// </summary>
    public enum EffectResult { Success, SUCCESS, Failure, Retry, RetryNow, Failure_Retryable, FAILURE_TEMPORARY, Unsupported }

    /// <summary>One viewer's request for one effect.</summary>
    public class CCEffectInstance
    {
        public readonly CCUser user;
        public readonly EffectWrapper effect;

        public CCEffectInstance(EffectWrapper effect, CCUser user)
        {
            this.effect = effect;
            this.user = user;
        }
    }

    /// <summary>A request for a parameter effect: the values in the order the effect registered its parameters.</summary>
    public class CCEffectInstanceParameters : CCEffectInstance
    {
        public readonly string[] Parameters;

        public CCEffectInstanceParameters(EffectWrapper effect, CCUser user, string[] parameters) : base(effect, user)
        {
            Parameters = parameters;
        }

        public string GetParameter(int index)
        {
            return index >= 0 && index < Parameters.Length ? Parameters[index] : null;
        }

        public string GetParameter(string name)
        {
            return GetParameter(effect.Parameters.FindIndex(p => p.Name == name));
        }
    }
}
