/*
 * Handles the spawnstrongcannibalfamily effect. After the ready, Peaceful and active-cannibal
 * checks, it queues an action that runs one of two family spawn console commands, chosen at
 * random, and shows a HUD message crediting the user.
 */
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using static TestEffectPack.Base;

using System;

using TheForest.Utils;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "spawnstrongcannibalfamily", Name = "Spawn Strong Cannibal Family", Price = 50, Morality = Morality.Negative, Description = "Spawn a strong cannibal family near the player", Categories = new string[] { "Spawning" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class SpawnStrongCannibalFamily : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady()) return EffectResult.Retry;

            try
            {
                String diff = GameSetup.Difficulty.ToString();

                if (diff == "Peaceful") return EffectResult.Retry;

                int cannMax = mutantController.activeWorldCannibals.Count;
                // The limit looks at the current number of active world cannibals, not at how many
                // the family will add: 40 passes and 41 retries.
                if (cannMax > 40)
                {
                    return EffectResult.Retry;
                }

                CrowdControl.ActionQueue.Enqueue(() => {
                    // Each entry here is already a complete console command, so nothing is
                    // prefixed before it is sent.
                    String[] inputs = { "spawnpaintedfamily", "spawnskinnedfamily" };
                    debugConsole.HandleConsoleInput(inputs[rnd.Next(inputs.Length)]);
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " spawned a strong cannibal family!");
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
