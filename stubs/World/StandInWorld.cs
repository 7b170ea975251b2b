// The stand-in world: one loaded scene of each of the six games at once, so any effect of the pack can
// be triggered, and the frame that the engine and the mod loader run: the engine step (Awake/Start once,
// Update on each live behaviour, where the pack's Harmony prefixes fire), then the framework's update.
using UnityEngine;
using WarpWorld.CrowdControl;

namespace Stubs
{
    public static class StandInWorld
    {
        /// <summary>Unloads whatever is loaded and loads each game's scene afresh.</summary>
        public static void Load()
        {
            EngineLoop.Reset();
            CrowdControl.ActionQueue.Clear();
            CardScene.Load();
            BrickScene.Load();
            RunAndGunScene.Load();
            RogueliteScene.Load();
            SurvivalScene.Load();
            BrawlerScene.Load();
        }

        /// <summary>One frame of 1/60 s of game time.</summary>
        public static void Frame()
        {
            EngineLoop.Step();
            CrowdControl.instance?.Update(Time.deltaTime);
        }
    }
}
