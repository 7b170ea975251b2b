/*
 * Removes up to 50 ore from the saved ore total, capping the amount at what the player holds. It
 * then raises the coins-changed event and queues a popup showing the amount taken.
 */
namespace TestEffectPack
{
	using ML_CrowdControl.Effects;
	using ML_CrowdControl.Effects.Data;
    using TestEffectPack;
	
	[MLCC_EffectData(ID = "takeore50", Name = "Take 50 Ore", Description = "Steal 50 Ore from the player!", Morality = Morality.Bad, Price = 35, Categories = new string[1] { "Ore" })]
	internal class OreDown : MLCC_Effect
	{
		public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
		{

			if (Base.isReady() == false) return WarpWorld.CrowdControl.EffectResult.Retry;

			PlayerController playerController = PlayerManager.GetPlayerController();
			int _ore = 50;
			int current_ore = SaveManager.PlayerSaveData.EquipmentOreCollected;
			// With no ore there is nothing to take, so the request is retried later.
			if (current_ore == 0) return WarpWorld.CrowdControl.EffectResult.Retry;
			// Example: holding 30 ore, _ore becomes 30, the total drops to 0, and the popup reads
			// "-30 Ore".
			if (current_ore < _ore) _ore = current_ore;

			// The deduction happens right away; only the popup is queued.
			SaveManager.PlayerSaveData.EquipmentOreCollected -= _ore;
			Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.OnPlayerCoinsChanged, PlayerManager.GetPlayerController(), null);

			EffectProcessing.ActionQueue.Enqueue(() =>
			{
				TextPopupManager.DisplayTextDefaultPos(TextPopupType.BonusHealth, "-" + _ore + " Ore", PlayerManager.GetPlayerController(), false, true);
			});

			return WarpWorld.CrowdControl.EffectResult.Success;
		}
	}
}
