// Stand-in for the card game (namespace UNO): four seats holding hands of cards, the card definitions,
// the turn manager that passes the turn round the table, the action and rule managers, and the cheat
// manager that draws cards and shows the computer hands.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UNO
{
    public enum COLORS { red, blue, green, yellow, NONE }

    public enum FUNCTIONAL { PLAIN, SCORE_ZERO, FORTUNE_TELLER, SKIP, REVERSE, DRAWTWO, WILD, JOKER }

    public enum PLAYER_STATUS { IDLE, PLAYING, DRAWING_TWO, CALL_UNO, END }

    /// <summary>The seats' decks: PLAYER_1 top, PLAYER_2 right, PLAYER_3 bottom, PLAYER_4 left.</summary>
    public enum Deck_Enum { PLAYER_1, PLAYER_2, PLAYER_3, PLAYER_4 }

    public enum TurnStatusType { Undetermined }

    /// <summary>What a card is: colour, value 0..14 and what it does when played.</summary>
    public class CardDef
    {
        public COLORS Color;
        public byte Value;
        public FUNCTIONAL Functional;
    }

    public class Card : MonoBehaviour
    {
        public CardDef Def = new CardDef();
        /// <summary>The hand layout that holds this card.</summary>
        public HandProcesser processer;

        public void UpdateSurface()
        {
            Console.WriteLine("[card] card now shows " + Def.Color + " " + Def.Value + " (" + Def.Functional + ")");
        }

        public void unselectMe(bool immediately)
        {
            if (processer != null && processer.player.currentCard == this)
                processer.player.currentCard = null;
        }

        public void Destroy()
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    /// <summary>Lays out the cards of one seat's hand.</summary>
    public class HandProcesser
    {
        public Player player;
        public List<Card> cards = new List<Card>();

        public void AddCard(Card card)
        {
            cards.Add(card);
            card.processer = this;
        }

        public void RemoveCard(Card card)
        {
            cards.Remove(card);
            card.processer = null;
        }

        /// <summary>Takes over a whole hand.</summary>
        public void Hold(List<Card> hand)
        {
            cards = new List<Card>(hand);
            foreach (Card card in cards) card.processer = this;
        }
    }

    public class Player : MonoBehaviour
    {
        public enum Operaton { Skip }

        public delegate void StartTurnProcess(Player player);

        /// <summary>Raised when this seat's turn starts.</summary>
        public event StartTurnProcess onStartTurn;

        public int Index;
        public Deck_Enum deck;
        /// <summary>False for the person at the table: computer hands are face down unless shown.</summary>
        public bool ai;
        public bool cardsShown;
        public List<Card> cards = new List<Card>();
        public HandProcesser processer = new HandProcesser();
        public Card currentCard;
        public PLAYER_STATUS status = PLAYER_STATUS.IDLE;
        public bool unoCalled;
        string currentState = "Idle";

        public void UpdateCardsPosition()
        {
            for (int i = 0; i < cards.Count; i++)
                cards[i].transform.localPosition = new Vector3(i, 0f, 0f);
        }

        public void CallUno()
        {
            unoCalled = true;
            Console.WriteLine("[card] " + name + " calls UNO");
        }

        public void updateStatus(PLAYER_STATUS newStatus) { status = newStatus; }

        /// <summary>Draws the two cards of a Draw Two.</summary>
        public void PunishDrawCards()
        {
            for (int i = 0; i < 2; i++) CheatManager.Instance.DrawOneCard(this);
            UpdateCardsPosition();
        }

        public string GetCurrentStateName() { return currentState; }

        public void SwitchPlayerState(string newState) { currentState = newState; }

        /// <summary>Exchanges hands with the seat of that deck.</summary>
        public void SwapHand(Deck_Enum target)
        {
            Player other = Array.Find(GameManager.GetInstance().players, p => p.deck == target);
            List<Card> mine = cards;
            cards = other.cards;
            other.cards = mine;
            processer.Hold(cards);
            other.processer.Hold(other.cards);
            currentCard = other.currentCard = null;
            UpdateCardsPosition();
            other.UpdateCardsPosition();
            Console.WriteLine("[card] " + name + " and " + other.name + " swap hands");
        }

        public void ShowSkipEffect() { Console.WriteLine("[card] " + name + " is skipped"); }

        public void ForceEndTurn()
        {
            if (currentCard != null) currentCard.unselectMe(true);
            status = PLAYER_STATUS.END;
        }

        /// <summary>This seat's turn begins.</summary>
        public void StartTurn()
        {
            status = PLAYER_STATUS.PLAYING;
            Console.WriteLine("[card] " + name + "'s turn");
            onStartTurn?.Invoke(this);
        }
    }

    public class GameManager : MonoBehaviour
    {
        public static GameManager instance;

        /// <summary>Indexed North 0, East 1, South 2, West 3.</summary>
        public Player[] players = new Player[4];

        public static GameManager GetInstance() { return instance; }
    }

    public class CheatManager : MonoBehaviour
    {
        public static CheatManager Instance;

        /// <summary>Set while the computer hands are shown.</summary>
        public bool ShowCards;

        /// <summary>Adds a number card from the draw pile to the end of the hand.</summary>
        public void DrawOneCard(Player player)
        {
            Card card = new GameObject("Card").AddComponent<Card>();
            card.Def.Color = (COLORS)UnityEngine.Random.Range(0, 4);
            card.Def.Value = (byte)UnityEngine.Random.Range(0, 10);
            card.Def.Functional = card.Def.Value == 0 ? FUNCTIONAL.SCORE_ZERO : card.Def.Value == 7 ? FUNCTIONAL.FORTUNE_TELLER : FUNCTIONAL.PLAIN;
            player.cards.Add(card);
            player.processer.AddCard(card);
        }

        public void ShowAICards() { SetAICards(true); }

        public void HideAICards() { SetAICards(false); }

        void SetAICards(bool shown)
        {
            foreach (Player player in GameManager.GetInstance().players)
                if (player.ai) player.cardsShown = shown;
            Console.WriteLine("[card] computer hands " + (shown ? "shown" : "hidden"));
        }
    }

    public class TurnManager : MonoBehaviour
    {
        public static TurnManager Instance;

        /// <summary>1 clockwise, -1 counter-clockwise.</summary>
        public int turnDirection = 1;
        public TurnStatusType turnStatus;
        /// <summary>The seat whose turn it is: none until the first turn passes to Top.</summary>
        public Player current;
        int frames;

        /// <summary>The seats' play, without cards: every 2 s (120 frames) the turn passes to the next seat in turnDirection order.</summary>
        void Update()
        {
            if (++frames < 120) return;
            frames = 0;
            Player[] seats = GameManager.GetInstance().players;
            if (current != null) current.updateStatus(PLAYER_STATUS.IDLE);
            current = seats[current == null ? 0 : (current.Index + turnDirection + seats.Length) % seats.Length];
            current.StartTurn();
        }

        /// <summary>Turns the table's direction arrow to turnDirection.</summary>
        public void reverseTurnDirection()
        {
            Console.WriteLine("[card] turn order now " + (turnDirection > 0 ? "clockwise" : "counter-clockwise"));
        }

        public void UpdateTurnStatus(TurnStatusType status) { turnStatus = status; }
    }

    public class ActionManager : MonoBehaviour
    {
        public static ActionManager Instance;

        public Player selectPlayer;

        public void updateSelectPlayer(Player player) { selectPlayer = player; }
    }

    public class GameRuleController : MonoBehaviour
    {
        public static GameRuleController Instance;

        /// <summary>Every operation the rules were told of: what, and by which seat.</summary>
        public List<(Player.Operaton, int)> operations = new List<(Player.Operaton, int)>();

        public void UpdatePlayerOperation(Player.Operaton operation, int index) { operations.Add((operation, index)); }
    }
}
