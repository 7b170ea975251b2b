/*
 * One-shot effect that switches player one, and player two when that check passes, to a random
 * weapon from a fixed list of six that differs from the weapon held. OnTriggerEffect rejects
 * unready, non-level, ultra, mausoleum and plane stages, then looks up both controllers. It queues
 * the switch, which reads the private currentWeapon field and calls the private SwitchWeapon by
 * reflection.
 */
using System;
using System.Reflection;
using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
	[MLCC_EffectData(
		ID = "RandomWeapon",
		Name = "Random Weapon",
		Description = "Equips a random weapon",
		Price = 75U,
		Categories = new string[]
		{
		"Weapons"
		})]
	internal class RandomWeap : MLCC_Effect
	{
		public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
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
						if (Base.isPlane())
						{
							result = EffectResult.Retry;
						}
						else
						{
							try
							{
								LevelPlayerController levelPlayerController = PlayerManager.GetPlayer(PlayerId.PlayerOne) as LevelPlayerController;
								// The as-cast yields null when player two is not a
								// LevelPlayerController. Both controllers are captured by the
								// delegate below.
								LevelPlayerController levelPlayerController2 = PlayerManager.GetPlayer(PlayerId.PlayerTwo) as LevelPlayerController;
								PatchA.ActionQueue.Enqueue(delegate
								{
									Weapon[] weapons = new Weapon[]
									{
								Weapon.level_weapon_peashot,
								Weapon.level_weapon_crackshot,
								Weapon.level_weapon_spreadshot,
								Weapon.level_weapon_chaser,
								Weapon.level_weapon_lobber,
								Weapon.level_weapon_roundabout
									};
									// A new Random is created on each run. Next(0, 6) gives an
									// index from 0 to 5 because the upper bound is exclusive.
									Random random = new Random();
									int index = random.Next(0, weapons.Length);
									Weapon weapon = weapons[index];
									Weapon currentWeapon = (Weapon)levelPlayerController.weaponManager.GetType().GetField("currentWeapon", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(levelPlayerController.weaponManager);
									// Redraws until the pick differs from the held weapon. For
									// example, when holding chaser, every draw of index 3 is
									// rejected. If the held weapon is not in the list, the first
									// pick is kept.
									while (weapon == currentWeapon)
									{
										index = random.Next(0, weapons.Length);
										weapon = weapons[index];
									}
									MethodInfo method = levelPlayerController.weaponManager.GetType().GetMethod("SwitchWeapon", BindingFlags.Instance | BindingFlags.NonPublic);
									method.Invoke(levelPlayerController.weaponManager, new object[]
									{
								weapon
									});
									// Player two is handled only when the controller's bool
									// conversion is true. Player one's switch above happens
									// regardless.
									if (levelPlayerController2)
									{
										index = random.Next(0, weapons.Length);
										weapon = weapons[index];
										// Player two's pick is compared only with player two's own
										// weapon, so both players can end up with the same weapon.
										currentWeapon = (Weapon)levelPlayerController2.weaponManager.GetType().GetField("currentWeapon", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(levelPlayerController2.weaponManager);
										while (weapon == currentWeapon)
										{
											index = random.Next(0, weapons.Length);
											weapon = weapons[index];
										}
										method = levelPlayerController2.weaponManager.GetType().GetMethod("SwitchWeapon", BindingFlags.Instance | BindingFlags.NonPublic);
										method.Invoke(levelPlayerController2.weaponManager, new object[]
										{
									weapon
										});
									}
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
				}
			}
			return result;
		}
	}
}
