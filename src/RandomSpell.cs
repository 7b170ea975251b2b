/*
 * Replaces the current character's spell with a random one from the spells available to the
 * player's class. The new spell is picked immediately. The save data update, the class reload
 * through a private LoadPlayerSaveData method, the ability swap and the look refresh all run later
 * from the action queue.
 */
namespace TestEffectPack
{
	using ML_CrowdControl.Effects;
	using ML_CrowdControl.Effects.Data;
	using System.Reflection;
    using TestEffectPack;

	[MLCC_EffectData(ID = "randomspell", Name = "Give Random Spell", Description = "Swap out the players current spell with a random one!", Price = 250)]
	internal class RandomSpell : MLCC_Effect
	{
		public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
		{

			if (Base.isReady() == false) return WarpWorld.CrowdControl.EffectResult.Retry;

			AbilityType _current_ability = SaveManager.PlayerSaveData.CurrentCharacter.Spell;
			AbilityType[] availableSpells = CharacterCreator.GetAvailableSpells(PlayerManager.GetPlayerController().CharacterClass.ClassType);
			// An empty list yields AbilityType.NONE, which skips the reroll loop and is what gets
			// assigned.
			AbilityType newAbility = (availableSpells.Length != 0) ? availableSpells[RNGManager.GetRandomNumber(RngID.Miscellaneous, "GetRandomSpell", 0, availableSpells.Length)] : AbilityType.NONE;

			int _loop_fail_safe = 0;
			// Rerolls while the pick matches the current spell, capped at 50 extra draws so a list
			// holding only the current spell cannot loop forever. In that case the current spell
			// is kept.
			while (newAbility != AbilityType.NONE && newAbility == _current_ability && _loop_fail_safe < 50)
			{
				_loop_fail_safe++;
				newAbility = availableSpells[RNGManager.GetRandomNumber(RngID.Miscellaneous, "GetRandomSpell", 0, availableSpells.Length)];
			}

			EffectProcessing.ActionQueue.Enqueue(() =>
			{
				SaveManager.PlayerSaveData.CurrentCharacter.Spell = newAbility;
				// LoadPlayerSaveData is non-public, so it is found by reflection and called with
				// no arguments after the save data has been updated.
				MethodInfo method = PlayerManager.GetPlayerController().CharacterClass.GetType().GetMethod("LoadPlayerSaveData", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
				method.Invoke(PlayerManager.GetPlayerController().CharacterClass, new object[0]);

				TextPopupManager.DisplayTextDefaultPos(TextPopupType.ControlHint, "Spell Changed", PlayerManager.GetPlayerController(), false, true);
				PlayerManager.GetPlayerController().CharacterClass.SetAbility(CastAbilityType.Secondary, newAbility);
				PlayerManager.GetPlayerController().LookController.InitializeEquipmentLook(SaveManager.PlayerSaveData.CurrentCharacter);
			});

			return WarpWorld.CrowdControl.EffectResult.Success;
		}
	}
}
