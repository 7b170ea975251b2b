/*
 * Adds 50 ore to the saved ore total and broadcasts the coins-changed event. All of it runs later
 * from the shared action queue, including the two popups. The request is retried while the game is
 * not ready.
 */
namespace TestEffectPack
{
	using ML_CrowdControl.Effects;
	using ML_CrowdControl.Effects.Data;
    using TestEffectPack;

	[MLCC_EffectData(ID = "giveore50", Name = "Give 50 Ore", Description = "Give 50 Ore to the player!", Morality = Morality.Good, Price = 25, Categories = new string[1] { "Ore" })]
	internal class OreUp : MLCC_Effect
	{
		public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
		{

			if (Base.isReady() == false) return WarpWorld.CrowdControl.EffectResult.Retry;

			PlayerController playerController = PlayerManager.GetPlayerController();
			int _ore = 50;
			int current_ore = SaveManager.PlayerSaveData.EquipmentOreCollected;

			// Because the addition is queued, Success is returned before the ore total changes.
			EffectProcessing.ActionQueue.Enqueue(() =>
			{
				TextPopupManager.DisplayTextDefaultPos(TextPopupType.OreCollected, "Gained 50 Ore", PlayerManager.GetPlayerController(), false, true);
				SaveManager.PlayerSaveData.EquipmentOreCollected += _ore;
				Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.OnPlayerCoinsChanged, PlayerManager.GetPlayerController(), null);
				// A second popup shows the amount with a plus sign, mirroring the "-N Ore" popup
				// used when ore is taken.
				TextPopupManager.DisplayTextDefaultPos(TextPopupType.BonusHealth, "+" + _ore + " Ore", PlayerManager.GetPlayerController(), false, true);
			});

			return WarpWorld.CrowdControl.EffectResult.Success;
		}
	}
}
