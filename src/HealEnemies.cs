/*
 * Fully restores the health of every living non-boss enemy it can reach. It reads EnemyManager's
 * non-public Instance property and summoned-enemy list through reflection and resets each
 * qualifying summoned enemy. It then does the same for each enemy held by the current room's spawn
 * controllers. Unlike most of these effects, the resets run immediately during the trigger call;
 * only the popup is queued.
 */
using System;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using System.Collections.Generic;
using ML_CrowdControl;
using System.Reflection;
using UnityEngine;

namespace TestEffectPack
{
    [MLCC_EffectData (
        ID = "healenemies",
        Name = "Heal All Enemies",
        Categories = new string[] { "Enemies"},
        Description = "Fully heal all enemies in the current room!",
        Morality = ML_CrowdControl.Effects.Data.Morality.Bad,
        Price = 150
    )]
    class HealEnemies : MLCC_Effect
    {
        public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return WarpWorld.CrowdControl.EffectResult.Retry;
            // Retry when the manager's counts show no active or summoned enemies at all.
            if (EnemyManager.NumActiveEnemies + EnemyManager.NumActiveSummonedEnemies == 0) return WarpWorld.CrowdControl.EffectResult.Retry;

            // Both members are non-public, so they are fetched through reflection on every
            // trigger.
            PropertyInfo pInfo = typeof(EnemyManager).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static);
            EnemyManager enemyManager = (EnemyManager)pInfo.GetValue(null);
            List<EnemyController> list = new List<EnemyController>();
            bool didAny = false;
            var field = enemyManager.GetType().GetField("m_summonedEnemyList", BindingFlags.NonPublic | BindingFlags.Instance);
            List<EnemyController> activeEnemies = (List<EnemyController>)field.GetValue(enemyManager);
            
            foreach (EnemyController obj in activeEnemies)
            {
                // Skips missing entries, dead enemies and bosses. An enemy found in both lists is
                // simply reset twice.
                if (obj && !obj.IsDead && !obj.IsBoss)
                {
                    obj.ResetHealth();
                    didAny = true;
                }
            }

            BaseRoom baseRoom = PlayerManager.GetCurrentPlayerRoom();
            // Without a current room, only the summoned list is considered.
            if (baseRoom)
            {
                foreach (EnemySpawnController enemySpawnController in baseRoom.SpawnControllerManager.EnemySpawnControllers)
                {
                    EnemyController enemyInstance = enemySpawnController.EnemyInstance;
                    if (enemyInstance && !enemyInstance.IsDead && !enemyInstance.IsBoss)
                    {
                        enemyInstance.ResetHealth();
                        didAny = true;
                    }
                }
            }

            // Failure when nothing qualified, for example a room whose only living enemy is a
            // boss; in that case no popup is queued.
            if (!didAny) return WarpWorld.CrowdControl.EffectResult.Failure;

            EffectProcessing.ActionQueue.Enqueue(new Action(delegate ()
            {
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.DIALOGUE_THOUGHT, "Enemies Healed", PlayerManager.GetPlayerController(), false, true);

            }));
            return WarpWorld.CrowdControl.EffectResult.Success;

        }
    }
}
