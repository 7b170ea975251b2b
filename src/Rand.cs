/*
 * Shared Random source; Next's max is exclusive, so Next(0, 4) yields 0 to 3.
 */
using System;

namespace TestEffectPack
{
    public class Rand
    {
        #region Statics
        static Random rand = new Random();
        public static int Next(int min, int max)
        {
            return rand.Next(min, max);
        }
        #endregion
    }
}
