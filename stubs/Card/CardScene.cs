// The card game's scene in the stand-in world: the managers and four seats, each dealt a hand of seven.
using UNO;
using UnityEngine;

namespace Stubs
{
    public static class CardScene
    {
        static readonly string[] seats = { "Top", "Right", "Bottom", "Left" };

        public static void Load()
        {
            GameManager.instance = new GameObject("GameManager").AddComponent<GameManager>();
            CheatManager.Instance = new GameObject("CheatManager").AddComponent<CheatManager>();
            TurnManager.Instance = new GameObject("TurnManager").AddComponent<TurnManager>();
            ActionManager.Instance = new GameObject("ActionManager").AddComponent<ActionManager>();
            GameRuleController.Instance = new GameObject("GameRuleController").AddComponent<GameRuleController>();
            for (int i = 0; i < 4; i++)
            {
                Player player = new GameObject(seats[i]).AddComponent<Player>();
                player.Index = i;
                player.deck = (Deck_Enum)i;
                player.ai = i != 2;
                player.cardsShown = !player.ai;
                player.processer.player = player;
                GameManager.instance.players[i] = player;
                for (int c = 0; c < 7; c++) CheatManager.Instance.DrawOneCard(player);
                player.UpdateCardsPosition();
            }
        }
    }
}
