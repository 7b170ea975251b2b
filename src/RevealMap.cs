/*
 * Reveals the map in response to a request. Once the game is ready, a queued action sets the
 * visibility of every biome through MapController and shows a "Map Revealed" popup. Success is
 * returned immediately, before the queued action runs.
 */
namespace TestEffectPack
{
	using ML_CrowdControl.Effects;
	using ML_CrowdControl.Effects.Data;
    using TestEffectPack;

	[MLCC_EffectData(ID = "showmap", Name = "Reveal Map", Description = "Reveal the map!", Morality = Morality.Good, Price = 500)]
	internal class RevealMap : MLCC_Effect
	{
		public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
		{
			if (Base.isReady() == false) return WarpWorld.CrowdControl.EffectResult.Retry;

			EffectProcessing.ActionQueue.Enqueue(() =>
			{
				MapController.SetAllBiomeVisibility(true, true, false);
				TextPopupManager.DisplayTextDefaultPos(TextPopupType.ControlHint, "Map Revealed", PlayerManager.GetPlayerController(), false, true);
			});
			return WarpWorld.CrowdControl.EffectResult.Success;
		}
	}
}
