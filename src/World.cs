/*
 * Defines Crowd Control effects that change the world. One-shot effects issue debug console
 * commands for animals, enemies, weather and difficulty, and timed effects handle terrain
 * rendering, gravity and game speed. Each checks Base.isReady() first and returns Retry while it
 * is false; some also retry when the command would have nothing to do. Console commands, field
 * writes and HUD messages are wrapped in lambdas on CrowdControl.ActionQueue. Readiness checks,
 * counts and the shared Base flags (gravity, speed) are handled at once on the calling side. Each
 * timed effect undoes its change in OnStop through the same queue.
 */
using System;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using TheForest.Utils;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    /// <summary>
    /// No animal count is checked, so once ready it reports Success whether or not any animals are
    /// near.
    /// </summary>
    [MLCC_EffectData(
        ID = "killallanimals",
        Name = "Kill All Animals",
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Kill all animals near the player",
        Categories = new string[] { "" }
    )]
    class KillAllAnimals : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            try
            {
                CrowdControl.ActionQueue.Enqueue(() => {
                    Base.debugConsole.HandleConsoleInput("killallanimals");
                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " killed all the animals!");
                });
            }
            catch
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }

    /// <summary>
    /// Retries only when both the cannibal and worm lists are empty. For example, 0 cannibals and 3
    /// worms still goes ahead, and both kill commands run.
    /// </summary>
    [MLCC_EffectData(
        ID = "killallenemies",
        Name = "Kill All Enemies",
        Price = 50,
        Morality = Morality.BAD,
        Description = "Kill all enemies",
        Categories = new string[] { "" }
    )]
    class KillAllEnemies : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            try
            {
                // The counts are read on the calling side at trigger time; the kill commands run
                // later from the queue.
                int cannibals = Base.mutantController.activeWorldCannibals.Count;
                int worms = Base.mutantController.activeWorms.Count;
                if (cannibals == 0 && worms == 0)
                {
                    return EffectResult.Retry;
                }
                CrowdControl.ActionQueue.Enqueue(() => {
                    Base.debugConsole.HandleConsoleInput("killallenemies");
                    Base.debugConsole.HandleConsoleInput("killallworms");
                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " killed all the enemies!");
                });
            }
            catch
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }

    /// <summary>
    /// Nine spawn commands and the message run inside one queued action, so they take effect
    /// together. There is no precondition beyond readiness.
    /// </summary>
    [MLCC_EffectData(
        ID = "spawnanimals",
        Name = "Spawn Animals",
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Spawn a bunch of animals in front of the player",
        Categories = new string[] { "Spawning" }
    )]
    class SpawnAnimals : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            try
            {
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    Base.debugConsole.HandleConsoleInput("spawnanimal rabbit");
                    Base.debugConsole.HandleConsoleInput("spawnanimal lizard");
                    Base.debugConsole.HandleConsoleInput("spawnanimal deer");
                    Base.debugConsole.HandleConsoleInput("spawnanimal turtle");
                    Base.debugConsole.HandleConsoleInput("spawnanimal tortoise");
                    Base.debugConsole.HandleConsoleInput("spawnanimal raccoon");
                    Base.debugConsole.HandleConsoleInput("spawnanimal squirrel");
                    Base.debugConsole.HandleConsoleInput("spawnanimal boar");
                    Base.debugConsole.HandleConsoleInput("spawnanimal crocodile");
                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " spawned a bunch of animals!");
                });
            }
            catch
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }

    /// <summary>
    /// Timed effect that switches terrain rendering off on start and back on at stop. It keeps no
    /// Base flag, so the game's render setting is the only state, and OnUpdate has nothing to
    /// re-apply.
    /// </summary>
    [MLCC_TimedEffectData(
        ID = "removeterrain",
        Name = "Remove Terrain",
        Duration = 60,
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Turn the ground and other terrain invisible",
        Categories = new string[] { "World" }
    )]
    class RemoveTerrain : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            CrowdControl.ActionQueue.Enqueue(() => {
                Base.debugConsole.HandleConsoleInput("terrainrender off") ;
                Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " turned the terrain off!");
            });

            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            // Turning rendering back on needs no saved value, because the start only ever switches
            // it off.
            CrowdControl.ActionQueue.Enqueue(() => {
                Base.debugConsole.HandleConsoleInput("terrainrender on");
            });
            return true;
        }

        public override void OnUpdate()
        {
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    /// <summary>
    /// Timed effect that shares Base.gravity with LowGravity. A second gravity effect, high or low,
    /// returns Retry while the flag is set.
    /// </summary>
    [MLCC_TimedEffectData(
        ID = "highgravity",
        Name = "High Graviy",
        Duration = 60,
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Raise the gravity",
        Categories = new string[] { "" }
    )]
    class HighGravity : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;
            if (Base.gravity) return EffectResult.Retry;
            Base.gravity = true;

            CrowdControl.ActionQueue.Enqueue(() => {
                // The "high" effect writes 100 here and the "low" one writes 0.01; both are reset
                // to 10 in OnStop.
                Base.firstPersonCharacter.gravity = 100;
                Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " increased the gravity!");
            });

            return EffectResult.Success;
        }

        // Only gravity is reset here, since HighGravity changes nothing else. LowGravity's stop
        // also resets jump height and fall damage.
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            Base.gravity = false;
            CrowdControl.ActionQueue.Enqueue(() => {
                Base.firstPersonCharacter.gravity = 10;
            });

            return true;
        }

        public override void OnUpdate()
        {
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    /// <summary>
    /// Timed effect that sets gravity to 0.01 and, on every update, raises jump height to 25 and
    /// turns fall damage off. Stop writes fixed values back (gravity 10, jump height 2, fall damage
    /// on) rather than saved ones.
    /// </summary>
    [MLCC_TimedEffectData(
        ID = "lowgravity",
        Name = "Low Gravity",
        Duration = 60,
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Lower the gravity",
        Categories = new string[] { "" }
    )]
    class LowGravity : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;
            if (Base.gravity) return EffectResult.Retry;
            Base.gravity = true;

            CrowdControl.ActionQueue.Enqueue(() => {
                Base.firstPersonCharacter.gravity = (float)0.01;
                Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " lowered the gravity!");
            });

            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            // The flag clears at once on the calling side, while the queued resets run later.
            Base.gravity = false;
            CrowdControl.ActionQueue.Enqueue(() => {
                Base.firstPersonCharacter.gravity = 10;
                Base.firstPersonCharacter.jumpHeight = 2;
                Base.firstPersonCharacter.allowFallDamage = true;
            });

            return true;
        }

        public override void OnUpdate()
        {
            // Queued on each update rather than once at start, so the values are re-applied even
            // if the game changes them meanwhile.
            CrowdControl.ActionQueue.Enqueue(() => {
                Base.firstPersonCharacter.jumpHeight = 25;
                Base.firstPersonCharacter.allowFallDamage = false;
            });
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    /// <summary>
    /// Timed effect that sets the time scale to 0.3 through the console and resets it to 1 at stop.
    /// Base.speed stops a second one from starting.
    /// </summary>
    [MLCC_TimedEffectData(
        ID = "slowdowngame",
        Name = "Slow Down Game",
        Duration = 60,
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Slow down the game",
        Categories = new string[] { "" }
    )]
    class SlowDownGame : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;
            if (Base.speed) return EffectResult.Retry;

            CrowdControl.ActionQueue.Enqueue(() => {
                Base.debugConsole.HandleConsoleInput("timescale 0.3");
                Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " slowed down time!");
            });
            // The flag is set after the enqueue, but still on the calling side before returning,
            // so the next OnStart already sees it.
            Base.speed = true;

            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            CrowdControl.ActionQueue.Enqueue(() => {
                Base.debugConsole.HandleConsoleInput("timescale 1");
            });
            Base.speed = false;

            return true;
        }

        public override void OnUpdate()
        {
            // Re-applies the time scale every 150 updates, using the shared Base.speedCount. At
            // 149 nothing is queued and the count becomes 150. On the next update the command is
            // queued, the count is set to 0 and then incremented to 1, so the next re-apply comes
            // 150 updates later. The counter is not reset in OnStart or OnStop, so the first
            // re-apply of a run depends on where the last run left it.
            if(Base.speedCount == 150)
            {
                CrowdControl.ActionQueue.Enqueue(() => {
                    Base.debugConsole.HandleConsoleInput("timescale 0.3");
                });
                Base.speedCount = 0;
            }
            Base.speedCount += 1;
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    /// <summary>
    /// Each rain effect sends forcerain twice, first with a named strength and then with a number,
    /// in one queued action with the message. The rain effects differ only in that name and number.
    /// </summary>
    [MLCC_EffectData(
        ID = "lightrain",
        Name = "Light Rain",
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Change the weather to light rain",
        Categories = new string[] { "World" }
    )]
    class LightRain : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            try
            {
                CrowdControl.ActionQueue.Enqueue(() => {
                    Base.debugConsole.HandleConsoleInput("forcerain light") ;
                    Base.debugConsole.HandleConsoleInput("forcerain 2");
                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " changed the weather to light rain!");
                });
            }
            catch
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }

    /// <summary>
    /// Same pattern as LightRain, with medium and 3.
    /// </summary>
    [MLCC_EffectData(
        ID = "mediumrain",
        Name = "Medium Rain",
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Change the weather to medium rain",
        Categories = new string[] { "World" }
    )]
    class MediumRain : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            try
            {
                CrowdControl.ActionQueue.Enqueue(() => {
                    Base.debugConsole.HandleConsoleInput("forcerain medium") ;
                    Base.debugConsole.HandleConsoleInput("forcerain 3");
                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " changed the weather to medium rain!");
                });
            }
            catch
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }

    /// <summary>
    /// Same pattern with heavy and 4. No rain effect checks the current weather, so only readiness
    /// or an exception during the enqueue leads to Retry.
    /// </summary>
    [MLCC_EffectData(
        ID = "heavyrain",
        Name = "Heavy Rain",
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Change the weather to heavy rain",
        Categories = new string[] { "World" }
    )]
    class HeavyRain : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            try
            {
                CrowdControl.ActionQueue.Enqueue(() => {
                    Base.debugConsole.HandleConsoleInput("forcerain heavy") ;
                    Base.debugConsole.HandleConsoleInput("forcerain 4");
                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " changed the weather to heavy rain!");
                });
            }
            catch
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }

    /// <summary>
    /// One-shot effect that moves the difficulty one step along Peaceful, Normal, Hard,
    /// HardSurvival. It retries at HardSurvival, since there is no step above it.
    /// </summary>
    [MLCC_EffectData(
        ID = "increasedifficulty",
        Name = "Increase difficulty",
        Price = 50,
        Morality = Morality.BAD,
        Description = "Increase the game's difficulty level"
    )]
    class IncreaseDifficulty : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            try
            {
                // The current difficulty is read and turned into its name on the calling side. The
                // lambda uses this captured string when it runs, not the difficulty at that later
                // time.
                string diff = GameSetup.Difficulty.ToString();
                if (diff == "HardSurvival")
                {
                    return EffectResult.Retry;
                }
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    string[] labels = new string[] { "Peaceful", "Normal", "Hard", "HardSurvival" };
                    // The next label is found by index and lowercased for the console command. For
                    // example, Normal is index 1, so labels[2] gives hard and the command is
                    // setdifficultymode hard. A name not in the list gives IndexOf -1, so the step
                    // lands on peaceful.
                    string currDiff = labels[Array.IndexOf(labels, diff) + 1].ToLower();
                    Base.debugConsole.HandleConsoleInput("setdifficultymode " + currDiff);
                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " increased the difficulty to " + currDiff + "!");
                });
            }
            catch
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }
}
