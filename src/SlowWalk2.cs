/*
 * Player-two version of the slow-walk effect. It uses PlayerId.PlayerTwo, Base.P2Ready and the
 * Base.slowwalk2 flag, with the same checks and speeds: on foot, moveSpeed 490f to 250f; in a
 * plane, speed 520f to 250f with shrunkSpeed 375f. Unlike the player-one version, OnStop chooses
 * the branch and reads the properties immediately, and only queues the writes. It swallows any
 * exception, clears the flag and returns true.
 */
using System;
using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
	[MLCC_TimedEffectData(
		ID = "SlowWalkP2",
		Name = "Slow Walk P2",
		Duration = 30f,
		Description = "Reduces the player's movement speed",
		Price = 100U,
		Categories = new string[]
		{
		"Player 2",
		"Walking"
		},
		Morality = Morality.Good)]
	internal class SlowWalk2 : MLCC_TimedEffect
	{
		public override EffectResult OnStart(CCEffectInstance effectInstance)
		{
			EffectResult result;
			if (!Base.isReady() || !Base.inLevel() || !Base.P2Ready())
			{
				result = EffectResult.Retry;
			}
			else
			{
				try
				{
					if (!Base.isPlane())
					{
						LevelPlayerController player = PlayerManager.GetPlayer(PlayerId.PlayerTwo) as LevelPlayerController;
						if (player.weaponManager.FreezePosition)
						{
							result = EffectResult.Retry;
							return result;
						}
						var field = player.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
						LevelPlayerMotor.Properties prop = (LevelPlayerMotor.Properties)field.GetValue(player.motor);
						// moveSpeed must be exactly 490f, the value OnStop restores. Anything
						// else, such as 250f from an active slowdown, returns Retry.
						if (prop.moveSpeed != 490f)
						{
							result = EffectResult.Retry;
							return result;
						}
						PatchA.ActionQueue.Enqueue(delegate
						{
							prop.moveSpeed = 250f;
						});
					}
					else
					{
						PlanePlayerController player2 = PlayerManager.GetPlayer<PlanePlayerController>(PlayerId.PlayerTwo);
						PlanePlayerMotor.Properties prop = player2.motor.properties;
						// Plane speed must be exactly 520f for the slowdown to be queued.
						if (prop.speed != 520f)
						{
							result = EffectResult.Retry;
							return result;
						}
						PatchA.ActionQueue.Enqueue(delegate
						{
							prop.speed = 250f;
							prop.shrunkSpeed = 375f;
						});
					}
				}
				catch (Exception)
				{
					result = EffectResult.Retry;
					return result;
				}
				Base.slowwalk2 = true;
				result = EffectResult.Success;
			}
			return result;
		}

		public override bool OnStop(CCEffectInstance effectInstance, bool force)
		{
			try
			{
				// The branch and the properties object are fixed now; only the assignments wait in
				// the queue.
				if (!Base.isPlane())
				{
					LevelPlayerController player = PlayerManager.GetPlayer(PlayerId.PlayerTwo) as LevelPlayerController;
					var field = player.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
					LevelPlayerMotor.Properties prop = (LevelPlayerMotor.Properties)field.GetValue(player.motor);
					PatchA.ActionQueue.Enqueue(delegate
					{
						prop.moveSpeed = 490f;
					});
				}
				else
				{
					PlanePlayerController player = PlayerManager.GetPlayer<PlanePlayerController>(PlayerId.PlayerTwo);
					PlanePlayerMotor.Properties prop = player.motor.properties;
					PatchA.ActionQueue.Enqueue(delegate
					{
						prop.speed = 520f;
						prop.shrunkSpeed = 720f;
					});
				}
			}
			catch (Exception)
			{
			}
			// Reached whether or not the block above threw, because the catch is empty.
			Base.slowwalk2 = false;
			return true;
		}

		public override bool ShouldRun()
		{
			bool result;
			if (!Base.isReady() || !Base.inLevel() || !Base.P2Ready())
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}
	}
}
