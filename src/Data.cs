/*
 * Maps each playable CardID to the UNO.FUNCTIONAL that Card.Replace writes into a game card. It
 * holds the same pairs as Card.Functionalities but has no None entry, so only a card with a
 * concrete value can be written back.
 */
namespace TestEffectPack
{
    public class Data
    {
        public static System.Collections.Generic.Dictionary<CardID, UNO.FUNCTIONAL> CardFunctionalities = new System.Collections.Generic.Dictionary<CardID, UNO.FUNCTIONAL>
        {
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
    }
}
