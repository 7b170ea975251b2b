// Stand-in for the effect framework's effect base classes (ML_CrowdControl.Effects): the hooks the
// framework calls on an effect, and the wrapper in which it keeps each loaded effect's state.
using System.Collections.Generic;
using System.Net.Sockets;
using MelonLoader;
using ML_CrowdControl.Effects.Data;
using ML_CrowdControl.Effects.Enums;
using WarpWorld.CrowdControl;

namespace ML_CrowdControl.Effects
{
    /// <summary>What the four effect kinds share: load, per-frame and connection hooks.</summary>
    public abstract class MLCC_EffectBase
    {
        /// <summary>The framework's own record of this effect, handed back to it by TestEffect.</summary>
        public EffectWrapper Wrapper { get; internal set; }

        protected MelonLogger.Instance Logger => Wrapper.Logger;

        public virtual void OnLoad() { }
        public virtual void OnUpdate() { }
        public virtual void OnConnecting() { }
        public virtual void OnConnectionError(SocketError socketError) { }
        public virtual void OnConnected() { }
        public virtual void OnAuthenticated() { }
        public virtual void OnAuthenticationFailed() { }
        public virtual void OnDisconnected() { }
        public virtual void OnMessage(string msg) { }
    }

    public abstract class MLCC_Effect : MLCC_EffectBase
    {
        public abstract EffectResult OnTriggerEffect(CCEffectInstance effectInstance);
    }

    public abstract class MLCC_BidWarEffect : MLCC_EffectBase
    {
        public abstract EffectResult OnTriggerEffect(CCEffectInstance effectInstance);
    }

    public abstract class MLCC_TimedEffect : MLCC_EffectBase
    {
        public abstract EffectResult OnStart(CCEffectInstance effectInstance);

        public abstract bool OnStop(CCEffectInstance effectInstance, bool force);

        /// <summary>False pauses the effect: its time does not run and OnUpdate is not called.</summary>
        public virtual bool ShouldRun() { return true; }

        public virtual void OnPause() { }
        public virtual void OnResume() { }
        public virtual void OnReset() { }

        public bool IsPaused() { return Wrapper.State == TimedState.Paused; }
    }

    public abstract class MLCC_ParamEffect : MLCC_EffectBase
    {
        public abstract EffectResult OnTriggerEffect(CCEffectInstanceParameters effectInstance);

        public virtual void OnAssignParameters(string[] prms) { }

        /// <summary>A parameter whose value is one of the options; parameters keep the order they are added in.</summary>
        public void AddParameter(string name, string[] options)
        {
            Wrapper.Parameters.Add(new EffectParameter { Name = name, Options = options });
        }

        /// <summary>A number from min to max.</summary>
        public void AddParameter(string name, uint min, uint max)
        {
            Wrapper.Parameters.Add(new EffectParameter { Name = name, Min = min, Max = max });
        }
    }

    /// <summary>One parameter of a parameter effect: a choice among Options, or a number from Min to Max.</summary>
    public class EffectParameter
    {
        public string Name;
        public string[] Options;
        public uint Min, Max;
    }

    /// <summary>The framework's record of one loaded effect.</summary>
    public class EffectWrapper
    {
        public readonly MLCC_EffectBase Effect;
        public readonly MLCC_EffectDataAttribute Data;
        public readonly EffectKind Kind;
        public readonly MelonLogger.Instance Logger;
        public readonly List<EffectParameter> Parameters = new List<EffectParameter>();

        // A timed effect's run: the request that started it, its state and the running time spent.
        public TimedState State = TimedState.Idle;
        public CCEffectInstance Instance;
        public float Elapsed;

        public EffectWrapper(MLCC_EffectBase effect, MLCC_EffectDataAttribute data, EffectKind kind)
        {
            Effect = effect;
            Data = data;
            Kind = kind;
            Logger = new MelonLogger.Instance(effect.GetType().Name);
            effect.Wrapper = this;
        }

        public string Id => Data.ID.ToString();
        public string ClassName => Effect.GetType().Name;

        /// <summary>The choices of a bid war.</summary>
        public string[] BidEntries => (Data as MLCC_BidWarEffectDataAttribute)?.BidEntries?.Split(',') ?? new string[0];

        public float Duration => (Data as MLCC_TimedEffectDataAttribute)?.Duration ?? 0f;
    }
}
