/*
 * Grants one trait picked by the request's "Trait" parameter by calling TraitManager's non-public
 * InstantiateTrait method through reflection. OnTriggerEffect maps the parameter to a TraitType
 * and a display name. It then queues two actions: the reflective call with that type, then a
 * "+Name" popup. Unlike GiveRelic, it never checks whether the player already has the trait, and
 * an unknown name or an exception returns Retry instead of Failure. Work inside the queued actions
 * happens after this method has returned, so errors there never reach its catch block.
 */
using System;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using ML_CrowdControl;
using System.Reflection;

namespace TestEffectPack
{
    /// <summary>
    /// After the leading "Trait" entry, every name here has a case in the switch below. The switch
    /// also accepts each trait's TraitType member name and several names not listed here:
    /// Cartographer, Methemoglobinemia, Near-Sighted, One-Hit Wonder, Optical Migraine, Retro,
    /// Spelunker and Vertigo.
    /// </summary>
    [MLCC_ParamEffectData(
        ID = "givetrait",
        Name = "Give Trait",
        Categories = new string[] { "Trait" },
        Description = "Give a trait!",
        Morality = Morality.Good,
        Price = 150,
        ParamArray = new string[] {
            "Trait",
            "Aerodynamic",
            "Alexithymia",
            "Algesia",
            "Associative Agnosia",
            "Butterfingers",
            "C.I.P.",
            "Charismatic",
            "Chronic Fatigue Syndrome",
            "Clumsy",
            "Colorblind",
            "Dwarfism",
            "Ectomorph",
            "Emotional Dysregularity",
            "Endomorph",
            "Exploding Casket Syndrome",
            "Functional Neurological Disorder",
            "Gigantism",
            "Glaucoma",
            "Hollow Bones",
            "Hypercoagulation",
            "Hypergonadism",
            "IBS",
            "IIB Muscle Fibers",
            "Masochism",
            "Minimalist",
            "Muscle Weakness",
            "Nostalgic",
            "Pacifist",
            "Panic Attacks",
            "Paranoid",
            "Perfectionist",
            "Puritan",
            "Rage",
            "Super IBS",
            "Superfluid",
            "Synesthesia",
            "Tetrochromat",
            "Tunnel Vision",
            "Vampirism",
            "Vegan"
        }
    )]
    public class GiveTrait : MLCC_ParamEffect
    {
        // Returns Retry while the game isn't ready, for an unrecognised name, or when an exception
        // is thrown before queueing. Otherwise it returns Success. Success only means the actions
        // were queued, not that the trait was created.
        public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstanceParameters effectInstance)
        {
            if (!Base.isReady()) return WarpWorld.CrowdControl.EffectResult.Retry;
            // Each accepted case overwrites this before the popup uses it. "NoColor", for example,
            // becomes "Colorblind" and shows "+Colorblind".
            string traitName = "";
            try
            {
                // Left unassigned: every case sets it and the default returns, so it is always set
                // when the queued action captures it.
                TraitType type;
                string trait = effectInstance.GetParameter("Trait");
                // Each case maps its spellings to one TraitType and one display name. Matching is
                // exact and case-sensitive, so "colorblind" or "C.I.P" without the final dot
                // reaches the default.
                switch (trait)
                {
                    case "Aerodynamic":
                    case "GainDownStrike":
                        type = TraitType.GainDownStrike;
                        traitName = "Aerodynamic";
                        break;
                    case "Alexithymia":
                    case "NoEnemyHealthBar":
                        type = TraitType.NoEnemyHealthBar;
                        traitName = "Alexithymia";
                        break;
                    case "Algesia":
                    case "NoImmunityWindow":
                        type = TraitType.NoImmunityWindow;
                        traitName = "Algesia";
                        break;
                    case "Associative Agnosia":
                    case "EnemiesBlackFill":
                        type = TraitType.EnemiesBlackFill;
                        traitName = "Associative Agnosia";
                        break;
                    case "Butterfingers":
                    case "ItemsGoFlying":
                        type = TraitType.ItemsGoFlying;
                        traitName = "Butterfingers";
                        break;
                    case "C.I.P.":
                    case "NoHealthBar":
                        type = TraitType.NoHealthBar;
                        traitName = "C.I.P.";
                        break;
                    // Cartographer is accepted here although ParamArray does not list it; the same
                    // holds for Methemoglobinemia, Near-Sighted, One-Hit Wonder, Optical Migraine,
                    // Retro, Spelunker and Vertigo further down.
                    case "Cartographer":
                    case "MapReveal":
                        type = TraitType.MapReveal;
                        traitName = "Cartographer";
                        break;
                    case "Charismatic":
                    case "LowerStorePrice":
                        type = TraitType.LowerStorePrice;
                        traitName = "Charismatic";
                        break;
                    case "Chronic Fatigue Syndrome":
                    case "LongerCD":
                        type = TraitType.LongerCD;
                        traitName = "Chronic Fatigue Syndrome";
                        break;
                    case "Clumsy":
                    case "EasyBreakables":
                        type = TraitType.EasyBreakables;
                        traitName = "Clumsy";
                        break;
                    case "Colorblind":
                    case "NoColor":
                        type = TraitType.NoColor;
                        traitName = "Colorblind";
                        break;
                    case "Dwarfism":
                    case "YouAreSmall":
                        type = TraitType.YouAreSmall;
                        traitName = "Dwarfism";
                        break;
                    case "Ectomorph":
                    case "PlayerKnockedFar":
                        type = TraitType.PlayerKnockedFar;
                        traitName = "Ectomorph";
                        break;
                    case "Emotional Dysregularity":
                    case "ManaCostAndDamageUp":
                        type = TraitType.ManaCostAndDamageUp;
                        traitName = "Emotional Dysregularity";
                        break;
                    case "Endomorph":
                    case "PlayerKnockedLow":
                        type = TraitType.PlayerKnockedLow;
                        traitName = "Endomorph";
                        break;
                    case "Exploding Casket Syndrome":
                    case "ExplosiveEnemies":
                        type = TraitType.ExplosiveEnemies;
                        traitName = "Exploding Casket Syndrome";
                        break;
                    case "Functional Neurological Disorder":
                    case "DisarmOnHurt":
                        type = TraitType.DisarmOnHurt;
                        traitName = "Functional Neurological Disorder";
                        break;
                    case "Gigantism":
                    case "YouAreLarge":
                        type = TraitType.YouAreLarge;
                        traitName = "Gigantism";
                        break;
                    case "Glaucoma":
                    case "DarkScreen":
                        type = TraitType.DarkScreen;
                        traitName = "Glaucoma";
                        break;
                    case "Hollow Bones":
                    case "LowerGravity":
                        type = TraitType.LowerGravity;
                        traitName = "Hollow Bones";
                        break;
                    case "Hypercoagulation":
                    case "SuperHealer":
                        type = TraitType.SuperHealer;
                        traitName = "Hypercoagulation";
                        break;
                    case "Hypergonadism":
                    case "EnemyKnockedFar":
                        type = TraitType.EnemyKnockedFar;
                        traitName = "Hypergonadism";
                        break;
                    // The display name and the enum name differ here: "IBS" and "Fart" both select
                    // TraitType.Fart and show "+IBS".
                    case "IBS":
                    case "Fart":
                        type = TraitType.Fart;
                        traitName = "IBS";
                        break;
                    case "IIB Muscle Fibers":
                    case "HighJump":
                        type = TraitType.HighJump;
                        traitName = "IIB Muscle Fibers";
                        break;
                    case "Masochism":
                    case "ManaFromHurt":
                        type = TraitType.ManaFromHurt;
                        traitName = "Masochism";
                        break;
                    case "Methemoglobinemia":
                    case "YouAreBlue":
                        type = TraitType.YouAreBlue;
                        traitName = "Methemoglobinemia";
                        break;
                    case "Minimalist":
                    case "BreakPropsForMana":
                        type = TraitType.BreakPropsForMana;
                        traitName = "Minimalist";
                        break;
                    case "Muscle Weakness":
                    case "EnemyKnockedLow":
                        type = TraitType.EnemyKnockedLow;
                        traitName = "Muscle Weakness";
                        break;
                    case "Near-Sighted":
                    case "BlurryFar":
                        type = TraitType.BlurryFar;
                        traitName = "Near-Sighted";
                        break;
                    case "Nostalgic":
                    case "OldYellowTint":
                        type = TraitType.OldYellowTint;
                        traitName = "Nostalgic";
                        break;
                    case "One-Hit Wonder":
                    case "OneHitDeath":
                        type = TraitType.OneHitDeath;
                        traitName = "One-Hit Wonder";
                        break;
                    case "Optical Migraine":
                    case "BlurryClose":
                        type = TraitType.BlurryClose;
                        traitName = "Optical Migraine";
                        break;
                    case "Pacifist":
                    case "CantAttack":
                        type = TraitType.CantAttack;
                        traitName = "Pacifist";
                        break;
                    case "Panic Attacks":
                    case "BlurOnHit":
                        type = TraitType.BlurOnHit;
                        traitName = "Panic Attacks";
                        break;
                    case "Paranoid":
                    case "ExplosiveChests":
                        type = TraitType.ExplosiveChests;
                        traitName = "Paranoid";
                        break;
                    case "Perfectionist":
                    case "SkillCritsOnly":
                        type = TraitType.SkillCritsOnly;
                        traitName = "Perfectionist";
                        break;
                    case "Puritan":
                    case "EnemiesCensored":
                        type = TraitType.EnemiesCensored;
                        traitName = "Puritan";
                        break;
                    case "Rage":
                    case "AngryOnHit":
                        type = TraitType.AngryOnHit;
                        traitName = "Rage";
                        break;
                    // Retro has only its display spelling. It maps to TraitType.SuperRetro, and
                    // the string "SuperRetro" itself is not accepted, so it reaches the default.
                    case "Retro":
                        type = TraitType.SuperRetro;
                        traitName = "Retro";
                        break;
                    case "Spelunker":
                    case "RevealAllChests":
                        type = TraitType.RevealAllChests;
                        traitName = "Spelunker";
                        break;
                    case "Super IBS":
                    case "SuperFart":
                        type = TraitType.SuperFart;
                        traitName = "Super IBS";
                        break;
                    case "Superfluid":
                    case "OmniDash":
                        type = TraitType.OmniDash;
                        traitName = "Superfluid";
                        break;
                    case "Synesthesia":
                    case "ColorTrails":
                        type = TraitType.ColorTrails;
                        traitName = "Synesthesia";
                        break;
                    // This trait has three accepted spellings; "Oversaturated" and "Oversaturate"
                    // both map to TraitType.Oversaturate and show "+Tetrochromat".
                    case "Tetrochromat":
                    case "Oversaturate":
                    case "Oversaturated":
                        type = TraitType.Oversaturate;
                        traitName = "Tetrochromat";
                        break;
                    case "Tunnel Vision":
                    case "HorizontalDarkness":
                        type = TraitType.HorizontalDarkness;
                        traitName = "Tunnel Vision";
                        break;
                    // The enum spelling here is "Vampire", not the display name with a suffix;
                    // both give TraitType.Vampire.
                    case "Vampirism":
                    case "Vampire":
                        type = TraitType.Vampire;
                        traitName = "Vampirism";
                        break;
                    case "Vegan":
                    case "NoMeat":
                        type = TraitType.NoMeat;
                        traitName = "Vegan";
                        break;
                    case "Vertigo":
                    case "UpsideDown":
                        type = TraitType.UpsideDown;
                        traitName = "Vertigo";
                        break;
                    // An unrecognised or null name returns Retry before anything is queued, unlike
                    // GiveRelic, which returns Failure for the same case.
                    default:
                        return WarpWorld.CrowdControl.EffectResult.Retry;
                }
                // Nothing is checked against the player's current traits. Two requests for the
                // same name each queue their own InstantiateTrait call.
                EffectProcessing.ActionQueue.Enqueue(new Action(delegate ()
                {
                    // InstantiateTrait is non-public, so it is looked up by name on the runtime
                    // type of TraitManager.Instance each time the action runs. Because this
                    // happens inside the queued action, a failed lookup or a throw from the call
                    // comes up when the queue runs, outside the try block here.
                    MethodInfo mi = TraitManager.Instance.GetType().GetMethod("InstantiateTrait", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);

                    // Passes the chosen TraitType, boxed, and false as the two arguments, matched
                    // to the method's parameters by position.
                    mi.Invoke(TraitManager.Instance, new object[] { type, false });

                }));

            }
            catch (Exception e)
            {
                // Logs the full exception text and returns Retry, so a throw while reading or
                // mapping the parameter is treated like an unknown name.
                this.Logger.Msg(e.ToString());
                return WarpWorld.CrowdControl.EffectResult.Retry;
            }
            // Queued after the trait action and shown with the RELIC popup type. traitName is
            // captured and read when the popup runs.
            EffectProcessing.ActionQueue.Enqueue(new Action(delegate ()
            {
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.RELIC, "+" + traitName, PlayerManager.GetPlayerController(), false, true);
            }));

            // Reached only after both actions are queued.
            return WarpWorld.CrowdControl.EffectResult.Success;

        }
    }
}
