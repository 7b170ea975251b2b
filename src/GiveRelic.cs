/*
 * Grants one relic picked by the request's "Relic" parameter. OnTriggerEffect turns the parameter
 * into a RelicType and the display name used in the popup. It then looks up that relic's object in
 * the player's save data and refuses if the object is missing or its level is above 0. Game
 * changes are not made during the call: they are queued on EffectProcessing.ActionQueue, first the
 * level change, then for Hyperion's Ring a reset of the ExtraLifeReset relic, then the popup.
 * Exceptions raised before the queueing finishes are logged and reported as Failure.
 */
using System;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using ML_CrowdControl;

namespace TestEffectPack
{
    /// <summary>
    /// After the leading "Relic" entry, every name in ParamArray has a matching case in the switch
    /// below. The switch also accepts each relic's RelicType member name, and Cosmic Insight, which
    /// this list does not include.
    /// </summary>
    [MLCC_ParamEffectData(
        ID = "giverelic",
        Name = "Give Relic",
        Categories = new string[] { "Relic" },
        Description = "Give a relic!",
        Morality = Morality.Good,
        Price = 150,
        ParamArray = new string[] {
            "Relic",
            "Ambrosia",
            "Atropos' Scissors",
            "Body Buffet",
            "Clotho's Spindle",
            "Glowing Ember",
            "Gnawed Bone",
            "Grave Bell",
            "Hermes' Boots",
            "Hyperion's Ring",
            "Ivy Roots",
            "Ivy Seed",
            "Lachesis' Measure",
            "Lotus Petal",
            "Marble Statue",
            "Rage Tincture",
            "Serquet's Stinger",
            "Weird Mushrooms"
        }
    )]
    public class GiveRelic : MLCC_ParamEffect
    {
        // Returns Retry while the game isn't ready. It returns Failure for an unknown name, a
        // missing relic object, a relic already above level 0, or any exception. It returns
        // Success once its actions are queued.
        public override WarpWorld.CrowdControl.EffectResult OnTriggerEffect(WarpWorld.CrowdControl.CCEffectInstanceParameters effectInstance)
        {
            if (!Base.isReady()) return WarpWorld.CrowdControl.EffectResult.Retry;
            // Every path that reaches the popup at the end overwrites this with the display name.
            // A request for "ExtendInvuln" therefore shows "+Ambrosia", never the enum spelling.
            string relicName = "";
            try
            {
                
                // Not initialised here: each case assigns it and the default returns, so it is
                // always set before GetRelic reads it.
                RelicType type;
                string relic = effectInstance.GetParameter("Relic");

                // Each relic has two accepted spellings, its display name and its RelicType member
                // name, and both give the same type and display name. Matching is exact and
                // case-sensitive, so "ambrosia" falls through to the default.
                switch (relic)
                {
                    case "Ambrosia":
                    case "ExtendInvuln":
                        type = RelicType.ExtendInvuln;
                        relicName = "Ambrosia";
                        break;
                    case "Atropos' Scissors":
                    case "AllCritDamageUp":
                        type = RelicType.AllCritDamageUp;
                        relicName = "Atropos' Scissors";
                        break;
                    case "Body Buffet":
                    case "EnemiesDropMeat":
                        type = RelicType.EnemiesDropMeat;
                        relicName = "Body Buffet";
                        break;
                    case "Clotho's Spindle":
                    case "AllCritChanceUp":
                        type = RelicType.AllCritChanceUp;
                        relicName = "Clotho's Spindle";
                        break;
                    // Cosmic Insight is matched here although ParamArray does not list it.
                    case "Cosmic Insight":
                    case "ManaRestoreOnHurt":
                        type = RelicType.ManaRestoreOnHurt;
                        relicName = "Cosmic Insight";
                        break;
                    case "Gnawed Bone":
                    case "MeatMaxHealth":
                        type = RelicType.MeatMaxHealth;
                        relicName = "Gnawed Bone";
                        break;
                    case "Grave Bell":
                    case "FatalBlowDodge":
                        type = RelicType.FatalBlowDodge;
                        relicName = "Grave Bell";
                        break;
                    case "Hermes' Boots":
                    case "NoSpikeDamage":
                        type = RelicType.NoSpikeDamage;
                        relicName = "Hermes' Boots";
                        break;
                    case "Hyperion's Ring":
                    case "ExtraLife":
                        type = RelicType.ExtraLife;
                        relicName = "Hyperion's Ring";
                        break;
                    case "Ivy Roots":
                    case "GroundDamageBonus":
                        type = RelicType.GroundDamageBonus;
                        relicName = "Ivy Roots";
                        break;
                    case "Ivy Seed":
                    case "PlatformOnAerial":
                        type = RelicType.PlatformOnAerial;
                        relicName = "Ivy Seed";
                        break;
                    case "Lachesis' Measure":
                    case "CritKillsHeal":
                        type = RelicType.CritKillsHeal;
                        relicName = "Lachesis' Measure";
                        break;
                    case "Lotus Petal":
                    case "BonusMana":
                        type = RelicType.BonusMana;
                        relicName = "Lotus Petal";
                        break;
                    case "Marble Statue":
                    case "LandShockwave":
                        type = RelicType.LandShockwave;
                        relicName = "Marble Statue";
                        break;
                    case "Glowing Ember":
                    case "BonusDamageOnNextHit":
                        type = RelicType.BonusDamageOnNextHit;
                        relicName = "Glowing Ember";
                        break;
                    case "Rage Tincture":
                    case "InvulnDamageBuff":
                        type = RelicType.InvulnDamageBuff;
                        relicName = "Rage Tincture";
                        break;
                    case "Serquet's Stinger":
                    case "WeaponsPoisonAdd":
                        type = RelicType.WeaponsPoisonAdd;
                        relicName = "Serquet's Stinger";
                        break;
                    case "Weird Mushrooms":
                    case "SporeburstKillAdd":
                        type = RelicType.SporeburstKillAdd;
                        relicName = "Weird Mushrooms";
                        break;
                    // Anything else, including a null parameter, returns Failure before anything
                    // is queued.
                    default:
                        return WarpWorld.CrowdControl.EffectResult.Failure;
                    }

                // A null result means the save data has no object for this relic type, which is
                // refused below.
                RelicObj relicObj = SaveManager.PlayerSaveData.GetRelic(type);
                if (relicObj != null)
                {

                    // Only a relic at level 0 or below is granted; a higher level refuses instead
                    // of stacking. The level is read now, while the change to level 1 happens only
                    // when the queued action runs.
                    if (relicObj.Level > 0)
                    {
                        return WarpWorld.CrowdControl.EffectResult.Failure;
                    }

                    // Captures relicObj and runs when the queue is processed, not during this
                    // call.
                    EffectProcessing.ActionQueue.Enqueue(new Action(delegate ()
                    {
                        relicObj.SetLevel(1, false, true);

                    }));
                }
                else
                {
                    return WarpWorld.CrowdControl.EffectResult.Failure;
                }
                // Hyperion's Ring gets a second queued action after its own: if the save data
                // holds an ExtraLifeReset relic object, that object's level is set to 0. When it
                // is null, this step is skipped and the effect still succeeds.
                if (type == RelicType.ExtraLife)
                {
                    RelicObj resetRelicObj = SaveManager.PlayerSaveData.GetRelic(RelicType.ExtraLifeReset);
                    if (resetRelicObj != null)
                    {
                        EffectProcessing.ActionQueue.Enqueue(new Action(delegate ()
                        {
                            resetRelicObj.SetLevel(0, false, true);

                        }));

                    }
                }
            }
            catch (Exception e)
            {
                // Logs the full exception text and ends as Failure. Nothing here removes an action
                // that was already queued before the throw.
                this.Logger.Msg(e.ToString());
                return WarpWorld.CrowdControl.EffectResult.Failure;
            }
            // Queued after the relic actions, so the "+Name" popup comes after them in the queue.
            // relicName is read when the popup runs, and no later code changes it.
            EffectProcessing.ActionQueue.Enqueue(new Action(delegate ()
            {
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.RELIC, "+" + relicName, PlayerManager.GetPlayerController(), false, true);
            }));

            return WarpWorld.CrowdControl.EffectResult.Success;

        }
    }
}
