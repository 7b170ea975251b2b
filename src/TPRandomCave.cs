/*
 * A Crowd Control effect that queues a teleport to one of six fixed coordinate triples, picked at
 * random when the queued action runs, plus a HUD message naming the viewer.
 */
using ML_CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using static TestEffectPack.Base;
using ML_CrowdControl.Effects.Enums;
using ML_CrowdControl.Networking;
using MelonLoader;
using System;
using System.Timers;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "tprandomcave", Name = "Teleport to Random Cave", Price = 50, Morality = Morality.Good, Description = "Teleport the player to a random cave", Categories = new[] { "Teleport" })]
    class TPRandomCave : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            // Return Retry until the mod reports ready.
            if (!isReady())
            {
                return EffectResult.Retry;
            }

            try
            {
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    // The array is rebuilt on each run. Every entry is an "x y z" string that is
                    // appended after "goto ".
                    var caveArray = new string[] { "94 84 656", "-170 55 1027", "-896 61 -5", "597 70 944", "764 82 112", "485 73 -635" };

                    // rnd.Next(6) yields 0 to 5, so any entry can be picked. For example, a result
                    // of 2 sends "goto -896 61 -5".
                    debugConsole.HandleConsoleInput("goto " + caveArray[rnd.Next(caveArray.Length)]);
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " teleported you to a random cave!");
                });
            }
            catch (Exception)
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }
}
