/*
 * Checks each brick-game effect by resetting the game, sending the effect's key through Host,
 * stepping frames and then reading the falling brick, the tower and the effect flags on Base. The
 * brick, tower parts and brick scale are private fields, so the helpers read them by reflection on
 * every call and always see the live objects. Fresh must run first in every test because the flags
 * on Base are static and would carry over from one test to the next. Start expects success and
 * Refused expects a given-up request, which is how a refused effect ends.
 */
using System.Collections.Generic;
using System.Linq;
using TestEffectPack;
using Xunit;

namespace Tests
{
    /// <summary>The brick game's effects, sent as a viewer through the framework replacement.</summary>
    public class BrickTests
    {
        /// <summary>
        /// Read again on every access, so after a brick lands this already returns the newly
        /// spawned brick.
        /// </summary>
        static Brick Current => (Brick)Base.getProperty(Base.brickControl, "_brick");
        /// <summary>
        /// Holds every tower part, not only bricks: a fresh tower has four parts, three of them
        /// bricks, so Parts.Count and tower.brickCount differ by one.
        /// </summary>
        static List<TowerPart> Parts => (List<TowerPart>)Base.getProperty(Base.tower, "_towerParts");
        static float Scale(Brick brick) => (float)Base.getProperty(brick, "_scale");

        static void Fresh()
        {
            // Clears the size, speed, spin and control flags that running effects set on Base.
            Base.fallSpeedChange = Base.spinChange = Base.smallBricks = Base.largeBricks = Base.microBricks = false;
            Base.lockMovement = Base.lockRotate = Base.invert = false;
            Host.Fresh();
        }

        static void Start(string key)
        {
            // A refused effect does not count as Succeeded, so this fails for it.
            Assert.True(Host.Run(key).Succeeded);
        }

        static void Refused(string key)
        {
            Assert.True(Host.Run(key).GaveUp);
        }

        /// <summary>The fall of the current brick over one frame, in units per second.</summary>
        static float Speed()
        {
            // Takes the height before the frame and converts the drop to units per second by
            // multiplying by 60, one frame being a sixtieth of a second. For example, a drop of
            // 0.05 in one frame gives 3, the normal speed checked below.
            float y = Current.transform.position.y;
            Host.Frames(1);
            return (y - Current.transform.position.y) * 60f;
        }

        /// <summary>Runs frames until the falling brick lands and the next one spawns.</summary>
        static Brick NextBrick()
        {
            Brick first = Current;
            // The 1000-frame bound stops the loop if no brick ever lands, and the assertion that
            // follows then fails.
            for (int i = 0; i < 1000 && Current == first; i++) Host.Frames(1);
            Assert.NotSame(first, Current);
            return Current;
        }

        [Theory]
        [InlineData("autobuildspell", "AUTO_BUILD")]
        [InlineData("icespell", "ICE")]
        [InlineData("ivyspell", "IVY")]
        [InlineData("undospell", "UNDO")]
        [InlineData("minibasespell", "MINIBASE")]
        public void SpellIsCastInTheGame(string key, string spell)
        {
            Fresh();
            Start(key);
            // Exactly one spell must be recorded, the one this key names.
            Assert.Equal(new[] { spell }, Base.localGamePlayController.spellsCast);
        }

        [Theory]
        [InlineData("minibasespell", false)]
        [InlineData("removebrick", true)]
        [InlineData("removetower", false)]
        public void PuzzleModesRefuse(string key, bool endless)
        {
            Fresh();
            // Replaces the private game mode with a puzzle mode. Endless puzzle is tried only with
            // removebrick, and the other puzzle keys are tried in single-player puzzle mode.
            Base.setProperty(Base.gameStateController, "_gameMode", endless ? new EndlessPuzzleGameMode() : new SinglePlayerPuzzleGameMode());
            Refused(key);
            // One frame lets any deferred work run before checking that no spell was cast and all
            // three bricks remain.
            Host.Frames(1);
            Assert.Empty(Base.localGamePlayController.spellsCast);
            Assert.Equal(3, Base.tower.brickCount);
        }

