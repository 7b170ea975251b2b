/*
 * Static bridge between the effects and the running UNO game: it resolves a seat name to a Player
 * through GameManager, then draws, removes, replaces or reveals cards, reverses turn order, swaps
 * hands and schedules skips. Public operations return false instead of acting when their
 * precondition fails, which the effects turn into Failure. Card matching uses the wildcard-aware
 * Card == UNO.Card operator. Skips are kept as one cached delegate per seat so they can be
 * unsubscribed after firing.
 */
using System.Collections.Generic;
using System.Timers;
using UNO;
using UnityEngine;
using System;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    public class Game
    {
        #region Private Fields
        /// <summary>
        /// Hand size limit checked by DrawCardFromDeck; a draw may not bring the hand to this
        /// count.
        /// </summary>
        static int MaxCards = 30;
        /// <summary>
        /// Indexed by player.Index, one slot per seat; the cached delegate is the same instance
        /// added to and later removed from onStartTurn.
        /// </summary>
        static Player.StartTurnProcess[] skipEvents = new Player.StartTurnProcess[4];
        static Player.StartTurnProcess[] draw2Events = new Player.StartTurnProcess[4];
        static Player.StartTurnProcess[] draw4Events = new Player.StartTurnProcess[4];
        #endregion

        #region Player Exposing
        public static Player Player(string name)
        {
            // Unknown names fall back to South, the same seat as "Bottom".
            PlayerTarget target = PlayerTarget.South;
            switch (name)
            {
                case "Bottom": target = PlayerTarget.South; break;
                case "Right": target = PlayerTarget.East; break;
                case "Top": target = PlayerTarget.North; break;
                case "Left": target = PlayerTarget.West; break;
            }

            return Player(target);
        }

        public static Player Player(PlayerTarget target)
        {
            // The enum's declaration order gives the array index: North 0, East 1, South 2, West
            // 3.
            return GameManager.GetInstance().players[Convert.ToByte(target)];
        }

        public static void UpdatePlayer(Player player, PlayerTarget target)
        {
            GameManager.GetInstance().players[Convert.ToByte(target)] = player;
        }
        #endregion

        #region Drawing Cards

        public static bool DrawCardFromDeck(string side, Card card, int amount = 1)
        {
            var player = Player(side);

            // Example: 25 cards plus 5 gives 30, which is refused; 24 plus 5 is allowed.
            if (player.cards.Count + amount >= MaxCards)
                return false;

            for (int i = 0; i < amount; i++)
            {
                CheatManager.Instance.DrawOneCard(player);
                // The newly drawn card is taken to be the last in the list and is rewritten in
                // place with the requested color and value.
                ReplaceCardAtIndex(player, card, player.cards.Count - 1);
            }
            player.UpdateCardsPosition();
            return true;
        }
        #endregion

        #region Removing Cards

        static void DeletePlayerCard(Player player, int index)
        {
            DeletePlayerCard(player, player.cards[index]);
        }

        /// <summary>
        /// Unselects the card if it is the current one, then detaches it from the hand list and its
        /// processer before destroying it and repositioning the rest.
        /// </summary>
        static void DeletePlayerCard(Player player, UNO.Card card)
        {
            if (player.currentCard == card)
            {
                card.unselectMe(true);
            }
            player.cards.Remove(card);
            card.processer.RemoveCard(card);
            card.Destroy();
            player.UpdateCardsPosition();
        }

        public static bool RemoveRandomCards(Player player, int count = 1)
        {
            // Needs at least two cards; the loop also stops early if the hand empties. Example: 5
            // cards and count 3 leave 2.
            if (player.cards.Count < 2)
                return false;
            for (int i = 0; i < count && player.cards.Count > 0; i++)
                DeletePlayerCard(player, Rand.Next(0, player.cards.Count));
            return true;
        }

        public static bool RemoveCardsOfType(string side, Card cardToRemove, int count = 1)
        {
            var player = Player(side);
            // Matches are collected first because deleting from player.cards inside the foreach
            // would throw InvalidOperationException.
            var cards = new List<UNO.Card>();
            foreach (UNO.Card card in player.cards)
            {
                if (cardToRemove == card)
                    cards.Add(card);
            }
            // Fails without removing anything when fewer cards match than requested.
            if (cards.Count < count)
                return false;
            for (int i = 0; i < count; i++)
            {
                var index = Rand.Next(0, cards.Count);
                DeletePlayerCard(player, cards[index]);
                // Dropping the chosen entry keeps the next random pick from landing on a card
                // already deleted.
                cards.RemoveAt(index);
            }
            player.UpdateCardsPosition();
            return true;
        }

        public static bool RemoveCardAtIndex(Player player, int index)
        {
            // Converts the 1-based position to a list index; position 1 is the first card.
            index--;
            if (index < 0 || player.cards.Count <= index)
                return false;
            DeletePlayerCard(player, index);
            return true;
        }


        #endregion

        #region Uno
        public static bool SetForUno(string side)
        {
            var player = Player(side);
            // Removing count-1 cards leaves exactly one; a one-card hand fails the two-card check
            // in RemoveRandomCards, so Uno is not called.
            var removedCards = RemoveRandomCards(player, player.cards.Count - 1);
            if (removedCards)
                player.CallUno();
            return removedCards;
        }

        #endregion

        #region Replacing Cards

        public static bool ReplaceRandomCards(Player player, Card newCard, int count = 1)
        {
            // Requiring count no larger than the hand lets the retry loop below find enough
            // distinct indexes.
            if (player.cards.Count < count)
                return false;

            var replaceIndex = new List<int>();
            for (int i = 0; i < count && player.cards.Count > 0; i++)
            {
                var index = Rand.Next(0, player.cards.Count);
                // A repeated index undoes the increment so the pick is retried; each card is
                // replaced at most once.
                if (replaceIndex.Contains(index))
                    i--;
                else
                {
                    newCard.Replace(player.cards[index]);
                    replaceIndex.Add(index);
                }
            }
            return true;
        }

        public static bool ReplaceCardsOfType(string side, Card oldCard, Card newCard, int count = 1)
        {
            var player = Player(side);
            var cards = new List<UNO.Card>();
            foreach (UNO.Card card in player.cards)
            {
                if (oldCard == card)
                    cards.Add(card);
            }

            if (cards.Count < count)
                return false;
            for (int i = 0; i < count; i++)
            {
                var index = Rand.Next(0, cards.Count);
                // Replace rewrites the matched game card in place, so the hand list itself is
                // unchanged.
                newCard.Replace(cards[index]);
                cards.RemoveAt(index);
            }
            return true;
        }

        public static bool ReplaceCardAtIndex(Player player, Card card, int index)
        {
            // Takes a 0-based index, unlike RemoveCardAtIndex.
            if (index < 0 || player.cards.Count <= index)
                return false;

            card.Replace(player.cards[index]);
            return true;
        }

        public static bool ReplaceAllPlayerCards(Player player)
        {
            foreach (UNO.Card card in player.cards)
            {
                // Each card is rewritten in place rather than removed, so enumerating the hand
                // meanwhile is allowed.
                Card.GetRandom().Replace(card);
            }
            return true;
        }
        #endregion

        #region Forced Draw Cards
        public static bool DrawTwoCards(Player player)
        {
            player.updateStatus(PLAYER_STATUS.DRAWING_TWO);
            player.PunishDrawCards();
            return true;
        }

        #endregion
        #region Personal State
        static bool SwitchPlayerState(Player player, string newState)
        {
            // Returns false without switching when the player is already in the named state.
            if (string.Equals(newState, player.GetCurrentStateName()))
                return false;

            player.SwitchPlayerState(newState);
            return true;
        }
        #endregion

        #region ReverseTurnOrder
        public static bool Reverse()
        {
            // Flips the sign of turnDirection, then calls TurnManager's own reverse step.
            TurnManager.Instance.turnDirection = -1 * TurnManager.Instance.turnDirection;
            TurnManager.Instance.reverseTurnDirection();
            return true;
        }
        #endregion

        #region HandSwap


        static Deck_Enum GetDeck(string name)
        {
            switch (name)
            {
                case "Bottom": return Deck_Enum.PLAYER_3;
                case "Right": return Deck_Enum.PLAYER_2;
                case "Left": return Deck_Enum.PLAYER_4;
                // Top and any unknown name fall through to PLAYER_1.
                default: return Deck_Enum.PLAYER_1;
            }
        }

        public static bool SwapHand(string source, string target)
        {
            var sourceDeck = GetDeck(source);
            var targetDeck = GetDeck(target);
            // Swapping a seat with itself fails.
            if (sourceDeck == targetDeck)
                return false;
            var player = Player(source);
            player.SwapHand(targetDeck);
            return true;
        }
        #endregion
        #region Skip Turn

        public static bool SkipPlayer(string target)
        {
            var player = Player(target);

            if (skipEvents[player.Index] == null)
            {
                // Created on first use even when the check below then fails, and reused afterwards
                // so -= removes the exact delegate that += added.
                skipEvents[player.Index] = delegate (Player seat) { SkipStartOfTurn(seat, true); };
            }
            // The skip is only scheduled for an IDLE player; it takes effect at the start of that
            // player's next turn.
            if (player.status != PLAYER_STATUS.IDLE)
            {
                return false;
            }

            player.onStartTurn += skipEvents[player.Index];
            return true;
        }

        static void SkipStartOfTurn(Player player, bool eventCall)
        {
            // Returning here leaves the handler subscribed, so the skip is tried again at the
            // seat's next turn start.
            if (player.status == PLAYER_STATUS.END || player.status == PLAYER_STATUS.DRAWING_TWO || player.status == PLAYER_STATUS.CALL_UNO)
            {
                return;
            }
            player.ShowSkipEffect();
            player.ForceEndTurn();
            player.updateStatus(PLAYER_STATUS.END);
            TurnManager.Instance.UpdateTurnStatus(TurnStatusType.Undetermined);
            ActionManager.Instance.updateSelectPlayer(player);
            GameRuleController.Instance.UpdatePlayerOperation(UNO.Player.Operaton.Skip, player.Index);
            if (eventCall)
            {
                // Unsubscribing makes the skip fire once per SkipPlayer call.
                player.onStartTurn -= skipEvents[player.Index];
            }
        }
        #endregion

        #region Show Cards

        public static bool ShowCards()
        {
            // The ShowCards flag blocks a second reveal while one is active.
            if (CheatManager.Instance.ShowCards)
                return false;
            CheatManager.Instance.ShowAICards();
            CheatManager.Instance.ShowCards = true;
            var timer = new Timer();
            // System.Timers.Timer raises Elapsed on a thread-pool thread, not Unity's main thread,
            // so the hide is handed to the framework's queue, which runs it on the main thread.
            // Stopping here makes it fire once.
            timer.Elapsed += delegate
            {
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    CheatManager.Instance.HideAICards();
                    CheatManager.Instance.ShowCards = false;
                });
                timer.Stop();
            };
            // 5000 ms: AI cards stay visible for five seconds.
            timer.Interval = 5000;
            timer.Start();
            return true;
        }
        #endregion
    }
    /// <summary>
    /// Order matters: Game.Player converts these to byte indexes into the players array; All is 4.
    /// </summary>
    public enum PlayerTarget { North, East, South, West, All }
}
