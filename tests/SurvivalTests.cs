/*
 * Runs each survival effect by key through Host and checks the game state it leaves behind on the
 * shared Base singletons. Every test starts with Host.Fresh, then changes state, runs or stops
 * effects, advances frames and asserts. Started, Refused and Stop enforce the result of each run,
 * so a test fails as soon as an effect succeeds or gives up unexpectedly. Timed effects are
 * checked three ways: after a one-frame tick that should undo a change made by the test, against a
 * rival effect that must be refused, and for the values restored once the effect stops.
 */
using System.Collections.Generic;
using System.Linq;
using TestEffectPack;
using TheForest;
using TheForest.Items.Inventory;
using TheForest.Utils;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The survival effects, each sent through the framework replacement and run over frames.</summary>
    public class SurvivalTests
    {
        /// <summary>
        /// These are property getters, so every access reads Base again and sees whatever
        /// Host.Fresh installed for the current test.
        /// </summary>
        static PlayerStats Stats => Base.playerStats;
        static PlayerInventory Inventory => Base.playerInventory;
        static mutantController Enemies => Base.mutantController;

        /// <summary>
        /// Returns null when the id is not owned, which the take tests rely on. Reading _amount on
        /// a missing item throws instead.
        /// </summary>
        static InventoryItem Item(int id) { return Inventory._possessedItems.FirstOrDefault(i => i._itemId == id); }

        /// <summary>
        /// The take tests check this cache through Base.getProperty as well as the list, because an
        /// entry could leave one and stay in the other.
        /// </summary>
        static Dictionary<int, InventoryItem> Cache => (Dictionary<int, InventoryItem>)Base.getProperty(Inventory, "_possessedItemCache");

        static void Started(string key)
        {
            // The message is cleared first so the Viewer check can only pass on text written by
            // this run, not by an earlier effect in the same test.
            Base.hudGui.TodoListMessage = "";
            Assert.True(Host.Run(key).Succeeded);
            Assert.Contains("Viewer", Base.hudGui.TodoListMessage);
        }

        static void Refused(string key)
        {
            Assert.True(Host.Run(key).GaveUp);
        }

        static void Stop(string key)
        {
            // The frame after a successful stop lets the caller assert the restored values.
            Assert.True(Host.CC.Stop(Host.Effect(key)));
            Host.Frames(1);
        }

        static void Spawn(List<GameObject> list, int count)
        {
            // Fills an enemy list with bare objects to reach a count without running any spawn
            // effect.
            for (int i = 0; i < count; i++) list.Add(new GameObject("enemy"));
        }

        // ---- Items ----

        [Theory]
        [InlineData("givechainsaw", 261, 262)]
        [InlineData("givecompass", 173)]
        [InlineData("givecrossbow", 306, 307)]
        [InlineData("givemodernbow", 279, 1000)]
        public void GiveAddsTheItems(string key, params int[] ids)
        {
            Host.Fresh();
            Started(key);
            // From an empty inventory each granted id has exactly 1. The compass is also put in
            // the left hand.
            foreach (int id in ids) Assert.Equal(1, Item(id)._amount);
            if (key == "givecompass") Assert.Equal(173, Inventory.LeftHand);
        }

        [Theory]
        [InlineData("givechainsaw", 261, 1)]
        [InlineData("givecash", 38, 10)]
        [InlineData("givemeds", 49, 10)]
        public void GiveIsRefusedForAnOwnedWeaponOrAFullStack(string key, int id, int amount)
        {
            Host.Fresh();
            // The item is added through the debug console, and its amount is then forced, so
            // refusal is tested at that exact count.
            Base.debugConsole.HandleConsoleInput("additem " + id);
            Item(id)._amount = amount;
            Refused(key);
            // A refused give leaves the amount and the single entry unchanged.
            Assert.Equal(amount, Item(id)._amount);
            Assert.Single(Inventory._possessedItems);
        }

        [Fact]
        public void GiveAddsToAStackThatIsNotFull()
        {
            Host.Fresh();
            Base.debugConsole.HandleConsoleInput("additem 38");
            Started("givecash");
            // One cash from additem plus one from the effect gives 2.
            Assert.Equal(2, Item(38)._amount);
        }

        [Theory]
        [InlineData("takechainsaw", 261)]
        [InlineData("takecraftedaxe", 87)]
        [InlineData("takemeds", 49)]
        public void TakeRemovesTheEntryAndItsCache(string key, int id)
        {
            Host.Fresh();
            // Item 56 stays as a bystander, so the test also proves that only the target entry is
            // removed.
            Base.debugConsole.HandleConsoleInput("additem 56");
            Base.debugConsole.HandleConsoleInput("additem " + id);
            Started(key);
            Assert.Null(Item(id));
            Assert.False(Cache.ContainsKey(id));
            Assert.NotNull(Item(56));
        }

        [Theory]
        [InlineData("takekatana")]
        [InlineData("takedrink")]
        public void TakeIsRefusedWhenTheItemIsMissing(string key)
        {
            Host.Fresh();
            Base.debugConsole.HandleConsoleInput("additem 56");
            // Only item 56 is owned, so the take has nothing to remove and must give up.
            Refused(key);
            Assert.Single(Inventory._possessedItems);
        }

        // ---- Teleport ----

        [Theory]
        [InlineData("tpcampsite", 730, 78, 629)]
        [InlineData("tpsinkholebottom", 111, -283, 52)]
        [InlineData("tpplane", 100, 20, -200)]
        public void TeleportMovesThePlayer(string key, float x, float y, float z)
        {
            Host.Fresh();
            Started(key);
            // The player must land exactly on the effect's fixed coordinates.
            Assert.Equal(new Vector3(x, y, z), Base.firstPersonCharacter.transform.position);
        }

        // ---- Spawns ----

        [Theory]
        [InlineData("spawnarmsy", 1, 0)]
        [InlineData("spawnboss", 1, 0)]
        [InlineData("spawnstrongcannibalfamily", 3, 0)]
        [InlineData("spawnwormmutant", 0, 1)]
        public void SpawnAddsActiveEnemies(string key, int cannibals, int worms)
        {
            Host.Fresh();
            Started(key);
            // Cannibal-type spawns count in activeWorldCannibals and the worm in activeWorms. The
            // family adds 3 at once.
            Assert.Equal(cannibals, Enemies.activeWorldCannibals.Count);
            Assert.Equal(worms, Enemies.activeWorms.Count);
        }

        [Theory]
        [InlineData("spawnvirginia", GameSetup.DifficultyModes.Peaceful, 0, 0, false)]
        [InlineData("spawnwormmutant", GameSetup.DifficultyModes.Peaceful, 0, 0, false)]
        [InlineData("spawncowman", GameSetup.DifficultyModes.Normal, 40, 0, true)]
        [InlineData("spawncowman", GameSetup.DifficultyModes.Normal, 41, 0, false)]
        [InlineData("spawnwormmutant", GameSetup.DifficultyModes.Hard, 0, 34, true)]
        [InlineData("spawnwormmutant", GameSetup.DifficultyModes.Hard, 0, 35, false)]
        public void SpawnIsRefusedWhenPeacefulOrPastTheCap(string key, GameSetup.DifficultyModes difficulty, int cannibals, int worms, bool spawns)
        {
            Host.Fresh();
            // Difficulty and the fake enemy counts are set before the run. The cases show that
            // Normal allows a cowman at 40 cannibals but not at 41, Hard allows a worm at 34 but
            // not at 35, and Peaceful refuses outright.
            GameSetup.Difficulty = difficulty;
            Spawn(Enemies.activeWorldCannibals, cannibals);
            Spawn(Enemies.activeWorms, worms);
            if (spawns) Started(key); else Refused(key);
            // The combined count rises by exactly one only when the spawn is allowed. For example,
            // Normal with 40 cannibals ends with 41.
            Assert.Equal(cannibals + worms + (spawns ? 1 : 0), Enemies.activeWorldCannibals.Count + Enemies.activeWorms.Count);
        }

        // ---- Weather, time of day, difficulty ----

        [Theory]
        [InlineData("cloudy", "cloudy")]
        [InlineData("heavyrain", "heavy")]
        [InlineData("sunny", "sunny")]
        public void WeatherEffectForcesTheWeather(string key, string weather)
        {
            Host.Fresh();
            // Starting at medium means every forced weather value is a real change.
            Base.theForestAtmosphere.Weather = "medium";
            Started(key);
            Assert.Equal(weather, Base.theForestAtmosphere.Weather);
        }

        [Theory]
        [InlineData("forceday", 0f)]
        [InlineData("forcenight", 180f)]
        public void TimeOfDayEffectSetsTheTime(string key, float time)
        {
            Host.Fresh();
            Started(key);
            // forceday sets 0 and forcenight sets 180.
            Assert.Equal(time, Base.theForestAtmosphere.TimeOfDay);
        }

        [Theory]
        [InlineData("increasedifficulty", GameSetup.DifficultyModes.Normal, GameSetup.DifficultyModes.Hard)]
        [InlineData("increasedifficulty", GameSetup.DifficultyModes.HardSurvival, GameSetup.DifficultyModes.HardSurvival)]
        [InlineData("decreasedifficulty", GameSetup.DifficultyModes.Normal, GameSetup.DifficultyModes.Peaceful)]
        [InlineData("decreasedifficulty", GameSetup.DifficultyModes.Peaceful, GameSetup.DifficultyModes.Peaceful)]
        public void DifficultyStepsAndIsRefusedAtTheEnds(string key, GameSetup.DifficultyModes from, GameSetup.DifficultyModes to)
        {
            Host.Fresh();
            GameSetup.Difficulty = from;
            // Equal from and to mark the ends. Above HardSurvival and below Peaceful the effect
            // gives up and the difficulty is unchanged, while Normal steps to Hard or to Peaceful.
            if (from != to) Started(key); else Refused(key);
            Assert.Equal(to, GameSetup.Difficulty);
        }

        // ---- Instant player stats ----

        [Fact]
        public void PlayerStatEffectsChangeTheirStat()
        {
            Host.Fresh();
            // The effects run in sequence on one player, so each assertion sees the state the
            // previous ones left.
            Started("poison");
            Assert.True(Stats.FoodPoisoning.Infected);
            Started("curepoison");
            Assert.False(Stats.FoodPoisoning.Infected);
            Started("hitplayer");
            // From full health a hit takes 100 down to 90.
            Assert.Equal(90f, Stats.Health);
            Started("lowhealth");
            Assert.Equal((1f, 0.1f), (Stats.Health, Stats.Fullness));
            Started("fullness100");
            Assert.Equal(1f, Stats.Fullness);
            Started("fullhealth");
            Assert.Equal(100f, Stats.Health);
            Started("fullness0");
            Assert.Equal(0f, Stats.Fullness);
            Started("hydration0");
            // Thirst runs the other way from hydration: hydration0 sets it to 1 and hydration100
            // sets it to 0.
            Assert.Equal(1f, Stats.Thirst);
            Started("hydration100");
            Assert.Equal(0f, Stats.Thirst);
        }

        // ---- Timed holds ----

        [Fact]
        public void InvincibilityUndoesDamageAndBlocksHitsUntilStopped()
        {
            Host.Fresh();
            Started("invincibility");
            Stats.Health = 40f;
            // One frame is enough for invincibility to put the damaged health back to 100.
            Host.Frames(1);
            Assert.Equal(100f, Stats.Health);
            // A hit is refused while invincibility runs and lands again once it is stopped.
            Refused("hitplayer");
            Stop("invincibility");
            Started("hitplayer");
            Assert.Equal(90f, Stats.Health);
        }

        [Fact]
        public void OhkoHoldsHealthLowThenRestoresHealthAndFullness()
        {
            Host.Fresh();
            Stats.Health = 70f;
            Started("ohko");
            Stats.Health = 50f;
            // Each frame the effect overrides the 50 written here, holding health at 0.1 and
            // fullness at 1.
            Host.Frames(1);
            Assert.Equal((0.1f, 1f), (Stats.Health, Stats.Fullness));
            Stop("ohko");
            // Stopping restores the health of 70 saved when the effect started, and fullness ends
            // at 0.5.
            Assert.Equal((70f, 0.5f), (Stats.Health, Stats.Fullness));
        }

        [Fact]
        public void NoStaminaHoldsStaminaAtZero()
        {
            Host.Fresh();
            Started("nostamina");
            Assert.Equal(0f, Stats.Stamina);
            Stats.Stamina = 80f;
            // The value is forced back to 0 on each frame, not just once at start.
            Host.Frames(1);
            Assert.Equal(0f, Stats.Stamina);
            // nostamina and unlimitedstamina cannot run together.
            Refused("unlimitedstamina");
            Stop("nostamina");
            Stats.Stamina = 80f;
            Host.Frames(1);
            Assert.Equal(80f, Stats.Stamina);
        }

        [Fact]
        public void UnlimitedStaminaRefillsThenRestoresEnergy()
        {
            Host.Fresh();
            Stats.Energy = 30f;
            Started("unlimitedstamina");
            Stats.Stamina = 10f;
            Host.Frames(1);
            // Both stamina and energy are topped up to 100 each frame.
            Assert.Equal((100f, 100f), (Stats.Stamina, Stats.Energy));
            Stop("unlimitedstamina");
            // The energy of 30 saved at start comes back on stop.
            Assert.Equal(30f, Stats.Energy);
        }

        [Fact]
        public void SuperStrengthMultipliesHitsOnlyWhileItRuns()
        {
            Host.Fresh();
            EnemyHealth enemy = new GameObject("enemy").AddComponent<EnemyHealth>();
            Started("superpoweredweapons");
            Assert.Equal(10000f, Base.weaponInfo.weaponStrength);
            // At weapon strength 10000 a hit of 12 removes 1200, leaving 3800 of 5000.
            enemy.HitReal(12);
            Assert.Equal(5000 - 1200, enemy.Health);
            Stop("superpoweredweapons");
            Assert.Equal((99f, 20f, 20f), (Stats.PhysicalStrength.MaxStrength, Stats.PhysicalStrength.CurrentStrength, Base.weaponInfo.weaponStrength));
            enemy.HitReal(12);
            // After stop the same hit removes only 12, so the total is 1212. Stop also leaves max
            // strength 99, current strength 20 and weapon strength 20.
            Assert.Equal(5000 - 1212, enemy.Health);
        }

        // ---- Timed movement, FOV, game speed, fake hits ----

        [Fact]
        public void FastSprintAndForceCrouchShareOneSlotAndRestore()
        {
            Host.Fresh();
            Started("fastsprint");
            Assert.True(Base.firstPersonCharacter.speedyRun);
            // The two effects are exclusive, so crouch is refused while sprint runs.
            Refused("forcecrouch");
            Stop("fastsprint");
            Assert.False(Base.firstPersonCharacter.speedyRun);
            Started("forcecrouch");
            Base.firstPersonCharacter.crouch = false;
            // Crouch is cleared by hand and must be forced back on the next frame, with the crouch
            // toggle enabled.
            Host.Frames(1);
            Assert.True(Base.firstPersonCharacter.crouch && PlayerPreferences.UseCrouchToggle);
            Stop("forcecrouch");
            Assert.False(PlayerPreferences.UseCrouchToggle);
        }

        [Theory]
        [InlineData("highgravity", 100f, 2f)]
        [InlineData("lowgravity", 0.01f, 25f)]
        public void GravityChangesThenGoesBackToNormal(string key, float gravity, float jumpHeight)
        {
            Host.Fresh();
            Started(key);
            FirstPersonCharacter player = Base.firstPersonCharacter;
            // jumpHeight == 2f marks the high case, which keeps fall damage on. Low gravity turns
            // it off.
            Assert.Equal((gravity, jumpHeight, jumpHeight == 2f), (player.gravity, player.jumpHeight, player.allowFallDamage));
            // The other gravity effect must be refused while this one runs.
            Refused(key == "highgravity" ? "lowgravity" : "highgravity");
            Stop(key);
            // Stop returns gravity 10, jump 2 and fall damage on.
            Assert.Equal((10f, 2f, true), (player.gravity, player.jumpHeight, player.allowFallDamage));
        }

        [Theory]
        [InlineData("narrowfov", "widefov", 30f)]
        [InlineData("widefov", "narrowfov", 150f)]
        public void FovIsForcedAloneThenRestoredAtTheEnd(string key, string other, float fov)
        {
            Host.Fresh();
            Started(key);
            // The field of view is checked only after a frame has run.
            Host.Frames(1);
            Assert.Equal(fov, Camera.FindObjectOfType<Camera>().fieldOfView);
            Refused(other);
            // Nothing stops the effect here: after 30 * 60 frames it must have ended on its own
            // and left the field of view at 65.
            Host.Frames(30 * 60);
            Assert.Equal(65f, Camera.FindObjectOfType<Camera>().fieldOfView);
        }

        [Theory]
        [InlineData("speedupgame", 3f)]
        [InlineData("slowdowngame", 0.3f)]
        public void GameSpeedChangesThenGoesBackToOne(string key, float scale)
        {
            Host.Fresh();
            Started(key);
            Assert.Equal(scale, Time.timeScale);
            Stop(key);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void FakeHitsSlapWithoutDamage()
        {
            Host.Fresh();
            // hitCount is zeroed so earlier hits do not count toward this run.
            Base.hitCount = 0;
            Started("fakehits");
            // One fake hit lands as soon as the effect starts.
            Assert.Equal(1, Stats.FakeHits);
            Host.Frames(30 * 60);
            // Over 30 * 60 frames the fake hits must total between 30 and 45 while health stays at
            // 100.
            Assert.InRange(Stats.FakeHits, 30, 45);
            Assert.Equal(100f, Stats.Health);
        }

        // ---- World ----

        [Fact]
        public void AnimalsSpawnAndAllAreKilled()
        {
            Host.Fresh();
            Started("spawnanimals");
            // The spawn effect creates exactly 9 animals.
            Assert.Equal(9, Object.FindObjectsOfType<AnimalHealth>().Length);
            Started("killallanimals");
            // A frame must pass before the killed animals are gone.
            Host.Frames(1);
            Assert.Empty(Object.FindObjectsOfType<AnimalHealth>());
        }

        [Fact]
        public void KillAllEnemiesClearsCannibalsAndWormsAndIsRefusedWithNone()
        {
            Host.Fresh();
            // With no enemies present the effect gives up. After one cannibal and one worm spawn
            // it clears both lists.
            Refused("KillAllEnemies");
            Started("spawnweakcannibal");
            Started("spawnwormmutant");
            Started("KillAllEnemies");
            Assert.Empty(Enemies.activeWorldCannibals);
            Assert.Empty(Enemies.activeWorms);
        }

        [Fact]
        public void RemoveTerrainHidesTheTerrainUntilStopped()
        {
            Host.Fresh();
            Started("removeterrain");
            // terrainRender stays off while the effect runs and comes back on after stop.
            Assert.False(Base.debugConsole.terrainRender);
            Stop("removeterrain");
            Assert.True(Base.debugConsole.terrainRender);
        }
    }
}
