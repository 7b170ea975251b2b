/*
 * Kills every living non-boss enemy found in two places: the enemy manager's private
 * summoned-enemy list, read through reflection, and the enemy instances held by the current room's
 * spawn controllers. Unlike the queued effects, these kills happen immediately inside the trigger
 * call. Success is reported only if at least one enemy was killed.
 */
namespace TestEffectPack
{
	using ML_CrowdControl.Effects;
	using ML_CrowdControl.Effects.Data;
	using System.Collections.Generic;
    using System.Reflection;
    using TestEffectPack;

	[MLCC_EffectData(ID = "killallenemies", Name = "Kill all Enemies", Description = "Kill all enemies in the current room!", Morality = Morality.Good, Price = 100, Categories = new string[1] { "Enemies" })]
	internal class KillEnemies : MLCC_Effect
	{
		public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
		{
			if (Base.isReady() == false) return WarpWorld.CrowdControl.EffectResult.Retry;
			// Zero active enemies, summoned ones included, is treated as a passing state, so Retry
			// is returned instead of Failure.
			if (EnemyManager.NumActiveEnemies + EnemyManager.NumActiveSummonedEnemies == 0) return WarpWorld.CrowdControl.EffectResult.Retry;

			// The manager's singleton is non-public, so it is fetched through a static non-public
			// property, and the summoned list through a private instance field.
			PropertyInfo prop = typeof(EnemyManager).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic);
			EnemyManager _enemymanager = (EnemyManager)prop.GetValue(null);
			List<EnemyController> list = new List<EnemyController>();
			bool wasSuccessful = false;
			FieldInfo _summonedList = _enemymanager.GetType().GetField("m_summonedEnemyList", BindingFlags.Instance | BindingFlags.NonPublic);
			List<EnemyController> _slist = (List<EnemyController>)_summonedList.GetValue(_enemymanager);
			foreach (EnemyController item in _slist)
			{
				// The implicit bool check skips null or destroyed entries. Dead enemies and bosses
				// are left alone.
				if (item && !item.IsDead && !item.IsBoss)
				{
					item.KillCharacter(PlayerManager.GetPlayerController().gameObject);
					wasSuccessful = true;
				}
			}

			BaseRoom currentPlayerRoom = PlayerManager.GetCurrentPlayerRoom();
			if (currentPlayerRoom)
			{
				EnemySpawnController[] enemySpawnControllers = currentPlayerRoom.SpawnControllerManager.EnemySpawnControllers;
				for (int i = 0; i < enemySpawnControllers.Length; i++)
				{
					EnemyController enemyInstance = enemySpawnControllers[i].EnemyInstance;
					if (enemyInstance && !enemyInstance.IsDead && !enemyInstance.IsBoss)
					{
						enemyInstance.KillCharacter(PlayerManager.GetPlayerController().gameObject);
						wasSuccessful = true;
					}
				}
			}

			// Failure covers the case where enemies were counted as active but none passed the
			// filters, for example a room holding only a boss.
			if (wasSuccessful == false) return WarpWorld.CrowdControl.EffectResult.Failure;
			return WarpWorld.CrowdControl.EffectResult.Success;
		}
	}
}
