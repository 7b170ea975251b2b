/*
 * Timed effect that blocks parrying by setting the shared Base.noParry flag; it changes no player
 * state itself. OnStart checks readiness, level, player one and that the stage is not a mausoleum,
 * then probes the player. On foot it retries if the weapon position is frozen; in a plane it
 * retries if the motor speed is 0f. OnStop clears the flag.
 */
using System;
using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
	[MLCC_TimedEffectData(
		ID = "NoParry",
		Name = "Disable Parrying",
		Description = "Prevents the player from parrying for a short time",
		Price = 100U,
		Duration = 30f,
		Morality = Morality.Good)]
	internal class NoParry : MLCC_TimedEffect
	{
		public override EffectResult OnStart(CCEffectInstance effectInstance)
		{
			EffectResult result;
			if (!Base.isReady() || !Base.inLevel() || !Base.P1Ready())
			{
				result = EffectResult.Retry;
			}
			else
			{
				if (Base.isMausoleum())
				{
					result = EffectResult.Retry;
				}
				else
				{
					try
					{
						if (!Base.isPlane())
						{
							LevelPlayerController player = PlayerManager.GetPlayer(PlayerId.PlayerOne) as LevelPlayerController;
							if (player.weaponManager.FreezePosition)
							{
								return EffectResult.Retry;
							}
						}
						else
						{
							PlanePlayerController player = PlayerManager.GetPlayer<PlanePlayerController>(PlayerId.PlayerOne);
							// A plane speed of exactly 0f returns Retry; any nonzero speed lets
							// the flag be set.
							if (player.motor.properties.speed == 0f)
							{
								return EffectResult.Retry;
							}
						}
					}
					catch (Exception)
					{
						return EffectResult.Retry;
					}
					Base.noParry = true;
					result = EffectResult.Success;
				}
			}
			return result;
		}

		public override bool OnStop(CCEffectInstance effectInstance, bool force)
		{
			Base.noParry = false;
			return true;
		}
		public override bool ShouldRun()
		{
			if (!Base.isReady() || !Base.inLevel() || !Base.P1Ready())
			{
				return false;
			}
			return true;
		}
	}
}
