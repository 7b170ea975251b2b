/*
 * Handles the spawnwormmutant effect. It retries while the game isn't ready or on Peaceful
 * difficulty, and caps by the active worm count instead of cannibals. It then queues the worm
 * enemy spawn command and a HUD message crediting the user.
 */
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using static TestEffectPack.Base;

using System;

using TheForest.Utils;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "spawnwormmutant", Name = "Spawn Worm Mutant", Price = 50, Morality = Morality.Negative, Description = "Spawn a worm mutant", Categories = new string[] { "Spawning" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class SpawnWormMutant : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady()) return EffectResult.Retry;

            try
            {
                String diff = GameSetup.Difficulty.ToString();

                if (diff == "Peaceful") return EffectResult.Retry;

                // Only worms are counted here, so the cannibal population does not block this
                // spawn.
                int cannMax = mutantController.activeWorms.Count;
                // This cap uses >= on activeWorms: 34 worms still pass, while 35 or more returns
                // Retry.
                if (cannMax >= 35)
                {
                    return EffectResult.Retry;
                }

                CrowdControl.ActionQueue.Enqueue(() => {
                    debugConsole.HandleConsoleInput("spawnenemy worm");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " spawned a worm!");
                });
             
            
            } catch (Exception e)
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }
}
