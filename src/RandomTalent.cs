/*
 * Replaces the current character's talent with a random one, avoiding both the current talent and
 * the current spell. Talents are listed for ClassType.ClassNone rather than for the player's
 * class. The save update, the reload through the private LoadPlayerSaveData method, the ability
 * swap and the look refresh are queued. The popup is enqueued from inside that action, so it joins
 * the queue only once the outer action runs.
 */
namespace TestEffectPack
{
	using ML_CrowdControl.Effects;
	using ML_CrowdControl.Effects.Data;
	using System.Reflection;
    using TestEffectPack;

	[MLCC_EffectData(ID = "randomtalent", Name = "Give Random Talent", Description = "Swap out the players current telent with a new random one!", Price = 150)]
	internal class RandomTalent : MLCC_Effect
	{
		public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
		{

			if (Base.isReady() == false) return WarpWorld.CrowdControl.EffectResult.Retry;

			AbilityType _current_talent = SaveManager.PlayerSaveData.CurrentCharacter.Talent;
			AbilityType _current_spell = SaveManager.PlayerSaveData.CurrentCharacter.Spell;

			int _loop_fail_safe = 0;
			ClassType playerClass = ClassType.ClassNone;
			AbilityType[] availableTalents = CharacterCreator.GetAvailableTalents(playerClass);
			AbilityType newAbility = (availableTalents.Length != 0) ? availableTalents[RNGManager.GetRandomNumber(RngID.Miscellaneous, "GetRandomTalent", 0, availableTalents.Length)] : AbilityType.NONE;
			// At most 50 rerolls are made. If every draw matches the talent or the spell, the last
			// draw is kept even though it matches.
			while (newAbility != AbilityType.NONE && (newAbility == _current_talent || newAbility == _current_spell) && _loop_fail_safe < 50)
			{
				_loop_fail_safe++;
				newAbility = availableTalents[RNGManager.GetRandomNumber(RngID.Miscellaneous, "GetRandomTalent", 0, availableTalents.Length)];
			}

			EffectProcessing.ActionQueue.Enqueue(() =>
			{
				SaveManager.PlayerSaveData.CurrentCharacter.Talent = newAbility;
				MethodInfo method = PlayerManager.GetPlayerController().CharacterClass.GetType().GetMethod("LoadPlayerSaveData", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
				method.Invoke(PlayerManager.GetPlayerController().CharacterClass, new object[0]);

				EffectProcessing.ActionQueue.Enqueue(() =>
				{
					TextPopupManager.DisplayTextDefaultPos(TextPopupType.ControlHint, "Talent Changed", PlayerManager.GetPlayerController(), false, true);
				});
				// CastAbilityType.Talent selects the talent slot, whereas the spell effect uses
				// Secondary and the weapon effect uses Primary.
				PlayerManager.GetPlayerController().CharacterClass.SetAbility(CastAbilityType.Talent, newAbility);
				PlayerManager.GetPlayerController().LookController.InitializeEquipmentLook(SaveManager.PlayerSaveData.CurrentCharacter);
			});

			return WarpWorld.CrowdControl.EffectResult.Success;
		}
	}
}
