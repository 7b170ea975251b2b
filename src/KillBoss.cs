/*
 * Kills every living boss among the summoned enemies and the enemies held by the current room's
 * spawn controllers. Like HealEnemies, it reads EnemyManager's non-public Instance property and
 * summoned-enemy list through reflection, but it kills bosses instead of skipping them. The kills
 * happen immediately in the trigger call, with the player's game object passed as the killer.
 * Nothing is queued, so no popup is shown.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using System.Collections.Generic;
using ML_CrowdControl;
using System.Reflection;
using UnityEngine;

namespace TestEffectPack
{
    [MLCC_EffectData (
        ID = "killboss",
        Name = "Kill Boss",
        Categories = new string[] { "Enemies"},
        Description = "Murder the boss for the player if they are in the boss room!",
        Morality = ML_CrowdControl.Effects.Data.Morality.Good,
        Price = 1000
    )]
    class KillBoss : MLCC_Effect
    {
        public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return WarpWorld.CrowdControl.EffectResult.Retry;
            // Counts all enemies, not just bosses. With only regular enemies present, this check
            // passes and the effect ends in Failure rather than Retry.
            if (EnemyManager.NumActiveEnemies + EnemyManager.NumActiveSummonedEnemies == 0) return WarpWorld.CrowdControl.EffectResult.Retry;

            PropertyInfo pInfo = typeof(EnemyManager).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static);
            EnemyManager enemyManager = (EnemyManager)pInfo.GetValue(null);
            List<EnemyController> list = new List<EnemyController>();
            bool didAny = false;
            var field = enemyManager.GetType().GetField("m_summonedEnemyList", BindingFlags.NonPublic | BindingFlags.Instance);
            List<EnemyController> activeEnemies = (List<EnemyController>)field.GetValue(enemyManager);
            
            foreach (EnemyController obj in activeEnemies)
            {
                // Only bosses qualify here and below; missing entries and dead bosses are skipped.
                if (obj && !obj.IsDead && obj.IsBoss)
                {
                    obj.KillCharacter(PlayerManager.GetPlayerController().gameObject, true);
                    didAny = true;
                }
            }

            BaseRoom baseRoom = PlayerManager.GetCurrentPlayerRoom();
            // Without a current room, only the summoned list is searched.
            if (baseRoom)
            {
                foreach (EnemySpawnController enemySpawnController in baseRoom.SpawnControllerManager.EnemySpawnControllers)
                {
                    EnemyController enemyInstance = enemySpawnController.EnemyInstance;
                    if (enemyInstance && !enemyInstance.IsDead && enemyInstance.IsBoss)
                    {
                        enemyInstance.KillCharacter(PlayerManager.GetPlayerController().gameObject, true);
                        didAny = true;
                    }
                }
            }

            // Failure when no living boss was found in either list.
            if (!didAny) return WarpWorld.CrowdControl.EffectResult.Failure;
            return WarpWorld.CrowdControl.EffectResult.Success;
        }
    }
}
