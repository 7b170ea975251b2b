/*
 * Wraps an UNO card as a color, a CardID value and the matching UNO.FUNCTIONAL, built from raw
 * values, from a game card or from effect parameter strings. The == operators decide whether a
 * wrapped card matches another, with NONE color and CardID.None acting as wildcards. Replace
 * writes a wrapped card back into a live game card. Every constructor looks up Functionalities, so
 * its value must be a key there.
 */
using System;
using System.Collections.Generic;

namespace TestEffectPack
{
    public class Card
    {
        /// <summary>
        /// Includes None, mapped to PLAIN, so a wildcard card built from "Anything" still gets a
        /// functionality; Data.CardFunctionalities lacks that entry.
        /// </summary>
        public static Dictionary<CardID, UNO.FUNCTIONAL> Functionalities = new Dictionary<CardID, UNO.FUNCTIONAL>
        {
            { CardID.None, UNO.FUNCTIONAL.PLAIN },
            { CardID.Zero, UNO.FUNCTIONAL.SCORE_ZERO },
            { CardID.One, UNO.FUNCTIONAL.PLAIN },
            { CardID.Two, UNO.FUNCTIONAL.PLAIN },
            { CardID.Three, UNO.FUNCTIONAL.PLAIN },
            { CardID.Four, UNO.FUNCTIONAL.PLAIN },
            { CardID.Five, UNO.FUNCTIONAL.PLAIN },
            { CardID.Six, UNO.FUNCTIONAL.PLAIN },
            { CardID.Seven, UNO.FUNCTIONAL.FORTUNE_TELLER },
            { CardID.Eight, UNO.FUNCTIONAL.PLAIN },
            { CardID.Nine, UNO.FUNCTIONAL.PLAIN },
            { CardID.Skip, UNO.FUNCTIONAL.SKIP },
            { CardID.Reverse, UNO.FUNCTIONAL.REVERSE },
            { CardID.DrawTwo, UNO.FUNCTIONAL.DRAWTWO },
            { CardID.Wild, UNO.FUNCTIONAL.WILD },
            { CardID.Joker, UNO.FUNCTIONAL.JOKER }
        };
        #region Properties
        public UNO.COLORS Color { get; private set; }
        public CardID Value { get; private set; }
        public UNO.FUNCTIONAL Functionality { get; private set; }
        #endregion
        /// <summary>
        /// Color comes from Rand.Next(0, 4), underlying values 0 to 3, and value from Rand.Next(1,
        /// 15), One through Joker; max is exclusive, so Zero and None are never drawn.
        /// </summary>
        public static Card GetRandom() => new Card((UNO.COLORS)Rand.Next(0, 4), (CardID)Rand.Next(1, 15));
        #region Constructors

        public Card(UNO.COLORS color, CardID value)
        {
            Color = color;
            Value = value;
            Functionality = Functionalities[Value];
        }

        public Card(UNO.Card unoCard)
        {
            Color = unoCard.Def.Color;
            // The byte is cast straight to CardID; a value other than 0–14 or 255 has no
            // Functionalities key, and the lookup throws KeyNotFoundException.
            Value = (CardID)unoCard.Def.Value;
            Functionality = Functionalities[Value];
        }

        public Card(string color, string value)
        {
            if (string.Equals(color, "Anything"))
                Color = UNO.COLORS.NONE;
            else
                Color = (UNO.COLORS)Enum.Parse(typeof(UNO.COLORS), color.ToLower());

            if (string.Equals(value, "Anything"))
                Value = CardID.None;
            else
                Value = (CardID)Enum.Parse(typeof(CardID), value);
            Functionality = Functionalities[Value];
        }

        #endregion

        #region Operators
        public static bool operator ==(Card card1, UNO.Card card2)
        {
            // Converts the game card and logs each comparison through LogError before handing off
            // to the Card–Card operator.
            var card = new Card(card2.Def.Color, (CardID)card2.Def.Value);
            WarpWorld.CrowdControl.CrowdControl.LogError("COMPARING  " + card1.Color + " " + card1.Value + " TO " + card.Color + "-" + card.Value);
            return card1 == card;
        }

        public static bool operator !=(Card card1, UNO.Card card2) => !(card1 == card2);

        public static bool operator ==(Card card1, Card card2)
        {
            // Look for wild cards.
            // If the value in both cards is wild then they are equal
            if (card1.Value == CardID.Wild && card2.Value == CardID.Wild)
                return true;
            if (card1.Value == CardID.Joker && card2.Value == CardID.Joker)
                return true;
            // If the value of either cards is wild or the value of card 1
            // is equal to the value of card 2 then we  good
            if (card1.Color != card2.Color && card1.Color != UNO.COLORS.NONE && card2.Color != UNO.COLORS.NONE)
                return false;
            // Example: a Red Seven against a Blue Seven fails the color test above; a NONE Seven
            // against a Blue Seven passes it, and passes here since both values are Seven.
            if (card1.Value != card2.Value && card1.Value != CardID.None && card2.Value != CardID.None)
                return false;
            return true;
        }

        public static bool operator !=(Card card1, Card card2) => !(card1 == card2);
        #endregion

        public void Replace(UNO.Card gameCard)
        {
            gameCard.Def.Color = Color;
            gameCard.Def.Value = Convert.ToByte(Value);
            // Value must not be None here, because Data.CardFunctionalities has no None key;
            // UpdateSurface runs only after all three Def fields are written.
            gameCard.Def.Functional = Data.CardFunctionalities[Value];
            gameCard.UpdateSurface();
        }

    }
}
