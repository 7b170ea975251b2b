/*
 * Handles the spawnstrongcannibal effect. Behind the shared ready, Peaceful and 40-cannibal
 * checks, it queues an action that picks one of two mutant type names at random, runs spawnmutant
 * with it and shows a HUD message naming the requester.
 */
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using static TestEffectPack.Base;

using System;

using TheForest.Utils;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "spawnstrongcannibal", Name = "Spawn Strong Cannibal", Price = 50, Morality = Morality.Negative, Description = "Spawn a strong cannibal near the player", Categories = new string[] { "Spawning" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class SpawnStrongCannibal : MLCC_Effect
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

                CrowdControl.ActionQueue.Enqueue(() => {
                    // The pick happens inside the queued action, so each accepted trigger draws
                    // its own type from rnd at the time the action runs.
                    String[] inputs = { "skinny_pale", "pale" };
                    // The chosen name is appended after a space to form a single spawnmutant
                    // command.
                    debugConsole.HandleConsoleInput("spawnmutant " + inputs[rnd.Next(inputs.Length)]);
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " spawned a strong cannibal!");
                });
             
            
            } catch (Exception e)
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }
}
