/*
 * Drives the run-and-gun effects frame by frame. Fresh rebuilds the host and, when asked, loads a
 * plane stage, another level kind or a one-player game. Started, Refused and Stop then send or end
 * an effect and step enough frames for its queued change to land. State is read back through
 * PlayerManager, with Base.getProperty reaching fields such as the motor properties and the
 * current weapon. There is no constructor here, so every test calls Fresh itself, and the helpers
 * number players from 1.
 */
using Stubs;
using TestEffectPack;
using Xunit;

namespace Tests
{
    /// <summary>The run-and-gun effects, each sent through the framework replacement and run over frames.</summary>
    public class RunAndGunTests
    {
        /// <summary>
        /// Two players in a boss level is what Host.Fresh already gives, so a level is loaded only
        /// when the count or kind differs; a plane is loaded whenever asked. One frame then runs so
        /// the new scene has updated before the test acts.
        /// </summary>
        static void Fresh(bool plane = false, int players = 2, Level.Kind kind = Level.Kind.Boss)
        {
            Host.Fresh();
            if (plane) RunAndGunScene.LoadPlane(players);
            else if (players != 2 || kind != Level.Kind.Boss) RunAndGunScene.LoadLevel(kind, players);
            Host.Frames(1);
        }

        /// <summary>
        /// n is 1 or 2; subtracting one gives PlayerId 0 for player one and 1 for player two.
        /// </summary>
        static AbstractPlayerController Player(int n) { return PlayerManager.GetPlayer((PlayerId)(n - 1)); }
        static LevelPlayerController P(int n) { return PlayerManager.GetPlayer<LevelPlayerController>((PlayerId)(n - 1)); }
        static PlanePlayerController Plane(int n) { return PlayerManager.GetPlayer<PlanePlayerController>((PlayerId)(n - 1)); }
        /// <summary>
        /// Used only in a level; for planes the tests read motor.properties directly.
        /// </summary>
        static LevelPlayerMotor.Properties Props(int n) { return (LevelPlayerMotor.Properties)Base.getProperty(P(n).motor, "properties"); }

        /// <summary>Sends the effect, expects it to start, and runs the frame in which its queued change lands.</summary>
        static void Started(string key)
        {
            Assert.True(Host.Run(key).Succeeded);
            Host.Frames(1);
        }

        static void Refused(string key)
        {
            Assert.True(Host.Run(key).GaveUp);
        }

        /// <summary>Stops the effect in the next frame's update, and runs the frame in which its queued restore lands.</summary>
        static void Stop(string key)
        {
            // Stop is expected to return true for the running effect.
            Assert.True(Host.CC.Stop(Host.Effect(key)));
            Host.Frames(2);
        }

        // ---- Movement values ----

        [Theory]
        [InlineData("HighJump", 1, "jumpPower", -1.255f, -0.755f)]
        [InlineData("HighJumpP2", 2, "jumpPower", -1.255f, -0.755f)]
        [InlineData("LowJump", 1, "jumpPower", -0.455f, -0.755f)]
        [InlineData("LowJumpP2", 2, "jumpPower", -0.455f, -0.755f)]
        [InlineData("LongDash", 1, "dashSpeed", 2800f, 1100f)]
        [InlineData("LongDashP2", 2, "dashSpeed", 2800f, 1100f)]
        [InlineData("ShortDash", 1, "dashSpeed", 200f, 1100f)]
        [InlineData("ShortDashP2", 2, "dashSpeed", 200f, 1100f)]
        [InlineData("SlowWalk", 1, "moveSpeed", 250f, 490f)]
        [InlineData("SlowWalkP2", 2, "moveSpeed", 250f, 490f)]
        public void MovementEffectChangesValueThenRestores(string key, int player, string field, float during, float after)
        {
            Fresh();
            Started(key);
            // Normal jumpPower is -0.755: HighJump moves it 0.5 lower to -1.255 and LowJump 0.3
            // higher to -0.455. dashSpeed goes from 1100 to 2800 or 200, and moveSpeed from 490 to
            // 250. All compare to three decimals.
            Assert.Equal(during, (float)Base.getProperty(Props(player), field), 3);
            // jumpPower is checked on the motor as well as in its properties, so both copies must
            // change and both must be restored.
            if (field == "jumpPower") Assert.Equal(during, (float)Base.getProperty(P(player).motor, "jumpPower"), 3);
            Stop(key);
            Assert.Equal(after, (float)Base.getProperty(Props(player), field), 3);
            if (field == "jumpPower") Assert.Equal(after, (float)Base.getProperty(P(player).motor, "jumpPower"), 3);
        }

