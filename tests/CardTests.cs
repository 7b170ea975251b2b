/*
 * Checks each card-game effect by shaping a seat's hand, running the effect with its parameters as
 * strings and then reading the hand, the turn state or the rule operations. Hand rewrites a dealt
 * hand through the pack's own removal and replacement calls, so the processor's card list stays in
 * step with the seat's list, and several tests check both. Most effects either act in full or
 * return Failure and leave the hand as it was. The tests that use SkipPlayer, Reverse and the turn
 * timer show how the turn moves between the four seats.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TestEffectPack;
using WarpWorld.CrowdControl;
using Xunit;

namespace Tests
{
    /// <summary>The card game's effects, sent as a viewer through the framework replacement.</summary>
    public class CardTests
    {
        /// <summary>Sets a seat's dealt hand of seven to these cards ("Red Five"), through the pack's own removal and rewrite.</summary>
        static UNO.Player Hand(string seat, params string[] cards)
        {
            var player = Game.Player(seat);
            while (player.cards.Count > cards.Length) Game.RemoveCardAtIndex(player, 1);
            for (int i = 0; i < cards.Length; i++)
            {
                // Splits on the single space: "Red Five" gives colour "Red" and value "Five", so
                // neither name may contain a space.
                var c = cards[i].Split(' ');
                Game.ReplaceCardAtIndex(player, new Card(c[0], c[1]), i);
            }
            return player;
        }

        static int Count(UNO.Player player, UNO.COLORS color, CardID value)
        {
            // The card definition stores its value as a byte, so it is cast to CardID to compare.
            return player.cards.Count(c => c.Def.Color == color && (CardID)c.Def.Value == value);
        }

        /// <summary>
        /// Three Red Fives and four Blue Twos, so partial and over-sized requests against each kind
        /// can both be tested.
        /// </summary>
        static readonly string[] Seven = { "Red Five", "Red Five", "Red Five", "Blue Two", "Blue Two", "Blue Two", "Blue Two" };

        [Fact]
        public void DrawCardsAddsAmountCardsOfTheChosenKindToTheSeat()
        {
            Host.Fresh();
            var left = Game.Player("Left");
            var request = Host.Run("DrawCards", "Left", "Green", "DrawTwo", "3");
            Assert.Equal(EffectResult.Success, request.Result);
            // Seven dealt cards plus three drawn make ten, in both the seat's list and the
            // processor's list.
            Assert.Equal(10, left.cards.Count);
            Assert.Equal(10, left.processer.cards.Count);
            // Only the drawn cards are checked: each gets the chosen colour and value along with
            // the matching function.
            Assert.All(left.cards.Skip(7), c => Assert.Equal((UNO.COLORS.green, (byte)CardID.DrawTwo, UNO.FUNCTIONAL.DRAWTWO), (c.Def.Color, c.Def.Value, c.Def.Functional)));
        }

        [Fact]
        public void DrawCardsRefusesADrawThatReachesThirtyCards()
        {
            Host.Fresh();
            var bottom = Game.Player("Bottom");
            Assert.True(Host.Run("DrawCards", "Bottom", "Red", "One", "20").Succeeded);
            // 7 + 20 = 27 cards, and three more would reach 30, so this draw fails and the hand
            // stays at 27.
            Assert.Equal(EffectResult.Failure, Host.Run("DrawCards", "Bottom", "Red", "One", "3").Result);
            Assert.Equal(27, bottom.cards.Count);
            // Two more give 29, below 30, so this draw is accepted.
            Assert.True(Host.Run("DrawCards", "Bottom", "Red", "One", "2").Succeeded);
            Assert.Equal(29, bottom.cards.Count);
        }

        [Fact]
        public void GivePlayerUnoLeavesOneCardAndCallsUnoThenFails()
        {
            Host.Fresh();
            var right = Game.Player("Right");
            var dealt = right.cards.ToList();
            Assert.True(Host.Run("GivePlayerUno", "Right").Succeeded);
            Assert.Single(right.cards);
            Assert.Single(right.processer.cards);
            Assert.True(right.unoCalled);
            // The six removed cards now convert to false, and only one of the dealt cards remains.
            Assert.Equal(6, dealt.Count(c => !c));
            // A hand already down to one card makes a second call fail.
            Assert.Equal(EffectResult.Failure, Host.Run("GivePlayerUno", "Right").Result);
            Assert.Single(right.cards);
        }

        [Fact]
        public void RemoveCardTypeRemovesAmountMatchesOrNothing()
        {
            Host.Fresh();
            var top = Hand("Top", Seven);
            // Two of the three Red Fives are removed, leaving one and shrinking the hand from
            // seven to five.
            Assert.True(Host.Run("RemoveCardType", "Top", "Red", "Five", "2").Succeeded);
            Assert.Equal(1, Count(top, UNO.COLORS.red, CardID.Five));
            Assert.Equal(5, top.processer.cards.Count);
            // Only one Red Five remains, so asking for two fails and removes nothing.
            Assert.Equal(EffectResult.Failure, Host.Run("RemoveCardType", "Top", "Red", "Five", "2").Result);
            Assert.Equal(5, top.cards.Count);
            Assert.Equal(1, Count(top, UNO.COLORS.red, CardID.Five));
        }

        [Fact]
        public void RemoveRandomCardsTakesFromTheBottomSeatUntilUnderTwo()
        {
            Host.Fresh();
            var bottom = Game.Player("Bottom");
            // Six of the seven cards go from the bottom seat, leaving one, and the other seats are
            // untouched.
            Assert.True(Host.Run("RemoveRandomCards", "6").Succeeded);
            Assert.Single(bottom.cards);
            Assert.Single(bottom.processer.cards);
            Assert.Equal(7, Game.Player("Top").cards.Count);
            // The bottom seat is already down to a single card, so removing another fails.
            Assert.Equal(EffectResult.Failure, Host.Run("RemoveRandomCards", "1").Result);
            Assert.Single(bottom.cards);
        }

        [Fact]
        public void ReplaceAllPlayerCardsRerollsEveryBottomCard()
        {
            Host.Fresh();
            var bottom = Hand("Bottom", Enumerable.Repeat("Red Zero", 7).ToArray());
            Assert.True(Host.Run("ReplaceAllPlayerCards").Succeeded);
            Assert.Equal(7, bottom.cards.Count);
            Assert.All(bottom.cards, c =>
            {
                // Each rerolled card gets one of the four colours, a value from One to Joker, and
                // the function that value is mapped to.
                Assert.InRange((int)c.Def.Color, 0, 3);
                Assert.InRange(c.Def.Value, (byte)CardID.One, (byte)CardID.Joker);
                Assert.Equal(Data.CardFunctionalities[(CardID)c.Def.Value], c.Def.Functional);
            });
        }

        [Fact]
        public void ReplaceCardTypeRewritesAmountMatchesOrNothing()
        {
            Host.Fresh();
            var right = Hand("Right", Seven);
            // Two of the three Red Fives become Yellow Wilds, one Red Five stays, and the hand
            // size is unchanged.
            Assert.True(Host.Run("ReplaceCardType", "Right", "Red", "Five", "Yellow", "Wild", "2").Succeeded);
            Assert.Equal(2, Count(right, UNO.COLORS.yellow, CardID.Wild));
            Assert.Equal(1, Count(right, UNO.COLORS.red, CardID.Five));
            Assert.Equal(7, right.cards.Count);
            // Five are asked for but only four Blue Twos exist, so the effect fails and all four
            // stay.
            Assert.Equal(EffectResult.Failure, Host.Run("ReplaceCardType", "Right", "Blue", "Two", "Green", "One", "5").Result);
            Assert.Equal(4, Count(right, UNO.COLORS.blue, CardID.Two));
        }

        [Fact]
        public void ReplaceCardTypeWithTheSameOldAndNewCardIsUnsupported()
        {
            Host.Fresh();
            var right = Hand("Right", Seven);
            // An identical old and new card is reported as Unsupported, which is a different
            // result from Failure.
            Assert.Equal(EffectResult.Unsupported, Host.Run("ReplaceCardType", "Right", "Blue", "Two", "Blue", "Two", "1").Result);
            Assert.True(Host.Run("ReplaceCardType", "Right", "Blue", "Two", "Blue", "Three", "1").Succeeded);
            Assert.Equal(1, Count(right, UNO.COLORS.blue, CardID.Three));
        }

        [Fact]
        public void ReplaceRandomCardsRewritesDistinctBottomCardsOrFails()
        {
            Host.Fresh();
            var bottom = Hand("Bottom", Enumerable.Repeat("Red Zero", 7).ToArray());
            // All seven cards can be chosen, since the count equals the hand size.
            Assert.True(Host.Run("ReplaceRandomCards", "Blue", "Nine", "7").Succeeded);
            Assert.Equal(7, Count(bottom, UNO.COLORS.blue, CardID.Nine));
            // Eight is more than the seven cards in the hand, so the effect fails and the earlier
            // rewrite stands.
            Assert.Equal(EffectResult.Failure, Host.Run("ReplaceRandomCards", "Green", "One", "8").Result);
            Assert.Equal(7, Count(bottom, UNO.COLORS.blue, CardID.Nine));
        }

        [Fact]
        public void ReverseFlipsTheTurnDirectionOnce()
        {
            Host.Fresh();
            Assert.True(Host.Run("Reverse").Succeeded);
            // The direction starts at 1; each reverse negates it, 1 to -1 and back.
            Assert.Equal(-1, UNO.TurnManager.Instance.turnDirection);
            Assert.True(Host.Run("Reverse").Succeeded);
            Assert.Equal(1, UNO.TurnManager.Instance.turnDirection);
        }

        [Fact]
        public void SkipPlayerEndsTheIdleSeatsNextTurnOnceInEachGame()
        {
            // Two games in a row: the skip must act on the seat of the game being played.
            for (int game = 0; game < 2; game++)
            {
                Host.Fresh();
                var top = Game.Player("Top");
                Assert.True(Host.Run("SkipPlayer", "Top").Succeeded);
                Assert.Equal(UNO.PLAYER_STATUS.IDLE, top.status);
                // The skipped seat's turn ends at once, and one Skip operation with argument 0 is
                // recorded, with this seat selected.
                top.StartTurn();
                Assert.Equal(UNO.PLAYER_STATUS.END, top.status);
                Assert.Equal(new[] { (UNO.Player.Operaton.Skip, 0) }, UNO.GameRuleController.Instance.operations);
                Assert.Same(top, UNO.ActionManager.Instance.selectPlayer);
                top.updateStatus(UNO.PLAYER_STATUS.IDLE);
                // The skip is spent: the next turn plays normally and no second operation is
                // added.
                top.StartTurn();
                Assert.Equal(UNO.PLAYER_STATUS.PLAYING, top.status);
                Assert.Single(UNO.GameRuleController.Instance.operations);
            }
        }

        [Fact]
        public void SkipPlayerFailsUnlessTheSeatIsIdle()
        {
            Host.Fresh();
            var left = Game.Player("Left");
            // The seat is already playing, so the skip fails.
            left.updateStatus(UNO.PLAYER_STATUS.PLAYING);
            Assert.Equal(EffectResult.Failure, Host.Run("SkipPlayer", "Left").Result);
            left.updateStatus(UNO.PLAYER_STATUS.IDLE);
            left.StartTurn();
            // The failed skip left nothing pending: the later turn plays and no operation is
            // recorded.
            Assert.Equal(UNO.PLAYER_STATUS.PLAYING, left.status);
            Assert.Empty(UNO.GameRuleController.Instance.operations);
        }

        [Fact]
        public void TheTurnPassesEveryTwoSecondsInTheTurnDirectionAndASkippedSeatLosesItsTurn()
        {
            Host.Fresh();
            var top = Game.Player("Top");
            Assert.True(Host.Run("SkipPlayer", "Top").Succeeded);
            // 120 frames are two seconds at 60 frames a second, enough for the turn to pass once
            // and reach the skipped top seat.
            Host.Frames(120);
            Assert.Same(top, UNO.TurnManager.Instance.current);
            Assert.Equal(UNO.PLAYER_STATUS.END, top.status);
            Assert.Equal(new[] { (UNO.Player.Operaton.Skip, 0) }, UNO.GameRuleController.Instance.operations);
            Host.Frames(120);
            // In the starting direction the turn passes from Top to Right.
            Assert.Equal((UNO.PLAYER_STATUS.IDLE, UNO.PLAYER_STATUS.PLAYING), (top.status, Game.Player("Right").status));
            Assert.True(Host.Run("Reverse").Succeeded);
            // After the reverse, the turn goes back from Right to Top, which now plays normally
            // because its skip was spent earlier.
            Host.Frames(120);
            Assert.Same(top, UNO.TurnManager.Instance.current);
            Assert.Equal((UNO.PLAYER_STATUS.PLAYING, UNO.PLAYER_STATUS.IDLE), (top.status, Game.Player("Right").status));
            Assert.Single(UNO.GameRuleController.Instance.operations);
        }

        [Fact]
        public void SwapHandExchangesTwoSeatsHandsButNotASeatWithItself()
        {
            Host.Fresh();
            // Drawing three cards first makes the two hands different sizes (ten and seven), so a
            // swap is visible.
            Assert.True(Host.Run("DrawCards", "Left", "Red", "One", "3").Succeeded);
            var bottom = Game.Player("Bottom");
            var left = Game.Player("Left");
            var bottomCards = bottom.cards.ToList();
            var leftCards = left.cards.ToList();
            Assert.True(Host.Run("SwapHand", "Bottom", "Left").Succeeded);
            Assert.Equal(leftCards, bottom.cards);
            Assert.Equal(bottomCards, left.cards);
            // Each moved card's processor reference is reset to its new seat's processor.
            Assert.All(bottom.cards, c => Assert.Same(bottom.processer, c.processer));
            // A seat named as both sides of the swap fails.
            Assert.Equal(EffectResult.Failure, Host.Run("SwapHand", "Right", "Right").Result);
        }

        [Fact]
        public void ShowCardsShowsTheComputerHandsForFiveSeconds()
        {
            Host.Fresh();
            var players = UNO.GameManager.GetInstance().players;
            Assert.True(Host.Run("ShowCards", "Bottom").Succeeded);
            // All four seats are shown while the effect runs.
            Assert.All(players, p => Assert.True(p.cardsShown));
            Assert.Equal(EffectResult.Failure, Host.Run("ShowCards", "Bottom").Result);
            var clock = Stopwatch.StartNew();
            while (CrowdControl.ActionQueue.IsEmpty && clock.Elapsed.TotalSeconds < 8) Thread.Sleep(50);
            Assert.InRange(clock.Elapsed.TotalSeconds, 4, 8);
            // The timer's thread only hands the hide on: it runs in the next frame, on the main thread.
            Assert.True(UNO.CheatManager.Instance.ShowCards);
            Host.Frames(1);
            // After the queued hide runs, only the seat at index 2 still has its cards shown.
            Assert.Equal(new[] { false, false, true, false }, players.Select(p => p.cardsShown));
        }

        [Theory]
        [InlineData("Anything", "Five", "Blue", "Five", true)]
        [InlineData("Red", "Anything", "Red", "Skip", true)]
        [InlineData("Red", "Anything", "Blue", "Skip", false)]
        [InlineData("Red", "Wild", "Blue", "Wild", true)]
        [InlineData("Green", "Joker", "Yellow", "Joker", true)]
        [InlineData("Red", "Five", "Red", "Six", false)]
        [InlineData("Red", "Five", "Blue", "Five", false)]
        public void CardPatternMatchesAGameCard(string color, string value, string cardColor, string cardValue, bool matches)
        {
            Host.Fresh();
            var card = Hand("Bottom", cardColor + " " + cardValue).cards[0];
            // The pattern is compared with a real card taken from a one-card hand: "Anything"
            // matches any colour or value, and a Wild or Joker pattern matches a card of any
            // colour.
            Assert.Equal(matches, new Card(color, value) == card);
        }

        [Theory]
        [InlineData("Yellow", "DrawTwo", UNO.COLORS.yellow, CardID.DrawTwo, UNO.FUNCTIONAL.DRAWTWO)]
        [InlineData("Anything", "Anything", UNO.COLORS.NONE, CardID.None, UNO.FUNCTIONAL.PLAIN)]
        [InlineData("Purple", "One", null, null, null)]
        [InlineData("Red", "drawtwo", null, null, null)]
        public void CardParsesColourAndValueNames(string color, string value, UNO.COLORS? parsedColor, CardID? parsedValue, UNO.FUNCTIONAL? functionality)
        {
            // A null expected colour marks a row whose names should not parse: an unknown colour,
            // or a value whose case differs from the enum name.
            if (parsedColor == null)
            {
                Assert.Throws<ArgumentException>(() => new Card(color, value));
                return;
            }
            var card = new Card(color, value);
            Assert.Equal((parsedColor.Value, parsedValue.Value, functionality.Value), (card.Color, card.Value, card.Functionality));
        }
    }
}
