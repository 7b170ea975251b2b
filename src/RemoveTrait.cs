/*
 * Removes one active trait chosen by a parameter. The parameter may be a trait's display name or
 * its TraitType enum name, and the switch maps either form to a TraitType plus a display name for
 * the popup. The trait must be active and present in the trait library, otherwise the request
 * fails. The removal itself is queued: it takes the trait object out of the active list, stops and
 * disables it, drops the type from the type list and reinitializes health and mana modifiers. A
 * second queued action then shows the popup.
 */
namespace TestEffectPack
{
	using MelonLoader;
	using ML_CrowdControl.Effects;
	using ML_CrowdControl.Effects.Data;
	
	/// <summary>
	/// The first ParamArray entry, "Trait", is the key read back by GetParameter; the remaining
	/// strings are the values offered to requesters.
	/// </summary>
	[MLCC_ParamEffectData(
		ID = "stealtrait",
		Name = "Steal Trait",
		Description = "Steal a trait!",
		Morality = Morality.Bad,
		Price = 100,
		Categories = new[] { "Trait" },
		ParamArray = new[] { "Trait",
			"Aerodynamic", "Alexithymia", "Algesia", "Associative Agnosia", "Butterfingers", "C.I.P.", "Charismatic", "Chronic Fatigue Syndrome", "Clumsy", 
			"Colorblind", "Dwarfism", "Ectomorph", "Emotional Dysregularity", "Endomorph", "Exploding Casket Syndrome", "Functional Neurological Disorder", 
			"Gigantism", "Glaucoma", "Hollow Bones", "Hypercoagulation", "Hypergonadism", "IBS", "IIB Muscle Fibers", "Masochism", "Minimalist", "Muscle Weakness", 
			"Nostalgic", "Pacifist", "Panic Attacks", "Paranoid", "Perfectionist", "Puritan", "Rage", "Super IBS", "Superfluid", "Synesthesia", "Tetrochromat", 
			"Tunnel Vision", "Vampirism", "Vegan" }
	)]
	public class RemoveTrait : MLCC_ParamEffect
	{
		public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstanceParameters effectInstance)
		{
			if (Base.isReady() == false) return WarpWorld.CrowdControl.EffectResult.Retry;

			// Kept outside the try so the popup queued after the try can use it.
			string _trait_name = "";
			try
			{
				string _eff = effectInstance.GetParameter("Trait");
				// _trait has no initializer, but every case assigns it and the default returns, so
				// it is definitely assigned when the switch ends.
				TraitType _trait;
				switch (_eff)
                {
					// Pairs of labels share one body so either form works. For example,
					// "Aerodynamic" and "GainDownStrike" both select TraitType.GainDownStrike with
					// the display name "Aerodynamic".
					case "Aerodynamic":
					case "GainDownStrike":
						_trait = TraitType.GainDownStrike;
						_trait_name = "Aerodynamic";
						break;
					case "Alexithymia":
					case "NoEnemyHealthBar":
						_trait = TraitType.NoEnemyHealthBar;
						_trait_name = "Alexithymia";
						break;
					case "Algesia":
					case "NoImmunityWindow":
						_trait = TraitType.NoImmunityWindow;
						_trait_name = "Algesia";
						break;
					case "Associative Agnosia":
					case "EnemiesBlackFill":
						_trait = TraitType.EnemiesBlackFill;
						_trait_name = "Associative Agnosia";
						break;
					case "Butterfingers":
					case "ItemsGoFlying":
						_trait = TraitType.ItemsGoFlying;
						_trait_name = "Butterfingers";
						break;
					case "C.I.P.":
					case "NoHealthBar":
						_trait = TraitType.NoHealthBar;
						_trait_name = "C.I.P.";
						break;
					// This case is accepted here though ParamArray does not offer it, as are
					// "Methemoglobinemia", "Near-Sighted", "One-Hit Wonder", "Optical Migraine",
					// "Retro", "Spelunker" and "Vertigo".
					case "Cartographer":
					case "MapReveal":
						_trait = TraitType.MapReveal;
						_trait_name = "Cartographer";
						break;
					case "Charismatic":
					case "LowerStorePrice":
						_trait = TraitType.LowerStorePrice;
						_trait_name = "Charismatic";
						break;
					case "Chronic Fatigue Syndrome":
					case "LongerCD":
						_trait = TraitType.LongerCD;
						_trait_name = "Chronic Fatigue Syndrome";
						break;
					case "Clumsy":
					case "EasyBreakables":
						_trait = TraitType.EasyBreakables;
						_trait_name = "Clumsy";
						break;
					case "Colorblind":
					case "NoColor":
						_trait = TraitType.NoColor;
						_trait_name = "Colorblind";
						break;
					case "Dwarfism":
					case "YouAreSmall":
						_trait = TraitType.YouAreSmall;
						_trait_name = "Dwarfism";
						break;
					case "Ectomorph":
					case "PlayerKnockedFar":
						_trait = TraitType.PlayerKnockedFar;
						_trait_name = "Ectomorph";
						break;
					case "Emotional Dysregularity":
					case "ManaCostAndDamageUp":
						_trait = TraitType.ManaCostAndDamageUp;
						_trait_name = "Emotional Dysregularity";
						break;
					case "Endomorph":
					case "PlayerKnockedLow":
						_trait = TraitType.PlayerKnockedLow;
						_trait_name = "Endomorph";
						break;
					case "Exploding Casket Syndrome":
					case "ExplosiveEnemies":
						_trait = TraitType.ExplosiveEnemies;
						_trait_name = "Exploding Casket Syndrome";
						break;
					case "Functional Neurological Disorder":
					case "DisarmOnHurt":
						_trait = TraitType.DisarmOnHurt;
						_trait_name = "Functional Neurological Disorder";
						break;
					case "Gigantism":
					case "YouAreLarge":
						_trait = TraitType.YouAreLarge;
						_trait_name = "Gigantism";
						break;
					case "Glaucoma":
					case "DarkScreen":
						_trait = TraitType.DarkScreen;
						_trait_name = "Glaucoma";
						break;
					case "Hollow Bones":
					case "LowerGravity":
						_trait = TraitType.LowerGravity;
						_trait_name = "Hollow Bones";
						break;
					case "Hypercoagulation":
					case "SuperHealer":
						_trait = TraitType.SuperHealer;
						_trait_name = "Hypercoagulation";
						break;
					case "Hypergonadism":
					case "EnemyKnockedFar":
						_trait = TraitType.EnemyKnockedFar;
						_trait_name = "Hypergonadism";
						break;
					case "IBS":
					case "Fart":
						_trait = TraitType.Fart;
						_trait_name = "IBS";
						break;
					case "IIB Muscle Fibers":
					case "HighJump":
						_trait = TraitType.HighJump;
						_trait_name = "IIB Muscle Fibers";
						break;
					case "Masochism":
					case "ManaFromHurt":
						_trait = TraitType.ManaFromHurt;
						_trait_name = "Masochism";
						break;
					case "Methemoglobinemia":
					case "YouAreBlue":
						_trait = TraitType.YouAreBlue;
						_trait_name = "Methemoglobinemia";
						break;
					case "Minimalist":
					case "BreakPropsForMana":
						_trait = TraitType.BreakPropsForMana;
						_trait_name = "Minimalist";
						break;
					case "Muscle Weakness":
					case "EnemyKnockedLow":
						_trait = TraitType.EnemyKnockedLow;
						_trait_name = "Muscle Weakness";
						break;
					case "Near-Sighted":
					case "BlurryFar":
						_trait = TraitType.BlurryFar;
						_trait_name = "Near-Sighted";
						break;
					case "Nostalgic":
					case "OldYellowTint":
						_trait = TraitType.OldYellowTint;
						_trait_name = "Nostalgic";
						break;
					case "One-Hit Wonder":
					case "OneHitDeath":
						_trait = TraitType.OneHitDeath;
						_trait_name = "One-Hit Wonder";
						break;
					case "Optical Migraine":
					case "BlurryClose":
						_trait = TraitType.BlurryClose;
						_trait_name = "Optical Migraine";
						break;
					case "Pacifist":
					case "CantAttack":
						_trait = TraitType.CantAttack;
						_trait_name = "Pacifist";
						break;
					case "Panic Attacks":
					case "BlurOnHit":
						_trait = TraitType.BlurOnHit;
						_trait_name = "Panic Attacks";
						break;
					case "Paranoid":
					case "ExplosiveChests":
						_trait = TraitType.ExplosiveChests;
						_trait_name = "Paranoid";
						break;
					case "Perfectionist":
					case "SkillCritsOnly":
						_trait = TraitType.SkillCritsOnly;
						_trait_name = "Perfectionist";
						break;
					case "Puritan":
					case "EnemiesCensored":
						_trait = TraitType.EnemiesCensored;
						_trait_name = "Puritan";
					break;
					case "Rage":
					case "AngryOnHit":
						_trait = TraitType.AngryOnHit;
						_trait_name = "Rage";
						break;
					// Retro has a single label because its display name and its enum name are the
					// same string.
					case "Retro":
						_trait = TraitType.Retro;
						_trait_name = "Retro";
						break;
					case "Spelunker":
					case "RevealAllChests":
						_trait = TraitType.RevealAllChests;
						_trait_name = "Spelunker";
						break;
					case "Super IBS":
					case "SuperFart":
						_trait = TraitType.SuperFart;
						_trait_name = "Super IBS";
						break;
					case "Superfluid":
					case "OmniDash":
						_trait = TraitType.OmniDash;
						_trait_name = "Superfluid";
						break;
					case "Synesthesia":
					case "ColorTrails":
						_trait = TraitType.ColorTrails;
						_trait_name = "Synesthesia";
						break;
					case "Tetrochromat":
					case "Oversaturate":
						_trait = TraitType.Oversaturate;
						_trait_name = "Tetrochromat";
						break;
					case "Tunnel Vision":
					case "HorizontalDarkness":
						_trait = TraitType.HorizontalDarkness;
						_trait_name = "Tunnel Vision";
						break;
					case "Vampirism":
					case "Vampire":
						_trait = TraitType.Vampire;
						_trait_name = "Vampirism";
						break;
					case "Vegan":
					case "NoMeat":
						_trait = TraitType.NoMeat;
						_trait_name = "Vegan";
						break;
					case "Vertigo":
					case "UpsideDown":
						_trait = TraitType.UpsideDown;
						_trait_name = "Vertigo";
						break;
					default:
						return WarpWorld.CrowdControl.EffectResult.Failure;
				}

				// Only an active trait can be removed; asking for one that is not active returns
				// Failure without queuing anything.
				bool active = TraitManager.IsTraitActive(_trait);
				if (active == false) return WarpWorld.CrowdControl.EffectResult.Failure;

				// The library lookup is used only as a check through the implicit bool conversion.
				// A missing entry fails here, and the returned object is not the one that gets
				// removed.
				BaseTrait baseTrait = TraitLibrary.GetTrait(_trait);
				if (baseTrait)
                {
					// Removal is deferred, so Success below is returned before the trait is
					// actually gone. The closure captures _trait.
					EffectProcessing.ActionQueue.Enqueue(() =>
                    {
						// Finds the first active trait object whose TraitType matches and removes
						// it. The break right after Remove ends the foreach, so enumeration does
						// not continue over the list it just changed.
						foreach (BaseTrait trait in TraitManager.ActiveTraitList)
						{
							if (trait.TraitType == _trait)
							{
								TraitManager.ActiveTraitList.Remove(trait);
								// Removing the object from the list does not affect the object
								// itself. Stopping its coroutines, pausing it and disabling the
								// component halts what it is still running.
								trait.StopAllCoroutines();
								trait.SetPaused(true);
								trait.enabled = false;
								break;
							}
						}
						// The type list is updated separately from the object list, and this line
						// runs even if the loop found no matching object.
						TraitManager.ActiveTraitTypeList.Remove(_trait);

						// Health and mana modifiers are reinitialized after the trait is gone, but
						// only if the player manager reports an instance; otherwise no player
						// controller is requested.
						if (PlayerManager.IsInstantiated)
						{
							PlayerManager.GetPlayerController().InitializeHealthMods();
							PlayerManager.GetPlayerController().InitializeManaMods();
						}
					});
                }
				else return WarpWorld.CrowdControl.EffectResult.Failure;
			} 
			catch (System.Exception ex)
			{
				// Any exception from the parameter read, the switch or the lookups is logged and
				// reported as Failure instead of escaping the trigger.
				this.Logger.Msg(ex.ToString());
				return WarpWorld.CrowdControl.EffectResult.Failure;
			}

			// This popup is enqueued after the removal action. By then the request has passed
			// every check that can return Failure.
			EffectProcessing.ActionQueue.Enqueue(() =>
			{
				TextPopupManager.DisplayTextDefaultPos(TextPopupType.ControlHint, "-" + _trait_name, PlayerManager.GetPlayerController(), false, true);
			});

			return WarpWorld.CrowdControl.EffectResult.Success;
		}
	}
}
