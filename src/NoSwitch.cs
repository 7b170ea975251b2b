/*
 * Timed effect that blocks weapon switching through the shared Base.noSwitch flag, with no
 * reflection or queued work. OnStart sets the flag only when ready, in a level with player one
 * ready, and the stage is neither ultra nor mausoleum. OnStop clears the flag. ShouldRun checks
 * only readiness, level and player one.
 */
using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
	[MLCC_TimedEffectData(
		ID = "NoSwitch",
		Name = "Disable Weapon Switch",
		Duration = 30f,
		Description = "Prevents the player from swapping weapons",
		Price = 50U,
		Categories = new string[]
		{
		"Weapons"
		},
		Morality = Morality.Good)]
	internal class NoSwitch : MLCC_TimedEffect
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
				if (Base.ultra)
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
						Base.noSwitch = true;
						result = EffectResult.Success;
					}
				}
			}
			return result;
		}

		public override bool OnStop(CCEffectInstance effectInstance, bool force)
		{
			Base.noSwitch = false;
			return true;
		}

		public override bool ShouldRun()
		{
			return Base.isReady() && Base.inLevel() && Base.P1Ready();
		}
	}
}
