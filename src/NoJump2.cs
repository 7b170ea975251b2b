/*
 * Player-two counterpart of the jump-disabling effect. It runs the same checks and queues
 * motor.DisableJump, but against PlayerId.PlayerTwo and gated by Base.P2Ready. OnStop re-enables
 * player two's jump directly and returns false if that throws. ShouldRun repeats the ready, level,
 * player-two and non-plane checks without a try/catch.
 */
using System;
using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
	[MLCC_TimedEffectData(
		ID = "NoJump2",
		Name = "Disable Jump P2",
		Duration = 5f,
		Description = "Prevents the player from jumping",
		Price = 200U,
		Categories = new string[]
		{
		"Jumping",
		"Player 2"
		},
		Morality = Morality.Good)]
	internal class NoJump2 : MLCC_TimedEffect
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
						// The as-cast yields null for anything that is not a
						// LevelPlayerController. The next member access then throws, and the catch
						// returns Retry.
						LevelPlayerController player = PlayerManager.GetPlayer(PlayerId.PlayerTwo) as LevelPlayerController;
						if (player.weaponManager.FreezePosition)
						{
							result = EffectResult.Retry;
							return result;
						}
						var field = player.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
						LevelPlayerMotor.Properties properties = (LevelPlayerMotor.Properties)field.GetValue(player.motor);
						// Only a jumpPower of exactly -0.755f lets the effect start; any other
						// value returns Retry.
						if (properties.jumpPower != -0.755f)
						{
							result = EffectResult.Retry;
							return result;
						}
						PatchA.ActionQueue.Enqueue(delegate
						{
							player.motor.DisableJump();
						});
					}
					catch (Exception)
					{
						result = EffectResult.Retry;
						return result;
					}
					result = EffectResult.Success;
				}
			}
			return result;
		}

		public override bool OnStop(CCEffectInstance effectInstance, bool force)
		{
			try
			{
				LevelPlayerController levelPlayerController = PlayerManager.GetPlayer(PlayerId.PlayerTwo) as LevelPlayerController;
				// Runs immediately rather than queued, so a throw here makes OnStop return false.
				levelPlayerController.motor.EnableJump();
			}
			catch (Exception)
			{
				return false;
			}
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
