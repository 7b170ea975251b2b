/*
 * Checks the brawler effects end to end. Each test first clears the shared state with Fresh, runs
 * an effect by key through Host, and then advances whole frames with Host.Frames so that the
 * player's tick can act on the pending flags in Base. It then reads the player and the
 * notification feed. The expected values match BrawlerScene's start: special 50, a held bat and
 * four hidden feed slots. Private fields of the feed are read by name through Base.getProperty.
 */
using System.Reflection;
using CC;
using Globals;
using ML_CrowdControl.Networking;
using RCG.Rollback;
using RCG.UI.Screens.Widgets;
using TestEffectPack;
using TMPro;
using UnityEngine;
using WarpWorld.CrowdControl;
using Xunit;

namespace Tests
{
    public class BrawlerTests
    {
        /// <summary>
        /// Looked up on every use rather than cached, so each access finds whichever
        /// PlayerCharacter is live at that moment.
        /// </summary>
        static PlayerCharacter Player => Object.FindObjectOfType<PlayerCharacter>();
        static UI_HonkrList List => Object.FindObjectOfType<UI_HonkrList>();

        static void Fresh()
        {
            // The pending flags and the message queue are static, so a flag left set by an earlier
            // test would make this test's first request retry; they are cleared before Host.Fresh.
            Base.knock = Base.dropitem = Base.takemoney = Base.givemoney = Base.takemoneybig = Base.givemoneybig = false;
            Base.specdown = Base.specup = Base.specempty = Base.specfull = false;
            Base.msgs.Clear();
            Host.Fresh();
        }

        /// <summary>Runs the effect, then one frame so the player's tick applies its flag.</summary>
        static void Apply(string key)
        {
            // Asserting success first makes a refused or retried request fail here rather than at
            // the value check after the frame.
            Assert.True(Host.Run(key).Succeeded);
            Host.Frames(1);
        }

        [Theory]
        [InlineData("TakeMoney", -5)]
        [InlineData("GiveMoney", 5)]
        [InlineData("TakeMoneyBig", -50)]
        [InlineData("GiveMoneyBig", 50)]
        public void MoneyChangesByTheAmount(string key, int change)
        {
            Fresh();
            // Read after Fresh, so the check is relative and does not rest on the starting amount.
            int before = Player.money;
            Apply(key);
            Assert.Equal(before + change, Player.money);
        }

        [Theory]
        [InlineData("TakeSpecial", 25f)]
        [InlineData("GiveSpecial", 75f)]
        [InlineData("EmptySpecial", 0f)]
        [InlineData("FullSpecial", 100f)]
        public void SpecialMeterChanges(string key, float expected)
        {
            Fresh();
            // The expected values in the data rows assume this start: TakeSpecial 50 to 25,
            // GiveSpecial 50 to 75.
            Assert.Equal(50f, Player.special);
            Apply(key);
            Assert.Equal(expected, Player.special);
        }

        [Fact]
        public void InfiniteSpecialKeepsTheMeterFullUntilStopped()
        {
            Fresh();
            Assert.True(Host.Run("InfSpecial").Succeeded);
            // The meter is emptied after the effect has started, so only a refill during the next
            // frame can bring it back to specialMax.
            Player.special = 0f;
            Host.Frames(1);
            Assert.Equal(Player.specialMax, Player.special);
            Host.CC.Stop(Host.Effect("InfSpecial"));
            Host.Frames(1);
            // The first frame after Stop lets the flag clear; the meter is then emptied, and the
            // frame after that must leave it at 0, which shows the refill has ended.
            Assert.False(Base.infspec);
            Player.special = 0f;
            Host.Frames(1);
            Assert.Equal(0f, Player.special);
        }

        [Fact]
        public void KnockbackPushesThePlayerBack()
        {
            Fresh();
            Apply("Knockback");
            Assert.True(Player.isKnockedBack);
            // The player starts at x 0 because the scene never moves it, so any push backwards
            // gives a negative x.
            Assert.True(Player.transform.position.x < 0f);
        }

        [Fact]
        public void DropItemEmptiesThePlayersHands()
        {
            Fresh();
            Assert.Equal(ItemType.Bat, Player.heldItem);
            Apply("DropItem");
            Assert.Equal(ItemType.None, Player.heldItem);
        }

        [Fact]
        public void IncreaseSpeedMovesThePlayerFasterUntilStopped()
        {
            Fresh();
            // A steady rightward input makes each frame's change in x a measure of the move speed.
            Player.moveInput = new Vector3(1f, 0f, 0f);
            float Step()
            {
                float x = Player.transform.position.x;
                Host.Frames(1);
                return Player.transform.position.x - x;
            }
            float normal = Step();
            Assert.True(Host.Run("IncSpeed").Succeeded);
            Host.Frames(1);
            // Host.Frames(1) is run before measuring so that the flag has been applied; with a
            // normal step of 5, for example, the boosted step must exceed 7.
            Assert.True(Step() > normal * 1.4f);
            Host.CC.Stop(Host.Effect("IncSpeed"));
            Host.Frames(1);
            Assert.False(Base.incspeed);
            Host.Frames(1);
            // This is compared to 4 decimal places, because float steps computed in different
            // frames can differ in the last bits.
            Assert.Equal(normal, Step(), 4);
        }