        [Theory]
        [InlineData("extremefallspeed", 20f)]
        [InlineData("fastfallspeed", 12f)]
        [InlineData("slowfallspeed", 2f)]
        [InlineData("nofallspeed", 0f)]
        public void BrickFallsAtTheEffectsSpeedThenAtItsNormalSpeed(string key, float speed)
        {
            Fresh();
            // Compared to three decimal places, since the speed is derived from float positions.
            Assert.Equal(3f, Speed(), 3);
            Start(key);
            Assert.Equal(speed, Speed(), 3);
            // Measured a second time to show that the speed holds across frames and is not a
            // one-frame push.
            Assert.Equal(speed, Speed(), 3);
            Host.CC.Stop(Host.Effect(key));
            // The stop only takes effect on the next frame, so one frame runs before the speed is
            // measured.
            Host.Frames(1);
            Assert.Equal(3f, Speed(), 3);
        }

        [Theory]
        [InlineData("extremefallspeed", "nofallspeed")]
        [InlineData("fastfallspeed", "slowfallspeed")]
        [InlineData("slowfallspeed", "nofallspeed")]
        [InlineData("nofallspeed", "slowfallspeed")]
        [InlineData("slowfallspeed", "extremefallspeed")]
        [InlineData("nofallspeed", "fastfallspeed")]
        public void FallSpeedEffectsAreRefusedWhileAnotherFallSpeedRuns(string running, string refused)
        {
            Fresh();
            Start(running);
            Refused(refused);
        }

        [Theory]
        [InlineData("largebricks", 2f)]
        [InlineData("smallbricks", 0.6f)]
        [InlineData("microbricks", 0.3f)]
        public void SizeEffectScalesEachNewBrickWhileItRuns(string key, float scale)
        {
            Fresh();
            Start(key);
            // The size is applied to the brick already falling when the effect starts, not only to
            // later bricks.
            Assert.Equal(scale, Scale(Current));
            Assert.Equal(scale, Scale(NextBrick()));
            Host.CC.Stop(Host.Effect(key));
            Host.Frames(1);
            // Once the effect has stopped, the next brick spawns at scale 1.
            Assert.Equal(1f, Scale(NextBrick()));
        }

        [Fact]
        public void GiantBrickScalesTheCurrentBrickOnce()
        {
            Fresh();
            Start("giantbrick");
            Assert.Equal(4f, Scale(Current));
            // Scale 4 lasts for one brick only: the next brick is back to 1 even though the effect
            // was never stopped.
            Assert.Equal(1f, Scale(NextBrick()));
        }

        [Theory]
        [InlineData("smallbricks", "largebricks")]
        [InlineData("microbricks", "smallbricks")]
        [InlineData("largebricks", "microbricks")]
        [InlineData("largebricks", "giantbrick")]
        [InlineData("giantbrick", "largebricks")]
        [InlineData("giantbrick", "smallbricks")]
        [InlineData("giantbrick", "microbricks")]
        [InlineData("microbricks", "giantbrick")]
        public void SizeEffectsRefuseEachOtherAndAGiantBrick(string first, string refused)
        {
            Fresh();
            Start(first);
            // Records the first effect's scale so the test can show that the refused effect did
            // not change it.
            float scale = Scale(Current);
            Refused(refused);
            Assert.Equal(scale, Scale(Current));
        }

        [Fact]
        public void GrassyBricksGrassTheFallingBrickAndEveryTowerBrick()
        {
            Fresh();
            Start("grassybricks");
            Assert.IsType<GrassyBrickModifier>(Current.modifier);
            // Counts the bricks among the tower parts; all three must be grassy, and the non-brick
            // part is skipped.
            Assert.Equal(3, Parts.OfType<Brick>().Count(b => b.modifier is GrassyBrickModifier));
        }

