/*
 * Handles the spawncowman effect. It returns Retry while the game isn't ready, on Peaceful
 * difficulty or above 40 active world cannibals, and otherwise queues the fat mutant spawn command
 * with a HUD message crediting the user.
 */
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using static TestEffectPack.Base;

using System;

using TheForest.Utils;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "spawncowman", Name = "Spawn Cowman", Price = 50, Morality = Morality.Negative, Description = "Spawn the unique enemy Cowman", Categories = new string[] { "Spawning" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class SpawnCowman : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady()) return EffectResult.Retry;

            try
            {
                String diff = GameSetup.Difficulty.ToString();

                if (diff == "Peaceful") return EffectResult.Retry;

                int cannMax = mutantController.activeWorldCannibals.Count;
                // The check reads activeWorldCannibals now, while the spawn it guards only happens
                // once the queued action runs.
                if (cannMax > 40)
                {
                    return EffectResult.Retry;
                }

                CrowdControl.ActionQueue.Enqueue(() => {
                    debugConsole.HandleConsoleInput("spawnmutant fat");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " spawned Cowman!");
                });

            }
            catch (Exception e)
            {
                // Any exception from reading the difficulty or the cannibal list becomes Retry
                // rather than ending the effect.
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }
}
