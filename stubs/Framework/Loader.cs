// Stand-in for the effect framework's pack loader (ML_CrowdControl.Api): finds the effect classes of a
// pack by their [MLCC_*Data] attribute and makes one instance of each.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using ML_CrowdControl.Effects.Enums;

namespace ML_CrowdControl.Api
{
    public static class EffectLoader
    {
        /// <summary>One wrapper per effect class of the assembly, in the order the assembly declares them.</summary>
        public static List<EffectWrapper> Find(Assembly pack)
        {
            var effects = new List<EffectWrapper>();
            foreach (Type type in pack.GetTypes())
            {
                var data = type.GetCustomAttribute<MLCC_EffectDataAttribute>(false);
                if (data == null || type.IsAbstract || !typeof(MLCC_EffectBase).IsAssignableFrom(type))
                    continue;
                var wrapper = new EffectWrapper((MLCC_EffectBase)Activator.CreateInstance(type, true), data, KindOf(type));
                if (data is MLCC_ParamEffectDataAttribute param && param.ParamArray != null && param.ParamArray.Length > 0)
                    wrapper.Parameters.Add(new EffectParameter { Name = param.ParamArray[0], Options = param.ParamArray.Skip(1).ToArray() });
                effects.Add(wrapper);
            }
            return effects;
        }

        static EffectKind KindOf(Type type)
        {
            if (typeof(MLCC_TimedEffect).IsAssignableFrom(type)) return EffectKind.Timed;
            if (typeof(MLCC_ParamEffect).IsAssignableFrom(type)) return EffectKind.Param;
            if (typeof(MLCC_BidWarEffect).IsAssignableFrom(type)) return EffectKind.BidWar;
            return EffectKind.Effect;
        }
    }
}
