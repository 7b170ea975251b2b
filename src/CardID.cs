/*
 * Values 0–14 match the byte stored in a game card's definition; None, 255, marks a wildcard
 * value.
 */
namespace TestEffectPack
{
    public enum CardID
    {
        None = 255,
        Zero = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5,
        Six = 6,
        Seven = 7,
        Eight = 8,
        Nine = 9,
        Skip = 10,
        Reverse = 11,
        DrawTwo = 12,
        Wild = 13,
        Joker = 14
    }
}
