/*
 * Defines Crowd Control effects that act on the player: timed ones that start, update and stop,
 * and one-shot ones that fire once. Each entry point first returns Retry while Base.isReady() is
 * false. Three of the four timed effects also refuse to start while their own shared Base flag
 * (invin, stam, fov) is set. Checks, flags and saved values are handled at once on the calling
 * side. Every change to game state and every HUD message is wrapped in a lambda on
 * CrowdControl.ActionQueue and happens later. OnStop undoes what OnStart and OnUpdate applied,
 * partly through the same queue.
 */
using System;
using WarpWorld.CrowdControl;
using TheForest.Utils;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

namespace TestEffectPack
{
    /// <summary>
    /// Timed effect that keeps health at 100 for its duration. It owns Base.invin, which OHKO,
    /// LowHealth and HitPlayer also read, so they return Retry instead of hurting the player while
    /// it is set.
    /// </summary>
    [MLCC_TimedEffectData(
        ID = "invincibility",
        Name = "Invincibility",
        Duration = 60,
        Price = 50,
        Morality = Morality.GOOD,
        Description = "Make the player invincible",
        Categories = new string[] { "Player" }
    )]
    class Invincibility : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;
            // A second Invincibility while one runs is retried rather than stacked. The flag is
            // set here, before the message is queued, so a request arriving in between already
            // sees it.
            if (Base.invin) return EffectResult.Retry;
            Base.invin = true;
            CrowdControl.ActionQueue.Enqueue(() => {
                Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " made you invincible!");
            });

            return EffectResult.Success;
        }

        // Clears the flag right away, whether or not force is set. Health is left at whatever the
        // last update wrote.
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            Base.invin = false;
            return true;
        }

        public override void OnUpdate()
        {
            // Health is read here and only the write is queued, so nothing is queued while health
            // is already 100 or more. For example, health 73 queues one reset to 100, and health
            // 100 queues nothing.
            if (Base.playerStats.Health < 100)
            {
                CrowdControl.ActionQueue.Enqueue(() => {
                    Base.playerStats.Health = 100;
                });
            }
        }

        // Updates run only while Base.isReady() holds. The other timed effects use the same gate.
        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    /// <summary>
    /// Timed effect that pins health at 0.1 for its duration, then restores the saved health and
    /// fullness at the end. It has no flag of its own and checks Base.invin only on start.
    /// </summary>
    [MLCC_TimedEffectData(
        ID = "ohko",
        Name = "OHKO",
        Duration = 60,
        Price = 50,
        Morality = Morality.BAD,
        Description = "One hit KO mode",
        Categories = new string[] { "Player" }
    )]
    class OHKO : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;
            if (Base.invin) return EffectResult.Retry;
            // Both values are saved now, on the calling side, before any queued change runs. That
            // way OnStop puts back the values from before the effect.
            Base.oldFullness = Base.playerStats.Fullness;
            Base.oldHealth = Base.playerStats.Health;
            CrowdControl.ActionQueue.Enqueue(() => {
                // Fullness is raised through the debug console command rather than a field write.
                // Health is then held low by OnUpdate.
                Base.debugConsole.HandleConsoleInput("setstat Fullness 100");
                Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " activated OHKO mode!");
            });

            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            // Both values come from the shared Base fields filled in OnStart.
            CrowdControl.ActionQueue.Enqueue(() => {
                Base.playerStats.Fullness = Base.oldFullness;
                Base.playerStats.Health = Base.oldHealth;
            });
            return true;
        }

        // Unlike Invincibility, the write is queued on every update, with no check of the current
        // value.
        public override void OnUpdate()
        {
            CrowdControl.ActionQueue.Enqueue(() => {
                Base.playerStats.Health = (float)0.1;
            });
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    /// <summary>
    /// Timed effect that holds stamina at zero. Base.stam keeps a second one from starting while it
    /// runs.
    /// </summary>
    [MLCC_TimedEffectData(
        ID = "nostamina",
        Name = "No Stamina",
        Duration = 60,
        Price = 50,
        Morality = Morality.BAD,
        Description = "Drain the player's stamina",
        Categories = new string[] { "Player" }
    )]
    class NoStamina : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;
            // Same guard as Invincibility: while Base.stam is set, a second request returns Retry.
            if (Base.stam) return EffectResult.Retry;
            Base.stam = true;
            CrowdControl.ActionQueue.Enqueue(() => {
                Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " drained your stamina!");
            });

            return EffectResult.Success;
        }

        // Nothing is restored here; stopping only clears the flag so that a new No Stamina can
        // start.
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            Base.stam = false;
            return true;
        }

        public override void OnUpdate()
        {
            // Stamina is held at zero: any other value is set back to zero on the next update.
            if (Base.playerStats.Stamina != 0)
            {
                CrowdControl.ActionQueue.Enqueue(() => {
                    Base.playerStats.Stamina = 0;
                });
            }
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    /// <summary>
    /// One-shot effect that drops health to 1 and fullness to 10. It retries while invincibility is
    /// on or when health is already 10 or below. For example, health 10 retries, while health 11 is
    /// queued and ends at 1.
    /// </summary>
    [MLCC_EffectData(
        ID = "lowhealth",
        Name = "Low Health",
        Price = 50,
        Morality = Morality.BAD,
        Description = "Set the player to low health",
        Categories = new string[] { "Player" }
    )]
    class LowHealth : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;
            if (Base.invin) return EffectResult.Retry;

            // The catch covers the health read and the enqueue; anything thrown there is reported
            // as Retry rather than Success.
            try
            {
                if (Base.playerStats.Health <= 10)
                {
                    return EffectResult.Retry;
                }
                // Health, fullness and the message go in one queued action. Fullness goes through
                // the console and health through a field write.
                CrowdControl.ActionQueue.Enqueue(() => {
                    Base.playerStats.Health = 1;
                    Base.debugConsole.HandleConsoleInput("setstat Fullness 10");
                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " lowered your health!");
                });
            }
            catch
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }

    /// <summary>
    /// The only gate is readiness. Poison is queued even while invincibility is on, since
    /// Base.invin is not read here.
    /// </summary>
    [MLCC_EffectData(
        ID = "poison",
        Name = "Poison Player",
        Price = 50,
        Morality = Morality.BAD,
        Description = "Poison the player",
        Categories = new string[] { "Player" }
    )]
    class PoisonPlayer : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            try
            {
                CrowdControl.ActionQueue.Enqueue(() => {
                    Base.debugConsole.HandleConsoleInput("poison");
                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " poisoned you!");
                });
            }
            catch
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }

    /// <summary>
    /// Retries while invincible or when health is below 20. For example, health 19 retries and
    /// health 20 is queued.
    /// </summary>
    [MLCC_EffectData(
        ID = "hitplayer",
        Name = "Hit Player",
        Price = 50,
        Morality = Morality.BAD,
        Description = "Hit the player",
        Categories = new string[] { "Player" }
    )]
    class HitPlayer : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;
            if (Base.invin) return EffectResult.Retry;

            try
            {
                if(Base.playerStats.Health < 20) {
                    return EffectResult.Retry;
                }
                CrowdControl.ActionQueue.Enqueue(() => {
                    // The health check above happens at trigger time, not when this command later
                    // runs from the queue.
                    Base.debugConsole.HandleConsoleInput("hitlocalplayer 10");
                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " hit you!");
                });
            }
            catch
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }

    /// <summary>
    /// Writes 1.0 to Thirst, which the message calls emptying the meter; Thirst100 writes 0.0 to
    /// fill it. It retries when Thirst is already 0.8 or more. For example, 0.5 is queued and 0.85
    /// retries.
    /// </summary>
    [MLCC_EffectData(
        ID = "hydration0",
        Name = "Empty Thirst Meter",
        Price = 50,
        Morality = Morality.BAD,
        Description = "Empty the player's thirst meter",
        Categories = new string[] { "Player" }
    )]
    class Hydration0 : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            try
            {
                if (Base.playerStats.Thirst >= 0.8)
                {
                    return EffectResult.Retry;
                }
                CrowdControl.ActionQueue.Enqueue(() => {
                    Base.playerStats.Thirst = (float)1.0;
                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " emptied your thirst meter!");
                });
            }
            catch
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }

    /// <summary>
    /// Mirror of Hydration0: writes 0.0 and retries at 0.2 or below. For example, 0.2 retries and
    /// 0.3 is queued.
    /// </summary>
    [MLCC_EffectData(
        ID = "hydration100",
        Name = "Fill Thirst Meter",
        Price = 50,
        Morality = Morality.GOOD,
        Description = "Fill the player's thirst meter",
        Categories = new string[] { "Player" }
    )]
    class Thirst100 : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            try
            {
                if (Base.playerStats.Thirst <= 0.2)
                {
                    return EffectResult.Retry;
                }

                CrowdControl.ActionQueue.Enqueue(() => {
                    Base.playerStats.Thirst = (float)0.0;
                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " filled your thirst meter!");
                });
            }
            catch
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }

    /// <summary>
    /// Timed effect that forces the field of view to 30 and puts the saved value back at the end.
    /// Base.fov blocks a second start while it runs.
    /// </summary>
    [MLCC_TimedEffectData(
        ID = "narrowfov",
        Name = "Narrow FOV",
        Duration = 30,
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Force the FOV super narrow",
        Categories = new string[] { "Player" }
    )]
    class NarrowFOV : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;
            if (Base.fov) return EffectResult.Retry;
            Base.fov = true;

            // Saved before any queued write of 30, so the preference read here is the one in use
            // before the effect.
            Base.oldFov = PlayerPreferences.Fov;
            CrowdControl.ActionQueue.Enqueue(() => {
                Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " narrowed the fov!");
            });
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            // Restored through the queue, after the narrow value the last update queued, together
            // with the counter that tells the game to apply it.
            CrowdControl.ActionQueue.Enqueue(() => {
                PlayerPreferences.Fov = Base.oldFov;
                Base.fovUpdateCount = 200;
            });
            Base.fov = false;

            return true;
        }

        public override void OnUpdate()
        {
            // Re-applied on every update, so any change to the preference while the effect runs is
            // overwritten.
            CrowdControl.ActionQueue.Enqueue(() => {
                PlayerPreferences.Fov = 30;
            });
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    /// <summary>
    /// One-shot effect that stows the equipped weapon and adds item 56 through the console. It
    /// retries when any possessed item already has _itemId 56, the same id the command adds.
    /// </summary>
    [MLCC_EffectData(
        ID = "giveweakspear",
        Name = "Give Weak Spear",
        Price = 50,
        Morality = Morality.GOOD,
        Description = "Give the player a weak spear",
        Categories = new string[] { "Weapons", "Give Weapon" }
    )]
    class GiveWeakSpear : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            try
            {
                // Scans the whole possessed list at trigger time; the first match returns Retry
                // before anything is queued.
                foreach (TheForest.Items.Inventory.InventoryItem item in Base.playerInventory._possessedItems)
                {
                    if (item._itemId == 56)
                    {
                        return EffectResult.Retry;
                    }
                }

                // Stashing the weapon, adding the item and showing the message all run in one
                // queued action.
                CrowdControl.ActionQueue.Enqueue(() => {
                    Base.playerInventory.StashEquipedWeapon(false);
                    Base.debugConsole.HandleConsoleInput("additem 56");
                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a weak spear");
                });

            }
            catch (Exception)
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }
}
