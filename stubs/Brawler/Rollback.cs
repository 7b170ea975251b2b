// Stand-in for the brawler game's rollback simulation (RCG.Rollback, Tools.BinaryRollback): the driver that
// runs one simulation tick a frame on the message list and the player, and the number of the current tick.
using CC;
using RCG.UI.Screens.Widgets;
using Tools.BinaryRollback;
using UnityEngine;

namespace Tools.BinaryRollback
{
    /// <summary>One simulation tick, by its number.</summary>
    public struct SimulationIteration
    {
        public int frame;

        public SimulationIteration(int frame) { this.frame = frame; }
    }
}

namespace RCG.Rollback
{
    public class RCGRollback : MonoBehaviour
    {
        internal static SimulationIteration m_iterator;

        void Update()
        {
            m_iterator = new SimulationIteration(m_iterator.frame + 1);
            foreach (UI_HonkrList list in FindObjectsOfType<UI_HonkrList>()) list.UpdateSimulation(m_iterator);
            foreach (PlayerCharacter player in FindObjectsOfType<PlayerCharacter>()) player.UpdateSimulation(m_iterator);
        }
    }
}
