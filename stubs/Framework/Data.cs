// Stand-in for the effect framework's effect attributes (ML_CrowdControl.Effects.Data): what an effect
// says of itself to the framework, which finds each effect class by one of these.
using System;

namespace ML_CrowdControl.Effects.Data
{
    /// <summary>How an effect treats the player. Every spelling the packs use names one of four values.</summary>
    public enum Morality
    {
        Neutral = 0, NEUTRAL = Neutral,
        Good = 1, GOOD = Good, good = Good, Positive = Good,
        Bad = 2, BAD = Bad, Negative = Bad, Evil = Bad,
        VERY_BAD = 3,
    }

    /// <summary>A one-shot effect.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class MLCC_EffectDataAttribute : Attribute
    {
        public object ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public uint Price { get; set; }
        public Morality Morality { get; set; }
        public string[] Categories { get; set; }
    }

    /// <summary>An effect that runs for Duration seconds of running time.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class MLCC_TimedEffectDataAttribute : MLCC_EffectDataAttribute
    {
        public float Duration { get; set; }
    }

    /// <summary>An effect with parameters; ParamArray is a parameter's name followed by its choices.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class MLCC_ParamEffectDataAttribute : MLCC_EffectDataAttribute
    {
        public string[] ParamArray { get; set; }
    }

    /// <summary>A bid war; BidEntries are the comma-separated choices viewers bid on.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class MLCC_BidWarEffectDataAttribute : MLCC_EffectDataAttribute
    {
        public string BidEntries { get; set; }
    }
}
