/*
 * Handles the spawnweakcannibalfamily effect. It applies the shared ready, Peaceful and
 * 40-cannibal checks, then queues an action that sends one of two whole family spawn commands at
 * random and shows a HUD message with the user's name.
 */
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using static TestEffectPack.Base;

using System;

using TheForest.Utils;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "spawnweakcannibalfamily", Name = "Spawn Weak Cannibal Family", Price = 50, Morality = Morality.Negative, Description = "Spawn a weak cannibal family near the player", Categories = new string[] { "Spawning" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class SpawnWeakCannibalFamily : MLCC_Effect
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
                    // These strings are full console commands sent as they are, unlike the
                    // single-mutant effects, which prefix spawnmutant.
                    String[] inputs = { "spawnregularfamily", "spawnskinnyfamily" };
                    debugConsole.HandleConsoleInput(inputs[rnd.Next(inputs.Length)]);
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " spawned a cannibal family!");
                });

            }
            catch (Exception e)
            {
                return EffectResult.Retry;
            }

            // Returning Success only confirms the action was queued; which family appears is
            // decided when it runs.
            return EffectResult.Success;
        }
    }
}
