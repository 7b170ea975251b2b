/*
 * Kills the player character in response to a crowd effect request, returning Retry while the game
 * is not ready or while Base.invin is set, and performing the kill later through the shared action
 * queue.
 */
namespace TestEffectPack
{
	using ML_CrowdControl.Effects;
	using ML_CrowdControl.Effects.Data;
    using TestEffectPack;

	[MLCC_EffectData(ID = "kill", Name = "Kill Player", Description = "End the current lineage and kill the player!", Morality = Morality.Bad, Price = 1000, Categories = new string[1] { "Health" })]
	internal class Kill : MLCC_Effect
	{
		
		public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
		{
			
			if (Base.isReady() == false) return WarpWorld.CrowdControl.EffectResult.Retry;
			if (Base.invin == true) return WarpWorld.CrowdControl.EffectResult.Retry;

			// The kill itself is queued, so Success is reported before the player has actually
			// died.
			EffectProcessing.ActionQueue.Enqueue(() =>
			{
				
				PlayerController playerController = PlayerManager.GetPlayerController();
				playerController.KillCharacter(PlayerManager.GetPlayer());
			});
			return WarpWorld.CrowdControl.EffectResult.Success;
		}
	}
}
