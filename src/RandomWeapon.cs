/*
 * Gives the player a random weapon from the list returned for ClassType.ClassNone. The save data's
 * weapon is set immediately during the trigger call. The reflective call to the private
 * LoadPlayerSaveData, the popup, the primary ability swap and the look refresh are queued.
 */
namespace TestEffectPack
{
	using ML_CrowdControl.Effects;
	using ML_CrowdControl.Effects.Data;
    using System.Reflection;
    using TestEffectPack;

	[MLCC_EffectData(ID = "randomweapon", Name = "Give Random Weapon", Description = "Swap out the players current weapon with a random one!\t", Price = 250)]
	internal class RandomWeapon : MLCC_Effect
    {
		public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstance effectInstance)
		{
			
			if (Base.isReady() == false) return WarpWorld.CrowdControl.EffectResult.Retry;
			
			ClassType playerClass = ClassType.ClassNone;
			AbilityType[] availableWeapons = CharacterCreator.GetAvailableWeapons(playerClass);
			// There is no reroll, so the current weapon can be drawn again. An empty list assigns
			// AbilityType.NONE.
			AbilityType newAbility = (availableWeapons.Length != 0) ? availableWeapons[RNGManager.GetRandomNumber(RngID.Miscellaneous, "GetRandomWeapon", 0, availableWeapons.Length)] : AbilityType.NONE;
			SaveManager.PlayerSaveData.CurrentCharacter.Weapon = newAbility;

			EffectProcessing.ActionQueue.Enqueue(() =>
			{
				MethodInfo method = PlayerManager.GetPlayerController().CharacterClass.GetType().GetMethod("LoadPlayerSaveData", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
				method.Invoke(PlayerManager.GetPlayerController().CharacterClass, new object[0]);
				
				TextPopupManager.DisplayTextDefaultPos(TextPopupType.ControlHint, "Weapon Changed", PlayerManager.GetPlayerController(), false, true);
				// CastAbilityType.Primary is the weapon slot. The ability is set after the reload,
				// and the equipment look is then rebuilt from the updated character save.
				PlayerManager.GetPlayerController().CharacterClass.SetAbility(CastAbilityType.Primary, newAbility);
				PlayerManager.GetPlayerController().LookController.InitializeEquipmentLook(SaveManager.PlayerSaveData.CurrentCharacter);
			});

			return WarpWorld.CrowdControl.EffectResult.Success;
		}
	}
} 