        [Theory]
        [InlineData("SlowWalk", 1)]
        [InlineData("SlowWalkP2", 2)]
        public void SlowWalkInPlaneSlowsBothSpeedsThenRestores(string key, int player)
        {
            Fresh(plane: true);
            Started(key);
            // In the plane, SlowWalk lowers speed from 520 to 250 and shrunkSpeed from 720 to 375,
            // and Stop puts both back.
            Assert.Equal((250f, 375f), (Plane(player).motor.properties.speed, Plane(player).motor.properties.shrunkSpeed));
            Stop(key);
            Assert.Equal((520f, 720f), (Plane(player).motor.properties.speed, Plane(player).motor.properties.shrunkSpeed));
        }

        /// <summary>
        /// Each pair shows a running effect making a conflicting one give up: opposite jump or dash
        /// changes, NoJump while HighJump runs, and KillPlayer while Invulnerable runs.
        /// </summary>
        [Theory]
        [InlineData("HighJump", "LowJump")]
        [InlineData("LowJumpP2", "HighJumpP2")]
        [InlineData("HighJump", "NoJump")]
        [InlineData("LongDash", "ShortDash")]
        [InlineData("ShortDashP2", "LongDashP2")]
        [InlineData("Invulnerable", "KillPlayer")]
        public void RunningEffectLocksOutSecond(string first, string second)
        {
            Fresh();
            Started(first);
            Refused(second);
        }

        [Theory]
        [InlineData("HighJump", 1)]
        [InlineData("HighJumpP2", 2)]
        [InlineData("LowJump", 1)]
        [InlineData("LowJumpP2", 2)]
        [InlineData("LongDash", 1)]
        [InlineData("LongDashP2", 2)]
        [InlineData("ShortDash", 1)]
        [InlineData("ShortDashP2", 2)]
        [InlineData("SlowWalk", 1)]
        [InlineData("SlowWalkP2", 2)]
        [InlineData("NoJump", 1)]
        [InlineData("NoJump2", 2)]
        public void FrozenPlayerRefusesEffect(string key, int player)
        {
            Fresh();
            // Freezing the targeted player's position through its weapon manager makes every
            // movement effect for that player give up.
            P(player).weaponManager.FreezePosition = true;
            Refused(key);
        }

        [Theory]
        [InlineData("HighJump")]
        [InlineData("HighJumpP2")]
        [InlineData("LowJump")]
        [InlineData("LowJumpP2")]
        [InlineData("LongDash")]
        [InlineData("LongDashP2")]
        [InlineData("ShortDash")]
        [InlineData("ShortDashP2")]
        [InlineData("NoJump")]
        [InlineData("NoJump2")]
        [InlineData("RandomWeap")]
        public void PlaneRefusesLevelOnlyEffect(string key)
        {
            // In a plane stage, the effects that act on the level motor or on level weapons give
            // up.
            Fresh(plane: true);
            Refused(key);
        }

        [Theory]
        [InlineData("InvertControls")]
        [InlineData("NoParry")]
        public void PlaneWithoutSpeedRefusesEffect(string key)
        {
            Fresh(plane: true);
            // A plane with zero speed is enough for InvertControls and NoParry to give up.
            Plane(1).motor.properties.speed = 0f;
            Refused(key);
        }

        // ---- Jumping off ----

        [Theory]
        [InlineData("NoJump", 1)]
        [InlineData("NoJump2", 2)]
        public void NoJumpDisablesJumpingThenEnables(string key, int player)
        {
            Fresh();
            Started(key);
            Assert.False(P(player).motor.JumpEnabled);
            // 3 - player picks the other player (2 for 1, 1 for 2), whose jumping must stay on.
            Assert.True(P(3 - player).motor.JumpEnabled);
            Stop(key);
            Assert.True(P(player).motor.JumpEnabled);
        }

        // ---- Flags applied every frame ----

