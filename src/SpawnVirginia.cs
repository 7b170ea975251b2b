/*
 * Handles the spawnvirginia effect. It retries while the game isn't ready, on Peaceful difficulty
 * or with over 40 active world cannibals, and otherwise queues the vags spawnmutant command and a
 * HUD message naming the user.
 */
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using static TestEffectPack.Base;

using System;

using TheForest.Utils;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "spawnvirginia", Name = "Spawn Virginia", Price = 50, Morality = Morality.Negative, Description = "Spawn the unique enemy Virginia", Categories = new string[] { "Spawning" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class SpawnVirginia : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady()) return EffectResult.Retry;

            try
            {
                String diff = GameSetup.Difficulty.ToString();

                if (diff == "Peaceful") return EffectResult.Retry;

                int cannMax = mutantController.activeWorldCannibals.Count;
                // A count of exactly 40 is still allowed; the check only trips from 41 up.
                if (cannMax > 40)
                {
                    return EffectResult.Retry;
                }

                CrowdControl.ActionQueue.Enqueue(() => {
                    debugConsole.HandleConsoleInput("spawnmutant vags");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " spawned Virginia!");
                });
             
            
            } catch (Exception e)
            {
                // Exceptions from the difficulty or cannibal lookups are caught here and reported
                // as Retry; the queued spawn runs later from the queue.
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }
}
