/*
 * Removes one chosen relic from the player by setting its level to zero. The relic is named by a
 * parameter, which may be either a display name from the parameter list or the matching RelicType
 * enum name. Each name maps to one RelicType plus a display name used in the popup. Unknown names,
 * relics the save data does not return, relics already at level zero and any exception all end in
 * Failure. Only the popup is queued.
 */
namespace TestEffectPack
{
	using MelonLoader;
	using ML_CrowdControl.Effects;
	using ML_CrowdControl.Effects.Data;
	
	/// <summary>
	/// The first ParamArray entry matches the key passed to GetParameter below; the remaining
	/// strings are the values offered to requesters.
	/// </summary>
	[MLCC_ParamEffectData(
		ID = "stealrelic",
		Name = "Steal Relic",
		Description = "Steal a relic!",
		Morality = Morality.Bad,
		Price = 100,
		Categories = new[] { "Relic" },
		ParamArray = new[] { "Relic",
            "Ambrosia", "Atropos' Scissors", "Body Buffet", "Clotho's Spindle", "Glowing Ember", "Gnawed Bone", "Grave Bell", "Hermes' Boots", "Hyperion's Ring",
			"Ivy Roots", "Ivy Seed", "Lachesis' Measure", "Lotus Petal", "Marble Statue", "Rage Tincture", "Serquet's Stinger", "Weird Mushrooms"}
	)]
	public class RemoveRelic : MLCC_ParamEffect
	{
		public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstanceParameters effectInstance)
		{
			if (Base.isReady() == false) return WarpWorld.CrowdControl.EffectResult.Retry;

			// Declared outside the try so the popup queued after it can still read the display
			// name.
			string _relic_name = "";
			try
			{
				string _eff = effectInstance.GetParameter("Relic");
				RelicType _relic = RelicType.NONE;
                switch (_eff)
                {
					// Each relic has two labels that fall through to the same body, so a request
					// can use either form. For example, "Ambrosia" and "ExtendInvuln" both give
					// RelicType.ExtendInvuln.
					case "Ambrosia":
					case "ExtendInvuln":
						_relic = RelicType.ExtendInvuln;
						_relic_name = "Ambrosia";
						break;
					case "Atropos' Scissors":
					case "AllCritDamageUp":
						_relic = RelicType.AllCritDamageUp;
						_relic_name = "Atropos' Scissors";
						break;
					case "Body Buffet":
					case "EnemiesDropMeat":
						_relic = RelicType.EnemiesDropMeat;
						_relic_name = "Body Buffet";
						break;
					case "Clotho's Spindle":
					case "AllCritChanceUp":
						_relic = RelicType.AllCritChanceUp;
						_relic_name = "Clotho's Spindle";
						break;
					// "Cosmic Insight" is handled here even though it does not appear in
					// ParamArray.
					case "Cosmic Insight":
					case "ManaRestoreOnHurt":
						_relic = RelicType.ManaRestoreOnHurt;
						_relic_name = "Cosmic Insight";
						break;
					case "Gnawed Bone":
					case "MeatMaxHealth":
						_relic = RelicType.MeatMaxHealth;
						_relic_name = "Gnawed Bone";
						break;
					case "Grave Bell":
					case "FatalBlowDodge":
						_relic = RelicType.FatalBlowDodge;
						_relic_name = "Grave Bell";
						break;
					case "Hermes' Boots":
					case "NoSpikeDamage":
						_relic = RelicType.NoSpikeDamage;
						_relic_name = "Hermes' Boots";
						break;
					case "Hyperion's Ring":
					case "ExtraLife":
						_relic = RelicType.ExtraLife;
						_relic_name = "Hyperion's Ring";
						break;
					case "Ivy Roots":
					case "GroundDamageBonus":
						_relic = RelicType.GroundDamageBonus;
						_relic_name = "Ivy Roots";
						break;
					case "Ivy Seed":
					case "PlatformOnAerial":
						_relic = RelicType.PlatformOnAerial;
						_relic_name = "Ivy Seed";
						break;
					case "Lachesis' Measure":
					case "CritKillsHeal":
						_relic = RelicType.CritKillsHeal;
						_relic_name = "Lachesis' Measure";
						break;
					case "Lotus Petal":
					case "BonusMana":
						_relic = RelicType.BonusMana;
						_relic_name = "Lotus Petal";
						break;
					case "Marble Statue":
					case "LandShockwave":
						_relic = RelicType.LandShockwave;
						_relic_name = "Marble Statue";
						break;
					case "Glowing Ember":
					case "BonusDamageOnNextHit":
						_relic = RelicType.BonusDamageOnNextHit;
						_relic_name = "Glowing Ember";
						break;
					case "Rage Tincture":
					case "InvulnDamageBuff":
						_relic = RelicType.InvulnDamageBuff;
						_relic_name = "Rage Tincture";
						break;
					case "Serquet's Stinger":
					case "WeaponsPoisonAdd":
						_relic = RelicType.WeaponsPoisonAdd;
						_relic_name = "Serquet's Stinger";
						break;
					case "Weird Mushrooms":
					case "SporeburstKillAdd":
						_relic = RelicType.SporeburstKillAdd;
						_relic_name = "Weird Mushrooms";
						break;
					default:
						return WarpWorld.CrowdControl.EffectResult.Failure;
				}

				// The level is set to zero directly during the trigger call, not through the
				// queue. A relic already at level zero counts as not held and fails.
				RelicObj relic = SaveManager.PlayerSaveData.GetRelic(_relic);
				if (relic != null)
				{
					if (relic.Level == 0) return WarpWorld.CrowdControl.EffectResult.Failure;
					relic.SetLevel(0);
				}
				else return WarpWorld.CrowdControl.EffectResult.Failure;
			} 
			catch (System.Exception ex)
			{
				// The exception text is logged through the effect's Logger and reported as Failure
				// rather than propagated.
				this.Logger.Msg(ex.ToString());
				return WarpWorld.CrowdControl.EffectResult.Failure;
			}

			EffectProcessing.ActionQueue.Enqueue(() =>
			{
				TextPopupManager.DisplayTextDefaultPos(TextPopupType.ControlHint, "-" + _relic_name, PlayerManager.GetPlayerController(), false, true);
			});

			return WarpWorld.CrowdControl.EffectResult.Success;
		}
	}
}
