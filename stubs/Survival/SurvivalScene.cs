// Stand-in scene of the survival game: builds the objects the pack patches or reads.
using TheForest;
using TheForest.Items.Inventory;
using TheForest.Utils;
using UnityEngine;

namespace Stubs
{
    public static class SurvivalScene
    {
        /// <summary>The player (character, inventory, stats, animator, held weapon, camera), the console, the atmosphere, the enemies and the HUD, with the game's statics at their start values.</summary>
        public static void Load()
        {
            Cheats.DebugConsole = false;
            GameSetup.Difficulty = GameSetup.DifficultyModes.Normal;
            PlayerPreferences.Fov = 65f;
            PlayerPreferences.UseCrouchToggle = false;

            GameObject player = new GameObject("Player");
            player.AddComponent<FirstPersonCharacter>();
            player.AddComponent<PlayerInventory>();
            player.AddComponent<PlayerStats>();
            player.AddComponent<playerAnimatorControl>();
            player.AddComponent<weaponInfo>();
            GameObject head = new GameObject("PlayerCamera");
            head.AddComponent<Camera>();
            head.AddComponent<camFollowHead>();
            new GameObject("DebugConsole").AddComponent<DebugConsole>();
            new GameObject("Atmosphere").AddComponent<TheForestAtmosphere>();
            new GameObject("MutantController").AddComponent<mutantController>();
            new GameObject("HUD").AddComponent<HudGui>();
        }
    }
}