        [Fact]
        public void PetrifiedBricksPetrifyEachNewBrickWhileTheyRun()
        {
            Fresh();
            Start("petrifiedbricks");
            Assert.IsType<PetrifyBrickModifier>(Current.modifier);
            Assert.IsType<PetrifyBrickModifier>(NextBrick().modifier);
            Host.CC.Stop(Host.Effect("petrifiedbricks"));
            Host.Frames(1);
            // After the stop and one frame, later bricks have no modifier at all.
            Assert.Null(NextBrick().modifier);
        }

        [Theory]
        [InlineData("inverthorizontal", -1f, 1f)]
        [InlineData("lockmovement", 0f, 1f)]
        [InlineData("lockrotate", 1f, 0f)]
        public void ControlEffectsChangeMovesAndTurns(string key, float moved, float turned)
        {
            Fresh();
            Start(key);
            float x = Current.transform.position.x, z = Current.transform.eulerAngles.z;
            // An unchanged move shifts x by 1 and an unchanged rotate turns z by 1. Inverting
            // turns the shift into -1, and each lock turns its own change into 0.
            Base.brickControl.MoveHorizontal(1f);
            Base.brickControl.Rotate(1f);
            Assert.Equal(moved, Current.transform.position.x - x);
            Assert.Equal(turned, Current.transform.eulerAngles.z - z);
        }

        [Fact]
        public void SpinningBricksTurnTheBrickEverySixteenUpdates()
        {
            Fresh();
            Start("spinningbricks");
            float z = Current.transform.eulerAngles.z;
            Host.Frames(32);
            // 32 frames give two turns of -1 degree each, one every 16 frames, which makes -2.
            Assert.Equal(-2f, Current.transform.eulerAngles.z - z);
        }

        [Theory]
        [InlineData("lockrotate", "lockmovement")]
        [InlineData("spinningbricks", "lockmovement")]
        [InlineData("inverthorizontal", "lockmovement")]
        [InlineData("lockmovement", "lockrotate")]
        [InlineData("lockmovement", "inverthorizontal")]
        [InlineData("spinningbricks", "lockrotate")]
        public void ControlLocksRefuseEachOther(string running, string refused)
        {
            Fresh();
            Start(running);
            Refused(refused);
        }

        [Fact]
        public void RemoveBrickRemovesOneBrickOnTheTowersNextUpdate()
        {
            Fresh();
            Start("removebrick");
            // The count has not dropped yet on the frame the effect starts; the brick goes on the
            // tower's next update.
            Assert.Equal(3, Base.tower.brickCount);
            Host.Frames(1);
            Assert.Equal(2, Base.tower.brickCount);
            // One part is removed from the four, leaving three parts, two of them bricks.
            Assert.Equal(3, Parts.Count);
        }

        [Fact]
        public void RemoveBrickCountsOnlyBricksAndRefusesATowerWithoutBricks()
        {
            Fresh();
            // Leaves two parts: the non-brick part at index 0 and a single brick.
            Parts.RemoveRange(2, 2);
            Start("removebrick");
            Host.Frames(1);
            Assert.Single(Parts);
            Assert.IsNotType<Brick>(Parts[0]);
            // With no brick left, the effect is refused and the remaining non-brick part is
            // untouched.
            Refused("removebrick");
            Assert.Single(Parts);
        }

        [Fact]
        public void RemoveTowerRemovesEveryBrick()
        {
            Fresh();
            Start("removetower");
            Host.Frames(1);
            // Only the non-brick part remains.
            Assert.Single(Parts);
            Assert.Equal(0, Base.tower.brickCount);
        }

        [Fact]
        public void RemoveTowerRefusesUnderThreeBricks()
        {
            Fresh();
            // Taking out the part at index 3 leaves two bricks, below the three this effect needs.
            Parts.RemoveAt(3);
            Refused("removetower");
            Host.Frames(1);
            Assert.Equal(2, Base.tower.brickCount);
        }

        [Fact]
        public void SpecialBrickReplacesTheCurrentBrick()
        {
            Fresh();
            Brick first = Current;
            Assert.False(first.special);
            Start("specialbrick");
            // The replaced brick now converts to false, and a new special brick has taken its
            // place.
            Assert.False(first);
            Assert.True(Current.special);
        }
    }
}
