/*
 * Handles the spawnboss effect with the same gate as the other spawn effects: a ready check, no
 * Peaceful difficulty and at most 40 active world cannibals. It then queues the girl enemy spawn
 * and a HUD note with the requester's name.
 */
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using static TestEffectPack.Base;

using System;

using TheForest.Utils;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "spawnboss", Name = "Spawn Boss", Price = 50, Morality = Morality.Negative, Description = "Spawn the boss mutant girl", Categories = new string[] { "Spawning" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class SpawnBoss : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady()) return EffectResult.Retry;

            try
            {
                String diff = GameSetup.Difficulty.ToString();

                if (diff == "Peaceful") return EffectResult.Retry;

                int cannMax = mutantController.activeWorldCannibals.Count;
                if (cannMax > 40)
                {
                    return EffectResult.Retry;
                }

                // The user name is read from effectInstance inside the queued action, so the
                // message is built when the action runs.
                CrowdControl.ActionQueue.Enqueue(() => {
                    debugConsole.HandleConsoleInput("spawnenemy girl");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " spawned the boss!");
                });

            }
            catch (Exception e)
            {
                return EffectResult.Retry;
            }

            // Success here means the checks passed and the action was queued; the spawn itself
            // happens when the queue is processed.
            return EffectResult.Success;
        }
    }
}
