/*
 * Handles the spawnarmsy effect. Once the game reports ready, it returns Retry on Peaceful
 * difficulty or when more than 40 world cannibals are active. Otherwise it queues the armsy spawn
 * command and a HUD message naming the requesting user.
 */
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using static TestEffectPack.Base;

using System;

using TheForest.Utils;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "spawnarmsy", Name = "Spawn Armsy", Price = 50, Morality = Morality.Negative, Description = "Spawn the unique enemy Armsy", Categories = new string[] { "Spawning" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class SpawnArmsy : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady()) return EffectResult.Retry;

            try
            {
                String diff = GameSetup.Difficulty.ToString();

                // Difficulty is compared by its enum name as text, so only a value named exactly
                // Peaceful is refused.
                if (diff == "Peaceful") return EffectResult.Retry;

                int cannMax = mutantController.activeWorldCannibals.Count;
                // 40 active cannibals still pass, but 41 or more returns Retry instead of
                // spawning.
                if (cannMax > 40)
                {
                    return EffectResult.Retry;
                }

                CrowdControl.ActionQueue.Enqueue(() => {
                    debugConsole.HandleConsoleInput("spawnmutant armsy");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " spawned Armsy!");
                });
             
            
            } catch (Exception e)
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }
}
