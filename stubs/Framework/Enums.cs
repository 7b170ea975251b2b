// Stand-in for the effect framework's enums (ML_CrowdControl.Effects.Enums).
namespace ML_CrowdControl.Effects.Enums
{
    /// <summary>Which of the four effect base classes an effect derives from.</summary>
    public enum EffectKind { Effect, Timed, Param, BidWar }

    /// <summary>Where a timed effect stands.</summary>
    public enum TimedState { Idle, Running, Paused }
}
