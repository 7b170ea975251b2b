/*
 * A Crowd Control effect that, once the mod reports ready, queues a goto console command to fixed
 * coordinates and shows a HUD message with the triggering viewer's name.
 */
using ML_CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using static TestEffectPack.Base;
using ML_CrowdControl.Effects.Enums;
using ML_CrowdControl.Networking;
using MelonLoader;
using System;
using System.Timers;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "tpseasidevillage", Name = "Teleport to Seaside Village", Price = 50, Morality = Morality.Good, Description = "Teleport the player to the seaside village", Categories = new[] { "Teleport" })]
    class TPSeasideVillage : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            // The effect is not applied before the mod is ready. Retry is reported instead.
            if (!isReady())
            {
                return EffectResult.Retry;
            }

            try
            {
                // Success is returned once the action is queued, not once it has run. This catch
                // covers only the Enqueue call.
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    debugConsole.HandleConsoleInput("goto 539 55 -30");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " teleported you to the seaside village!");
                });
            }
            catch (Exception)
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }
}
