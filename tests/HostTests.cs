/*
 * Checks the host's own jobs, away from any single effect: loading the pack and patching it only
 * once, signing in with hooks and the overlay helper, finding effects by id, retrying, timing,
 * stopping, and running queued actions on a frame. Tests that sign in again or redirect the
 * console always restore CrowdControl.instance and the console in finally, because later tests use
 * Host.CC. Timed-effect tests count frames at 60 a second to get seconds.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using HarmonyLib;
using MelonLoader;
using ML_CrowdControl.Effects.Enums;
using ML_CrowdControl.Networking;
using Stubs;
using TestEffectPack;
using WarpWorld.CrowdControl;
using Xunit;

namespace Tests
{
    /// <summary>The host's jobs: the pack loaded, signed in and run by the framework replacement and the frame step.</summary>
    public class HostTests
    {
        [Fact]
        public void LoadKeepsParameterOrderAndPatchesOnce()
        {
            // Parameters keep the order the effect declares them in, not alphabetical order.
            Assert.Equal(new[] { "Options", "Quantity" }, Host.Effect("TestEffectD").Parameters.Select(p => p.Name));
            Assert.Equal(new[] { "Targeted Player", "Color", "Value", "Amount" }, Host.Effect("DrawCards").Parameters.Select(p => p.Name));
            Assert.Equal(new[] { "Red", "Green", "Blue" }, Host.Effect("TestEffectC").BidEntries);
            // Exactly one prefix is on the character update. Calling patch again must not change
            // the number of patched methods.
            Assert.Single(Harmony.GetPatchInfo(AccessTools.Method(typeof(MoreMountains.CorgiEngine.Character), "Update")).Prefixes);
            int patched = Harmony.GetAllPatchedMethods().Count();
            Base.patch();
            Assert.Equal(patched, Harmony.GetAllPatchedMethods().Count());
            Assert.All(Harmony.GetAllPatchedMethods().Select(Harmony.GetPatchInfo), info =>
                Assert.Equal(info.Prefixes.Count + info.Postfixes.Count, info.Prefixes.Concat(info.Postfixes).Select(p => p.PatchMethod).Distinct().Count()));
        }

        [Fact]
        public void SignInRunsEveryHookAndTheTemplatesSendTestRequests()
        {
            Host.Fresh();
            Assert.Same(Host.CC, CrowdControl.instance);
            Assert.Equal("Streamer", CrowdControl.instance.Streamer.name);
            // Each of the four test effects must log all four sign-in hooks.
            foreach (string effect in new[] { "TestEffectA", "TestEffectB", "TestEffectC", "TestEffectD" })
                foreach (string hook in new[] { "OnLoad", "OnConnecting", "OnConnected", "OnAuthenticated" })
                    Assert.Contains("[" + effect + "] " + hook, MelonLogger.Lines);
            Assert.Contains("[CrowdControl] TestEffectA (1) for test: Success", MelonLogger.Lines);
            Assert.Contains("[TestEffectD] OnTrigger", MelonLogger.Lines);
        }

        [Fact]
        public void SignInStartsTheOverlayHelperTwiceWithOneSecret()
        {
            var cc = Host.CC;
            string log = Path.Combine(AppContext.BaseDirectory, "cc-overlay.log");
            string[] lines = new string[0];
            // Polls up to 100 times, 50 ms apart, until two log lines carry the quoted secret.
            // While the log file does not exist, the lines read so far are kept.
            for (int i = 0; i < 100 && lines.Length < 2; i++, Thread.Sleep(50))
                lines = File.Exists(log) ? File.ReadAllLines(log).Where(l => l.Contains("\"" + Base.secret + "\"")).ToArray() : lines;
            Assert.Equal(5, Base.secret.Length);
            // The same secret is used in both launches, once for each of the two game names.
            Assert.Contains("cc-overlay: \"Tricky Towers\" \"" + Base.secret + "\" \"\" \"126\" \"0.0.0\" \"Streamer\"", lines);
            Assert.Contains("cc-overlay: \"The Forest\" \"" + Base.secret + "\" \"\" \"126\" \"0.0.0\" \"Streamer\"", lines);
        }

        [Fact]
        public void AHookThatThrowsIsLoggedAndTheOthersStillRun()
        {
            string helper = Path.Combine(AppContext.BaseDirectory, "cc-overlay.exe");
            // The helper is moved aside for the new sign-in and always moved back in finally.
            File.Move(helper, helper + ".away");
            try
            {
                new CrowdControl(typeof(Base).Assembly).SignIn("Other");
                // Finds the last error logged by the throwing hook; a later hook must still appear
                // after it.
                int error = MelonLogger.Lines.FindLastIndex(l => l.StartsWith("[ERROR] ExtremeFallSpeed.OnAuthenticated"));
                Assert.True(error >= 0);
                Assert.Contains("[TestEffectD] OnAuthenticated", MelonLogger.Lines.Skip(error));
            }
            finally
            {
                File.Move(helper + ".away", helper);
                // The new sign-in replaced the static instance, so it is set back for the other
                // tests.
                CrowdControl.instance = Host.CC;
            }
        }

        [Fact]
        public void AnIdSharedByEffectsIsAmbiguousAndTheClassNameIsNot()
        {
            // The id is shared by two classes, so a lookup by id finds both, while a lookup by
            // class name finds one.
            Assert.Equal(new[] { "KillAllEnemies", "KillEnemies" }, Host.CC.Find("killallenemies").Select(w => w.ClassName).OrderBy(n => n));
            Assert.True(Host.CC.Find("3").Count > 1);
            Assert.Single(Host.CC.Find("KillEnemies"));
        }

        [Fact]
        public void ARetriedRequestIsGivenUpAfterTheBound()
        {
            Host.Fresh();
            // While the flag is set the request keeps being retried. The flag is cleared straight
            // afterwards so it cannot leak into other tests.
            Base.highjump = true;
            EffectRequest request = Host.Run("HighJump");
            Base.highjump = false;
            Assert.True(request.GaveUp);
            // The request is given up after exactly MaxTries attempts, and its last result is
            // still a retry.
            Assert.Equal(CrowdControl.MaxTries, request.Tries);
            Assert.True(EffectRequest.IsRetry(request.Result.Value));
        }

        [Fact]
        public void TimedEffectPausesWhileItShouldNotRunAndCountsOnlyRunningTime()
        {
            Host.Fresh();
            var effect = Host.Effect("HighJump");
            Assert.True(Host.Run("HighJump").Succeeded);
            Host.Frames(60);
            RunAndGunScene.LoadMap();
            // While the map is loaded the effect is paused, so these 600 frames add no time. Only
            // the first 60 frames plus the start frame count, about 1.017 s, inside the checked
            // range.
            Host.Frames(600);
            Assert.Equal(TimedState.Paused, effect.State);
            Assert.InRange(effect.Elapsed, 0.99f, 1.02f);
            RunAndGunScene.LoadLevel();
            Host.Frames(1);
            Assert.Equal(TimedState.Running, effect.State);
            // 62 of its 1800 running frames have passed: the start frame, 60, and this one.
            Host.Frames(30 * 60 - 62);
            Assert.Equal(TimedState.Running, effect.State);
            Host.Frames(1);
            // One frame later the full 30 s of running time is reached and the effect ends,
            // clearing the flag it set.
            Assert.Equal(TimedState.Idle, effect.State);
            Assert.EndsWith("HighJump (HighJump) stopped after 30 s", MelonLogger.Lines.Last());
            Assert.False(Base.highjump);
        }

        [Fact]
        public void StopEndsATimedEffectEarlyWithForce()
        {
            Host.Fresh();
            Assert.True(Host.Run("TestEffectB").Succeeded);
            // Stop returns true at once, but the state stays Running until the next frame handles
            // it.
            Assert.True(Host.CC.Stop(Host.Effect("TestEffectB")));
            Assert.Equal(TimedState.Running, Host.Effect("TestEffectB").State);
            StandInWorld.Frame();
            Assert.Equal(TimedState.Idle, Host.Effect("TestEffectB").State);
            // One frame is about 0.0167 s, logged as 0.02.
            Assert.EndsWith("stopped early after 0.02 s", MelonLogger.Lines.Last(l => l.Contains("TestEffectB (2) stopped")));
            // An effect that is already idle cannot be stopped again.
            Assert.False(Host.CC.Stop(Host.Effect("TestEffectB")));
        }

        [Fact]
        public void AStopActsAfterTheGamesFrameSoAQueuedStartIsUndone()
        {
            Host.Fresh();
            Assert.True(Host.Run("Invulnerable").Succeeded);
            // The start and the stop are sent before any frame, and the stop runs after the game's
            // frame, so the start is undone and the invincibility flags end up false.
            Assert.True(Host.CC.Stop(Host.Effect("Invulnerable")));
            Host.Frames(2);
            Assert.Equal(TimedState.Idle, Host.Effect("Invulnerable").State);
            Assert.False(PlayerStatsManager.DebugInvincible);
            Assert.False(Base.invul);
        }

        [Fact]
        public void TheExampleWalksTheRoguelitePlayerIntoTheTownWhereTheBankEffectsAnswer()
        {
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            var output = new StringWriter();
            // Three input lines are fed in: one room that does not exist, the town, and one bank
            // effect id.
            Console.SetIn(new StringReader("room Castle\nroom Town\ngivebankgold100\n"));
            Console.SetOut(output);
            try
            {
                // Main must return 0. The console and the static instance are restored even if it
                // throws.
                Assert.Equal(0, Example.Program.Main(new[] { "--user", "Ann" }));
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
                CrowdControl.instance = Host.CC;
            }
            Assert.Contains("> no room Castle: Town, Start Room or Boss Room", output.ToString());
            Assert.Contains("> the roguelite player is in Town", output.ToString());
            Assert.Contains("[CrowdControl] BankGoldUp (givebankgold100) for Ann: Success", output.ToString());
            Assert.Equal(2100, SaveManager.PlayerSaveData.GoldSaved);
        }

        [Fact]
        public void AFrameFillsBaseFromTheWorldThenRunsTheWholeQueueInOrder()
        {
            Host.Fresh();
            // Clearing these two fields shows that a frame fills them again from the world.
            Base.hudGui = null;
            Base.brickControl = null;
            string order = "";
            CrowdControl.ActionQueue.Enqueue(() => order += "a");
            // The throwing action must not stop the queue: "b" still runs after it, and the order
            // is kept.
            CrowdControl.ActionQueue.Enqueue(() => throw new InvalidOperationException());
            CrowdControl.ActionQueue.Enqueue(() => order += "b");
            StandInWorld.Frame();
            Assert.Equal("ab", order);
            Assert.NotNull(Base.hudGui);
            Assert.NotNull(Base.brickControl);
        }
    }
}
