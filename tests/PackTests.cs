/*
 * Checks that loading the effect pack finds 229 effects and splits them by kind: 159 plain, 52
 * timed, 17 with parameters and 1 bid war, which add up to 229.
 */
using System.Linq;
using ML_CrowdControl.Effects.Enums;
using Xunit;

namespace Tests
{
    public class PackTests
    {
        [Fact]
        public void LoadFindsEveryEffectClassByItsAttribute()
        {
            var effects = Host.CC.Effects;
            Assert.Equal(229, effects.Count);
            Assert.Equal(159, effects.Count(w => w.Kind == EffectKind.Effect));
            Assert.Equal(52, effects.Count(w => w.Kind == EffectKind.Timed));
            Assert.Equal(17, effects.Count(w => w.Kind == EffectKind.Param));
            Assert.Equal(1, effects.Count(w => w.Kind == EffectKind.BidWar));
        }
    }
}
