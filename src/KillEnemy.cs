/*
 * Kills one randomly chosen living non-boss enemy. Candidates are gathered the same way as for
 * killing all enemies: from the enemy manager's private summoned list, reached by reflection, and
 * from the current room's spawn controllers. The kill runs immediately rather than through the
 * action queue.
 */
namespace TestEffectPack
{
	using ML_CrowdControl.Effects;
	using ML_CrowdControl.Effects.Data;
	using System;
	using System.Collections.Generic;
	using System.Reflection;

	[MLCC_EffectData(ID = "killenemy", Name = "Kill Random Enemy", Description = "Kill a random enemy in the current room!", Morality = Morality.Good, Price = 25, Categories = new string[1] { "Enemies" })]
	internal class KillEnemy : MLCC_Effect
	{		
		public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
		{
			if (Base.isReady() == false) return WarpWorld.CrowdControl.EffectResult.Retry;
			// With no active enemies at all the request is retried. If enemies are active but none
			// pass the filter, the request fails further down.
			if (EnemyManager.NumActiveEnemies + EnemyManager.NumActiveSummonedEnemies == 0) return WarpWorld.CrowdControl.EffectResult.Retry;

			PropertyInfo prop = typeof(EnemyManager).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic);
			EnemyManager _enemymanager = (EnemyManager)prop.GetValue(null);
			List<EnemyController> list = new List<EnemyController>();
			FieldInfo _summonedList = _enemymanager.GetType().GetField("m_summonedEnemyList", BindingFlags.Instance | BindingFlags.NonPublic);
			List<EnemyController> _slist = (List<EnemyController>)_summonedList.GetValue(_enemymanager);
			foreach (EnemyController item in _slist)
			{
                if (item && !item.IsDead && !item.IsBoss)
                {
                    list.Add(item);
                }
            }

			BaseRoom currentPlayerRoom = PlayerManager.GetCurrentPlayerRoom();
			// If the player has no current room, only summoned enemies are candidates.
			if (currentPlayerRoom)
			{
				EnemySpawnController[] enemySpawnControllers = currentPlayerRoom.SpawnControllerManager.EnemySpawnControllers;
				for (int i = 0; i < enemySpawnControllers.Length; i++)
				{
					EnemyController enemyInstance = enemySpawnControllers[i].EnemyInstance;
					if (enemyInstance && !enemyInstance.IsDead && !enemyInstance.IsBoss)
					{
						list.Add(enemyInstance);
					}
				}
			}

			// This guard is needed because Random.Next(0) returns 0, and list[0] would throw on an
			// empty list.
			if (list.Count == 0)
			{
				return WarpWorld.CrowdControl.EffectResult.Failure;
			}

			// Next(Count) yields 0 to Count-1, so with three candidates each of index 0, 1 or 2 is
			// equally likely. A new System.Random is created per call, separate from the game's
			// RNGManager.
			System.Random rng = new System.Random();
            int _random = rng.Next(list.Count);
            EnemyController enemy = list[_random];
			enemy.KillCharacter(PlayerManager.GetPlayerController().gameObject);
				
			return WarpWorld.CrowdControl.EffectResult.Success;
		}
	}
}
