/*
 * Adds the shared Crowd Control parameters to an effect; the order of calls fixes the parameter
 * indexes the effect later reads, and the option strings match what Card and Game.Player parse.
 */
using ML_CrowdControl.Effects;

namespace TestEffectPack
{
    public class CardHelper
    {
        public static void AddCardParameters(MLCC_ParamEffect effect, string prefix = "")
        {
            // A prefix such as "Old" yields "Old Color" and "Old Value".
            if (!string.IsNullOrEmpty(prefix))
                prefix += " ";
            effect.AddParameter(prefix + "Color", new[] { "Red", "Blue", "Green", "Yellow" });
            effect.AddParameter(prefix + "Value", new[] { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Skip", "Reverse", "DrawTwo", "Wild", "Joker" });
        }

        public static void AddQuantityParameter(MLCC_ParamEffect effect)
        {
            effect.AddParameter("Amount", 1u, 20u);
        }

        public static void AddIndexParameter(MLCC_ParamEffect effect)
        {
            effect.AddParameter("Position", 1u, 30u);
        }

        public static void AddHandParameter(MLCC_ParamEffect effect, string name = "Targeted Player")
        {
            effect.AddParameter(name, new[] { "Bottom", "Right", "Top", "Left" });
        }


    }
}
