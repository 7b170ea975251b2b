// Stand-in for the brick game's loaded match: the game state in the ordinary game mode, the local game
// and gameplay controllers, the brick controller, and a tower of one base part and three bricks.
using UnityEngine;

namespace Stubs
{
    public static class BrickScene
    {
        public static void Load()
        {
            Tower tower = new GameObject("Tower").AddComponent<Tower>();
            tower._towerParts.Add(new GameObject("Tower base").AddComponent<TowerPart>());
            for (int i = 0; i < 3; i++) tower._towerParts.Add(new GameObject("Brick").AddComponent<Brick>());
            BrickControl brickControl = new GameObject("BrickControl").AddComponent<BrickControl>();
            LocalGamePlayController play = new GameObject("LocalGamePlayController").AddComponent<LocalGamePlayController>();
            play._brickControl = brickControl;
            play._tower = tower;
            LocalGameController game = new GameObject("LocalGameController").AddComponent<LocalGameController>();
            game._localGamePlayController = play;
            GameStateController state = new GameObject("GameStateController").AddComponent<GameStateController>();
            state._localGameController = game;
            state._gameMode = new GameMode();
        }
    }
}
