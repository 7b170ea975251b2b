/*
 * Picks a random value of enum T, redrawing until it is one of the given values; with none given,
 * any value is accepted.
 */
using System;
using System.Collections.Generic;

namespace TestEffectPack
{
    public class RandEnum
    {
        public static T Get<T>(params T[] includes)
        {
            var valueList = new List<T>(includes);
            T enumVal;
            do
            {
                var randArray = Enum.GetValues(typeof(T));
                enumVal = (T)randArray.GetValue(Rand.Next(0, randArray.Length));
            } while (includes.Length > 0 && !valueList.Contains(enumVal));
            return enumVal;
        }
    }
}
