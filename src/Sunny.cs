/*
 * Sets the weather to sunny by queueing two forcerain console commands, run in order within one
 * action, plus a HUD message naming the requesting user. Only the ready check can refuse it.
 */
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using static TestEffectPack.Base;

using System;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "sunny", Name = "sunny", Price = 50, Morality = Morality.Neutral , Description = "Change the weather to sunny", Categories = new string[] { "World" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class Sunny : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady()) return EffectResult.Retry;

            try
            {
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    // Both commands sit in the same action so they are sent together and in this
                    // order.
                    debugConsole.HandleConsoleInput("forcerain sunny");
                    debugConsole.HandleConsoleInput("forcerain 6");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " changed the weather to sunny!");
                });

            }
            catch (Exception e)
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }
}
