/*
 * Handles the spawnweakcannibal effect. With the game ready, a non-Peaceful difficulty and no more
 * than 40 active world cannibals, it queues an action that spawns one of four mutant types picked
 * at random and posts a HUD message naming the requester.
 */
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using static TestEffectPack.Base;

using System;

using TheForest.Utils;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "spawnweakcannibal", Name = "Spawn Weak Cannibal", Price = 50, Morality = Morality.Negative, Description = "Spawn a weak cannibal near the player", Categories = new string[] { "Spawning" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class SpawnWeakCannibal : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady()) return EffectResult.Retry;

            try
            {
                String diff = GameSetup.Difficulty.ToString();

                if (diff == "Peaceful") return EffectResult.Retry;

                int cannMax = mutantController.activeWorldCannibals.Count;
                // 40 active cannibals pass; 41 or more returns Retry.
                if (cannMax > 40)
                {
                    return EffectResult.Retry;
                }

                CrowdControl.ActionQueue.Enqueue(() => {
                    // The array is rebuilt on each run of the action, and the index from
                    // rnd.Next(inputs.Length) selects one entry to append after spawnmutant and a
                    // space.
                    String[] inputs = { "male_skinny", "female_skinny", "male", "female" };
                    debugConsole.HandleConsoleInput("spawnmutant " + inputs[rnd.Next(inputs.Length)]);
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " spawned a cannibal!");
                });
             
            
            } catch (Exception e)
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }
}
