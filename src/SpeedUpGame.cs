/*
 * Runs a timed effect that sends a timescale 3 console command when started, resends it every 150
 * update calls while the effect lasts, and sends timescale 1 when stopped. The speed flag makes
 * OnStart return Retry while it is set, and OnStop clears it.
 */
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using static TestEffectPack.Base;

using System;

namespace TestEffectPack
{
    [MLCC_TimedEffectData(ID = "speedupgame", Name = "Speed Up Game", Duration = 60, Price = 50, Morality = Morality.Neutral, Description = "Speed up the game", Categories = new string[] { "" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class SpeedUpGame : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            // Enqueue player changes to be made on the main thread ONLY
            // To do that, create a new System.Action
            if (!isReady() || speed) return EffectResult.Retry;
            

            CrowdControl.ActionQueue.Enqueue(() => {
                debugConsole.HandleConsoleInput("timescale 3");
                hudGui.ShowTodoListMessage(effectInstance.user.name + " sped up time!");
            });

            speed = true;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            CrowdControl.ActionQueue.Enqueue(() => {
                debugConsole.HandleConsoleInput("timescale 1");
            });

            speed = false;
            return true;
        }

        public override void OnUpdate()
        {
            // speedCount is not reset by OnStart or OnStop, so the first resend depends on where
            // the count was left. After a resend it restarts at 1, and the next resend comes 150
            // calls later.
            if (speedCount == 150) {
                CrowdControl.ActionQueue.Enqueue(() => {
                    debugConsole.HandleConsoleInput("timescale 3");
                });
                speedCount = 0;
            }
            speedCount++;
        }

        public override bool ShouldRun()
        {
            return isReady();
        }
    }
}