        [Theory]
        [InlineData("Knockback")]
        [InlineData("DropItem")]
        [InlineData("TakeMoney")]
        [InlineData("GiveMoney")]
        [InlineData("TakeMoneyBig")]
        [InlineData("GiveMoneyBig")]
        [InlineData("TakeSpecial")]
        [InlineData("GiveSpecial")]
        [InlineData("EmptySpecial")]
        [InlineData("FullSpecial")]
        public void PendingFlagMakesASecondRequestRetryUntilTheTickClearsIt(string key)
        {
            Fresh();
            Assert.True(Host.Run(key).Succeeded);
            // Sent straight through Host.CC before any frame has run, so the first request's flag
            // is still pending.
            EffectRequest second = Host.CC.Send(Host.Effect(key), "Viewer");
            Host.CC.Update(Time.deltaTime);
            // One update with no frame in between: the flag is still set, so the second request
            // must come back as Retry.
            Assert.Equal(EffectResult.Retry, second.Result);
            Host.Frames(1);
            Assert.True(second.Succeeded);
            // The frame's tick clears the flag and the retried request then succeeds, which makes
            // two tries in all.
            Assert.Equal(2, second.Tries);
        }

        [Fact]
        public void EffectShowsTheViewersMessageInTheFeed()
        {
            Fresh();
            Apply("GiveMoney");
            // An empty queue shows that the tick has moved the viewer's message into the feed; the
            // first message lands in slot 1, not slot 0.
            Assert.Empty(Base.msgs);
            UI_HonkrNotification slot = Slot(1);
            Assert.True(slot.gameObject.activeSelf);
            Assert.Equal("Viewer", Text(slot, "m_characterNameText").text);
            Assert.Equal("gave you $5!", Text(slot, "m_text").text);
        }

        [Fact]
        public void MessageSlotsAdvanceOnePerTickAndOlderOnesFade()
        {
            Fresh();
            // Four messages are queued and the feed takes one per frame. Frames 1 to 3 fill slots
            // 1 to 3, and the index equals the frame number.
            for (int i = 1; i <= 4; i++) Base.msgs.Add(("N" + i, "T" + i));
            for (int i = 1; i <= 3; i++)
            {
                Host.Frames(1);
                Assert.Equal(i, (int)Base.getProperty(List, "m_mostRecentNoficationIndex"));
                Assert.Equal((byte)i, (byte)Base.getProperty(List, "m_visibleNotifications"));
                Assert.Equal("T" + i, Text(Slot(i), "m_text").text);
            }
            Host.Frames(1);
            Assert.Empty(Base.msgs);
            // The fourth message wraps the index round the four slots to 0, while the visible
            // count stays at 3.
            Assert.Equal(0, (int)Base.getProperty(List, "m_mostRecentNoficationIndex"));
            Assert.Equal((byte)3, (byte)Base.getProperty(List, "m_visibleNotifications"));
            Assert.Equal("T4", Text(Slot(0), "m_text").text);
            // Slot 1, the oldest, is hidden once the fourth message arrives.
            Assert.False(Slot(1).gameObject.activeSelf);
            // Alpha falls by about a third per message of age: the newest (slot 0) is at 1, T3
            // (slot 3) at 0.67 and T2 (slot 2) at 0.34.
            Assert.Equal(1f, Text(Slot(0), "m_text").alpha, 2);
            Assert.Equal(0.67f, Text(Slot(3), "m_text").alpha, 2);
            Assert.Equal(0.34f, Text(Slot(2), "m_characterNameText").alpha, 2);
        }

        [Fact]
        public void ReadyWhileTheFeedTicksThenCountsDownOnceAFrame()
        {
            // brawlerReady is private and static, so it is called through reflection with no
            // arguments.
            MethodInfo ready = typeof(Base).GetMethod("brawlerReady", BindingFlags.Static | BindingFlags.NonPublic);
            Fresh();
            for (int i = 0; i < 20; i++)
            {
                Host.Frames(1);
                // While RCGRollback is live and the feed ticks, every frame reports ready.
                Assert.True((bool)ready.Invoke(null, null));
            }
            // Object.Destroy flags the object at once in this engine, so the next frame already
            // runs without the rollback.
            Object.Destroy(Object.FindObjectOfType<RCGRollback>());
            // The call in the last ticking frame already counted 8 down to 7.
            for (int i = 0; i < 6; i++)
            {
                Host.Frames(1);
                Assert.True((bool)ready.Invoke(null, null));
                // A second call in the same frame must also report ready, which shows that the
                // count moves once per frame and not once per call.
                Assert.True((bool)ready.Invoke(null, null));
            }
            Host.Frames(1);
            // On the seventh frame after the ticking stops, the count runs out and ready turns
            // false.
            Assert.False((bool)ready.Invoke(null, null));
        }

        /// <summary>
        /// The index is into the four-slot array that BrawlerScene assigns to m_honkrNotifications,
        /// 0 to 3.
        /// </summary>
        static UI_HonkrNotification Slot(int i) { return ((UI_HonkrNotification[])Base.getProperty(List, "m_honkrNotifications"))[i]; }

        static TextMeshProUGUI Text(UI_HonkrNotification slot, string field) { return (TextMeshProUGUI)Base.getProperty(slot, field); }
    }
}
