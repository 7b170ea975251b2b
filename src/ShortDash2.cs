/*
 * Player-two twin of the short-dash effect. It uses the same reflection read of the motor's
 * properties, the same 1100f check and the same 200f write. It targets PlayerId.PlayerTwo, is
 * gated by Base.P2Ready, and is tracked with Base.shortdash2. OnStop queues the restore to 1100f
 * and clears the flag even if queuing throws.
 */
using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using System;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
	[MLCC_TimedEffectData(
		ID = "ShortDashP2",
		Name = "Short Dash P2",
		Duration = 30f,
		Description = "Decreases the length of the player's dash",
		Price = 45U,
		Categories = new string[]
		{
		"Dashing",
		"Player 2"
		},
		Morality = Morality.Good)]
	internal class ShortDash2 : MLCC_TimedEffect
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
				if (Base.isPlane())
				{
					result = EffectResult.Retry;
				}
				else
				{
					try
					{
						LevelPlayerController player = PlayerManager.GetPlayer(PlayerId.PlayerTwo) as LevelPlayerController;
						if (player.weaponManager.FreezePosition)
						{
							result = EffectResult.Retry;
							return result;
						}
						var field = player.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
						LevelPlayerMotor.Properties prop = (LevelPlayerMotor.Properties)field.GetValue(player.motor);
						// Any dashSpeed other than exactly 1100f, including this effect's own
						// 200f, returns Retry.
						if (prop.dashSpeed != 1100f)
						{
							result = EffectResult.Retry;
							return result;
						}
						PatchA.ActionQueue.Enqueue(delegate
						{
							prop.dashSpeed = 200f;
						});
					}
					catch (Exception)
					{
						result = EffectResult.Retry;
						return result;
					}
					Base.shortdash2 = true;
					result = EffectResult.Success;
				}
			}
			return result;
		}

		public override bool OnStop(CCEffectInstance effectInstance, bool force)
		{
			try
			{
				PatchA.ActionQueue.Enqueue(delegate
				{
					LevelPlayerController player = PlayerManager.GetPlayer(PlayerId.PlayerTwo) as LevelPlayerController;
					// The player and field are resolved when the delegate runs, so the restore
					// targets whatever player-two controller exists at that time.
					var field = player.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
					LevelPlayerMotor.Properties properties = (LevelPlayerMotor.Properties)field.GetValue(player.motor);
					properties.dashSpeed = 1100f;
				});
			}
			catch (Exception)
			{
				// Returns true either way, and the flag is cleared on both paths.
				Base.shortdash2 = false;
				return true;
			}

			Base.shortdash2 = false;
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
				if (Base.isPlane())
				{
					result = false;
				}
				else
				{
					result = true;
				}
			}
			return result;
		}
	}
}