        /// <summary>How far the player moves right in one frame with the stick held right.</summary>
        static float StepRight(int n)
        {
            AbstractPlayerController p = Player(n);
            float x = p.transform.position.x;
            p.input.horizontal = 1f;
            Host.Frames(1);
            // The stick is released after the frame, so later steps and frames start from no
            // input.
            p.input.horizontal = 0f;
            return p.transform.position.x - x;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void InvertControlsReversesDirectionsThenRestores(bool plane)
        {
            Fresh(plane);
            Started("InvertControls");
            // Both players move left with the stick held right, so the inversion covers player two
            // as well.
            Assert.True(StepRight(1) < 0f);
            Assert.True(StepRight(2) < 0f);
            Stop("InvertControls");
            Assert.True(StepRight(1) > 0f);
        }

        static float Alpha(int n)
        {
            // Plane and level players keep alpha on different animation controllers, so the check
            // picks one by the runtime type of player n.
            return Player(n) is PlanePlayerController plane ? plane.animationController.alpha : P(n).animationController.alpha;
        }

        [Theory]
        [InlineData(false, 2)]
        [InlineData(true, 2)]
        [InlineData(false, 1)]
        [InlineData(true, 1)]
        public void InvisibleHidesPresentPlayersThenShows(bool plane, int players)
        {
            Fresh(plane, players);
            Started("Invisible");
            // Two frames run after the start and one after Stop before alpha is read; with one
            // player, only player one is checked.
            Host.Frames(2);
            for (int n = 1; n <= players; n++) Assert.Equal(0f, Alpha(n));
            Stop("Invisible");
            Host.Frames(1);
            for (int n = 1; n <= players; n++) Assert.Equal(1f, Alpha(n));
        }

        /// <summary>Whether the level player does the button's action in one frame with it held.</summary>
        static bool Acts(int n, PlayerInput.Button button)
        {
            LevelPlayerController p = P(n);
            // The parry count and current weapon are captured before the frame. Afterwards,
            // firing, a higher parry count or a different current weapon each count as acting,
            // whichever button was held.
            int parries = p.motor.parries;
            object weapon = Base.getProperty(p.weaponManager, "currentWeapon");
            // Only the button under test is held and the other two are set false, so the result
            // reflects that one input.
            p.input.shoot = button == PlayerInput.Button.Shoot;
            p.input.parry = button == PlayerInput.Button.Parry;
            p.input.swap = button == PlayerInput.Button.Switch;
            Host.Frames(1);
            p.input.shoot = p.input.parry = p.input.swap = false;
            return p.weaponManager.CurrentWeapon.firing || p.motor.parries > parries || !weapon.Equals(Base.getProperty(p.weaponManager, "currentWeapon"));
        }

        [Theory]
        [InlineData("NoFire", PlayerInput.Button.Shoot)]
        [InlineData("NoParry", PlayerInput.Button.Parry)]
        [InlineData("NoSwitch", PlayerInput.Button.Switch)]
        public void ButtonEffectBlocksPlayer1ThenRestores(string key, PlayerInput.Button button)
        {
            Fresh();
            Started(key);
            // Only player one is blocked: player two still acts with the same button, and player
            // one acts again after Stop.
            Assert.False(Acts(1, button));
            Assert.True(Acts(2, button));
            Stop(key);
            Assert.True(Acts(1, button));
        }

        [Fact]
        public void NoFireInPlaneEndsAndBlocksPlayer1Shooting()
        {
            Fresh(plane: true);
            // Both planes hold shoot for a frame first, so NoFire has to stop a weapon that is
            // already firing.
            Plane(1).input.shoot = Plane(2).input.shoot = true;
            Host.Frames(1);
            Started("NoFire");
            Assert.False(Plane(1).weaponManager.CurrentWeapon.firing);
            Assert.True(Plane(2).weaponManager.CurrentWeapon.firing);
            Stop("NoFire");
            Assert.True(Plane(1).weaponManager.CurrentWeapon.firing);
        }

        [Fact]
        public void SpinScreenTurnsCameraThenComesBackUpright()
        {
            Fresh();
            // Base.rot is static and reset here so that a turn left by another test cannot make
            // SpinScreen give up.
            Base.rot = 0f;
            GameCamera camera = UnityEngine.Object.FindObjectOfType<GameCamera>();
            Started("SpinScreen");
            Host.Frames(30);
            Assert.NotEqual(0f, camera.transform.eulerAngles.z);
            Stop("SpinScreen");
            // Right after Stop the rotation is still off zero. It reaches 0 over the next 240
            // frames, and a second SpinScreen then starts again.
            Assert.NotEqual(0f, Base.rot);
            Host.Frames(60 * 4);
            Assert.Equal(0f, Base.rot);
            Assert.Equal(0f, camera.transform.eulerAngles.z);
            Started("SpinScreen");
        }

        [Theory]
        [InlineData(Level.Kind.RunAndGun, 0f)]
        [InlineData(Level.Kind.Boss, 45f)]
        public void SpinScreenWaitsInRunAndGunOrWhileTurned(Level.Kind kind, float rot)
        {
            Fresh(kind: kind);
            // SpinScreen gives up in a RunAndGun level even at 0, and in a boss level while rot is
            // 45. rot is reset afterwards because the static value would carry over.
            Base.rot = rot;
            Refused("SpinScreen");
            Base.rot = 0f;
        }

        // ---- Global settings ----

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void InvulnerableTurnsDebugInvincibilityOnAndTintsThenOff(bool plane)
        {
            Fresh(plane);
            // Tint reads the colour from the plane or level animation controller to match the
            // loaded stage.
            UnityEngine.Color Tint(int n) => plane ? Plane(n).animationController.color : P(n).animationController.color;
            Started("Invulnerable");
            // Invulnerable turns on DebugInvincible and tints both players yellow; Stop turns it
            // off and sets both back to white.
            Assert.True(PlayerStatsManager.DebugInvincible);
            Assert.Equal(UnityEngine.Color.yellow, Tint(1));
            Assert.Equal(UnityEngine.Color.yellow, Tint(2));
            Stop("Invulnerable");
            Assert.False(PlayerStatsManager.DebugInvincible);
            Assert.Equal(UnityEngine.Color.white, Tint(1));
            Assert.Equal(UnityEngine.Color.white, Tint(2));
        }

        [Fact]
        public void SlowMotionSetsGlobalSpeedThenBack()
        {
            Fresh();
            Started("SlowMotion");
            // SlowMotion sets global speed to 0.25, and Stop returns it to 1.
            Assert.Equal(0.25f, CupheadTime.GlobalSpeed);
            Stop("SlowMotion");
            Assert.Equal(1f, CupheadTime.GlobalSpeed);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NoFilterTurnsFilterOffInLevelAndOnMap(bool map)
        {
            Fresh();
            if (map) RunAndGunScene.LoadMap();
            // The map does not count as a plane stage, so NoFilter starts there just as in a level
            // and sets the filter to NoFilter.
            Assert.False(Base.isPlane());
            Started("NoFilter");
            Assert.Equal(BlurGamma.Filter.NoFilter, PlayerData.Data.filter);
        }

        // ---- Kill a player ----

        [Theory]
        [InlineData("KillPlayer", 1)]
        [InlineData("KillPlayer2", 2)]
        public void KillPlayerZeroesHealthAndKills(string key, int player)
        {
            Fresh();
            Started(key);
            // The target's health goes to 0 and its dead flag is set, while the other player stays
            // alive.
            Assert.Equal(0, Player(player).stats.Health);
            Assert.True(Player(player).stats.dead);
            Assert.False(Player(3 - player).stats.dead);
        }

        [Theory]
        [InlineData("KillPlayer2")]
        [InlineData("HighJumpP2")]
        [InlineData("SlowWalkP2")]
        [InlineData("NoJump2")]
        public void Player2EffectWaitsWithoutPlayer2(string key)
        {
            Fresh(players: 1);
            // With one player loaded, P2Ready is false and every player-two effect gives up.
            Assert.False(Base.P2Ready());
            Refused(key);
        }

        // ---- Heal the boss ----

        [Fact]
        public void HealBossRaisesBossHealth()
        {
            Fresh(plane: true);
            Started("HealBoss");
            // In a plane stage, HealBoss adds 100 to the boss health the scene starts with.
            Assert.Equal(RunAndGunScene.BossHealth + 100f, Level.Current.bossHealth);
        }

        [Theory]
        [InlineData(Level.Kind.RunAndGun, true)]
        [InlineData(Level.Kind.Mausoleum, true)]
        [InlineData(Level.Kind.Boss, false)]
        public void HealBossWaitsInRunAndGunMausoleumOrWithoutBoss(Level.Kind kind, bool hasBoss)
        {
            Fresh(kind: kind);
            // HealBoss gives up in RunAndGun and Mausoleum levels even with a boss, and in a boss
            // level with hasBoss cleared. Boss health is unchanged each time.
            Level.Current.hasBoss = hasBoss;
            float health = Level.Current.bossHealth;
            Refused("HealBoss");
            Assert.Equal(health, Level.Current.bossHealth);
        }

        // ---- Random weapon ----

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void RandomWeaponSwitchesEachPresentPlayer(int players)
        {
            Fresh(players: players);
            var before = new object[players];
            // Each present player's current weapon is read before the effect, so each must differ
            // afterwards; with one player, only player one is checked.
            for (int n = 1; n <= players; n++) before[n - 1] = Base.getProperty(P(n).weaponManager, "currentWeapon");
            Started("RandomWeap");
            for (int n = 1; n <= players; n++) Assert.NotEqual(before[n - 1], Base.getProperty(P(n).weaponManager, "currentWeapon"));
        }

        // ---- PatchA's queue ----

        [Fact]
        public void QueueRunsOnAfterAFailingActionOnTheMap()
        {
            Fresh();
            RunAndGunScene.LoadMap();
            bool ran = false;
            // The first queued action throws and the second sets a flag. After one frame on the
            // map, the flag is set and the queue is empty, so an exception neither stops later
            // actions nor leaves items behind.
            PatchA.ActionQueue.Enqueue(() => throw new System.InvalidOperationException("test"));
            PatchA.ActionQueue.Enqueue(() => ran = true);
            Host.Frames(1);
            Assert.True(ran);
            Assert.Empty(PatchA.ActionQueue);
        }
    }
}
