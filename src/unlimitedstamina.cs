/*
 * Runs a timed effect that keeps the player's stamina and energy topped up, and is retried while
 * the shared stam flag is set. OnStart saves the current energy, OnUpdate refills both values when
 * stamina falls below 100, and OnStop queues the saved energy back. Game writes and HUD messages
 * go through CrowdControl.ActionQueue. On authentication it starts an external program with a
 * generated secret and a stored token.
 */
using System.Diagnostics;
using System.Linq;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;
using Process = System.Diagnostics.Process;
using MelonLoader;
using UnityEngine;
using static TestEffectPack.Base;

namespace TestEffectPack
{
    // Unlimited Stamina
    [MLCC_TimedEffectData(
        ID = "unlimitedstamina",
        Name = "Unlimited Stamina",
        Duration = 60,
        Price = 50,
        Morality = Morality.Good,
        Description = "Give the player unlimited stamina",
        Categories = new string[] { "Player" })]

    class UnlimitedStamina : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            // Retry covers both a game that is not ready and a stamina effect that already holds
            // the flag.
            if (!isReady() || stam)
            {
                return EffectResult.Retry;
            }
            stam = true;
            // Saved before any refill, so OnStop restores the energy the player had when the
            // effect began.
            oldEnergy = playerStats.Energy;
            CrowdControl.ActionQueue.Enqueue(() =>
            {
                hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you unlimited stamina!");
            });
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            CrowdControl.ActionQueue.Enqueue(() =>
            {
                playerStats.Energy = oldEnergy;
            });
            // The flag clears at once, while the energy restore waits in the queue.
            stam = false;
            return true;
        }

        public override void OnUpdate()
        {
            if (playerStats.Stamina < 100)
            {
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    playerStats.Energy = 100;
                    playerStats.Stamina = 100;
                });
            }
        }

        public override bool ShouldRun()
        {
            return isReady();
        }

        public override void OnLoad()
        {
            patch();
        }

        public override void OnAuthenticated()
        {
            string cctoken = PlayerPrefs.GetString($"CCToken{126}{false}", string.Empty);
            // The secret is generated only while the shared value is empty, then reused on later
            // authentications.
            if (secret == "")
            {
                string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
                using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
                {
                    byte[] bytes = new byte[5];
                    rng.GetBytes(bytes);
                    // Each random byte picks a character by remainder, e.g. byte 200 gives 200 %
                    // 36 = 20, the letter U, so five bytes make five characters.
                    secret = new string(bytes.Select(b => alphabet[b % alphabet.Length]).ToArray());
                }
            }

            MelonLogger.Msg("Starting Process");
            using var process = new Process();
            process.StartInfo.Arguments = '"' + "The Forest" + '"' + " " + '"' + secret + '"' + " " + '"' + cctoken + '"' + " " + '"' + "126" + '"' + " " + '"' + version + '"' + " " + '"' + CrowdControl.instance.Streamer.name + '"';
            process.StartInfo.FileName = "cc-overlay.exe";
            process.Start();
        }
    }
}
