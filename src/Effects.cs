/*
 * Implements individual Crowd Control effects for the game, each a class whose attribute supplies
 * its ID, name, price and morality. Instant effects override OnTriggerEffect, and timed effects
 * override OnStart, OnUpdate, OnStop and ShouldRun. Each handler first requires Base.isReady(),
 * then reads game objects that Base holds in static fields, and returns Retry when the game state
 * makes the effect pointless. The actual game changes are wrapped in lambdas on
 * CrowdControl.ActionQueue, so they run later than the check, and Success means the change was
 * queued. FastSprint and ForceCrouch share Base.crouchSprint, so only one of them holds it at a
 * time.
 */
using ML_CrowdControl.Effects.Data;
using ML_CrowdControl.Effects;
using System;
using TheForest;
using TheForest.Items;
using TheForest.Items.Inventory;
using TheForest.Utils;
using UnityEngine;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    // Misc

    [MLCC_EffectData(
            ID = "cloudy",
            Name = "Cloudy",
            Description = "Change the weather to cloudy",
            Categories = new[] { "World" },
            Price = 50,
            Morality = Morality.Neutral)]
    class Cloudy : MLCC_Effect
    {
        // Applies cloudy weather through two debug console commands, sent in this order inside one
        // queued action, and then announces the viewer's name on the HUD.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            // Every handler in this file opens with this gate and returns Retry while Base does
            // not report ready, before any game object is read.
            if (!Base.isReady())
                return EffectResult.Retry;

            // The try covers only the checks and the Enqueue call. An exception thrown inside the
            // queued lambda happens later, outside this block, and cannot turn the result into
            // Retry.
            try
            {
                // The console calls are deferred to the action queue rather than made here. The
                // lambda captures effectInstance, so the viewer's name is still available when it
                // runs.
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    Base.debugConsole.HandleConsoleInput("forcerain cloudy");
                    Base.debugConsole.HandleConsoleInput("forcerain 5");

                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " changed the weather to cloudy!");
                });
            }
            catch (Exception) { return EffectResult.Retry; }

            // Success is returned once the action is queued, before the weather has actually
            // changed.
            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(
            ID = "curepoison",
            Name = "Cure Player Poison",
            Description = "Cure the player's poison",
            Categories = new[] { "Player" },
            Price = 50,
            Morality = Morality.Good)]
    class CurePoison : MLCC_Effect
    {
        // Cures both blood infection and food poisoning together in one queued action.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            try
            {
                // When neither condition is active the cure would do nothing, so the request is
                // retried. If either one is active, both Cure calls are made.
                if (!Base.playerStats.BloodInfection.Infected && !Base.playerStats.FoodPoisoning.Infected)
                {
                    return EffectResult.Retry;
                }

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    Base.playerStats.BloodInfection.Cure();
                    Base.playerStats.FoodPoisoning.Cure();

                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " cured your poison!");
                });
            }
            catch (Exception) { return EffectResult.Retry; }

            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(
            ID = "decreasedifficulty",
            Name = "Decrease difficulty",
            Description = "Decrease the game's difficulty level",
            Price = 50,
            Morality = Morality.Good)]
    class DecreaseDifficulty : MLCC_Effect
    {
        /// <summary>
        /// Steps the difficulty down one level in a fixed order by issuing a console command with
        /// the lowercased mode name.
        /// </summary>
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            try
            {
                // The current mode is read and captured here, at trigger time, so the queued
                // lambda uses this value even if the mode changes before it runs.
                string difficulty = GameSetup.Difficulty.ToString();
                // Peaceful is first in the list below, so there is no lower level to step to.
                if (difficulty == "Peaceful")
                    return EffectResult.Retry;

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    var modes = new string[] { "Peaceful", "Normal", "Hard", "HardSurvival" };
                    // The new mode is the entry just before the current one. For "Hard", IndexOf
                    // gives 2, index 1 is "Normal", and the command becomes "setdifficultymode
                    // normal".
                    string newDifficulty = modes[Array.IndexOf(modes, difficulty) - 1].ToLower();
                    Base.debugConsole.HandleConsoleInput("setdifficultymode " + newDifficulty);

                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " decreased the difficulty to " + newDifficulty + "!");
                });
            }
            catch (Exception) { return EffectResult.Retry; }

            return EffectResult.Success;
        }
    }

    [MLCC_TimedEffectData(
            ID = "fakehits",
            Name = "Fake Hits",
            Description = "Slap the player a bunch of times",
            Categories = new[] { "Player" },
            Duration = 30f,
            Price = 50,
            Morality = Morality.Neutral)]
    class FakeHits : MLCC_TimedEffect
    {
        // Sends one fake hit right away; the rest of the slaps come from OnUpdate while the timed
        // effect lasts.
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            CrowdControl.ActionQueue.Enqueue(() =>
            {
                Base.debugConsole.HandleConsoleInput("fakehitplayer");

                Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " is slapping you!");
            });

            return EffectResult.Success;
        }

        // Each fake hit is a one-off console command, so there is nothing to undo. This returns
        // true whatever force is.
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            return true;
        }

        // Base.hitCount works as an update counter shared through Base. It rises by one per update
        // and fires a hit only when it equals 60 exactly.
        public override void OnUpdate()
        {
            if (Base.hitCount == 60)
            {
                // Only the console command and the counter reset are queued. The increment below
                // still runs at once, so the counter passes 60 before the reset lands, and the
                // equality test cannot fire twice for the same hit.
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    Base.debugConsole.HandleConsoleInput("fakehitplayer");

                    // Next(0, 20) yields 0 to 19, so the next hit comes 41 to 60 increments after
                    // the reset. A reset to 5, for example, needs 55 more increments to reach 60
                    // again.
                    Base.hitCount = Base.rnd.Next(0, 20);
                });
            }

            Base.hitCount++;
        }

        // Returns the same readiness check that OnStart uses as its gate.
        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    [MLCC_TimedEffectData(
            ID = "fastsprint",
            Name = "Fast Sprint Mode",
            Description = "Speed up the player's running significantly",
            Categories = new[] { "Player" },
            Duration = 30f,
            Price = 50,
            Morality = Morality.Neutral)]
    class FastSprint : MLCC_TimedEffect
    {
        // Turns on the speedy run console mode for the timed duration; OnStop turns it off again.
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            // Base.crouchSprint is shared with ForceCrouch. If either effect already holds it,
            // this one is retried, so the two never overlap.
            if (!Base.isReady() || Base.crouchSprint)
                return EffectResult.Retry;

            // The flag is set immediately rather than in the queued lambda, so a second start
            // arriving before the queue runs already sees it taken.
            Base.crouchSprint = true;
            CrowdControl.ActionQueue.Enqueue(() =>
            {
                Base.debugConsole.HandleConsoleInput("speedyrun on");

                Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " activated fast sprint mode!");
            });

            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            CrowdControl.ActionQueue.Enqueue(() =>
            {
                Base.debugConsole.HandleConsoleInput("speedyrun off");
            });

            // Clearing the flag here, outside the lambda, releases it at once for ForceCrouch or
            // another FastSprint.
            Base.crouchSprint = false;
            return true;
        }

        // Nothing happens per update; the console mode stays on until OnStop queues the off
        // command.
        public override void OnUpdate() { }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    [MLCC_TimedEffectData(
            ID = "forcecrouch",
            Name = "Force Crouch",
            Description = "Force the player to remain crouched",
            Categories = new[] { "Player" },
            Duration = 30f,
            Price = 50,
            Morality = Morality.Neutral)]
    class ForceCrouch : MLCC_TimedEffect
    {
        // Keeps the player crouched for the duration by forcing the crouch-toggle preference on
        // and setting the character's crouch flag every update. OnStop then restores the
        // preference.
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady() || Base.crouchSprint)
                return EffectResult.Retry;

            Base.crouchSprint = true;
            // The player's own toggle setting is saved before the queued override, so OnStop can
            // put it back. It must be captured here, while it still holds the player's value.
            Base.crouchToggle = PlayerPreferences.UseCrouchToggle;
            CrowdControl.ActionQueue.Enqueue(() =>
            {
                PlayerPreferences.UseCrouchToggle = true;

                Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " forced you to crouch!");
            });

            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            CrowdControl.ActionQueue.Enqueue(() =>
            {
                // Restores the value saved in OnStart, read when this lambda runs.
                PlayerPreferences.UseCrouchToggle = Base.crouchToggle;
            });

            Base.crouchSprint = false;
            return true;
        }

        // Enqueues one action per update, each setting crouch on the character instance last
        // stored by the FirstPersonCharacter patch. Crouching is therefore reasserted continually
        // rather than once.
        public override void OnUpdate()
        {
            CrowdControl.ActionQueue.Enqueue(() =>
            {
                Base.firstPersonCharacter.crouch = true;
            });
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    [MLCC_EffectData(
            ID = "forceday",
            Name = "Force Daytime",
            Description = "Change the world to daytime",
            Categories = new[] { "World" },
            Price = 50,
            Morality = Morality.Neutral)]
    class ForceDay : MLCC_Effect
    {
        // Jumps the clock to TimeOfDay 0 unless the current value already falls in the window
        // treated as day.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            try
            {
                // The window is 340 and up together with 20 and below. A value of 350 or 10 is
                // retried, while 100 passes and is set to 0.
                if (Base.theForestAtmosphere.TimeOfDay >= 340 || Base.theForestAtmosphere.TimeOfDay <= 20)
                {
                    return EffectResult.Retry;
                }

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    // Written on the atmosphere instance last stored by its Update patch.
                    Base.theForestAtmosphere.TimeOfDay = 0;

                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " changed the time to day!");
                });
            }
            catch (Exception) { return EffectResult.Retry; }

            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(
            ID = "forcenight",
            Name = "Force Nighttime",
            Description = "Change the world to nighttime",
            Categories = new[] { "World" },
            Price = 50,
            Morality = Morality.Neutral)]
    class ForceNight : MLCC_Effect
    {
        // Sets TimeOfDay to 180, the middle of the 160 to 200 window that counts as already night.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            try
            {
                // Both bounds are inclusive: 160 and 200 are retried, while 159 or 201 proceed and
                // become 180.
                if (Base.theForestAtmosphere.TimeOfDay >= 160 && Base.theForestAtmosphere.TimeOfDay <= 200)
                {
                    return EffectResult.Retry;
                }

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    Base.theForestAtmosphere.TimeOfDay = 180;

                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " changed the time to night!");
                });
            }
            catch (Exception) { return EffectResult.Retry; }

            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(
            ID = "fullhealth",
            Name = "Full Health",
            Description = "Fully heal the player",
            Categories = new[] { "Player" },
            Price = 50,
            Morality = Morality.Good)]
    class FullHealth : MLCC_Effect
    {
        // Sets Health to 100 through the stats object cached by the PlayerStats patch.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            // Besides the readiness gate, the request is also retried while Base.invin is set.
            if (!Base.isReady() || Base.invin)
                return EffectResult.Retry;

            try
            {
                // With health at 90 or above the request is retried. At 85 it proceeds, and the
                // queued action sets health to 100.
                if (Base.playerStats.Health >= 90)
                {
                    return EffectResult.Retry;
                }

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    Base.playerStats.Health = 100;

                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " fully healed you!");
                });
            }
            catch (Exception) { return EffectResult.Retry; }

            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(
            ID = "fullness0",
            Name = "Empty Hunger Meter",
            Description = "Empty the player's hunger meter",
            Categories = new[] { "Player" },
            Price = 50,
            Morality = Morality.Evil)]
    class Fullness0 : MLCC_Effect
    {
        // Empties the hunger stat through the "setstat Fullness 0" console command.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            try
            {
                // Retried when playerStats.Fullness reads 0.2 or below. The command itself only
                // goes out from the queue.
                if (Base.playerStats.Fullness <= 0.2)
                {
                    return EffectResult.Retry;
                }

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    Base.debugConsole.HandleConsoleInput("setstat Fullness 0");

                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " emptied your hunger meter!");
                });
            }
            catch (Exception) { return EffectResult.Retry; }

            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(
            ID = "fullness100",
            Name = "Fill Hunger Meter",
            Description = "Fill the player's hunger meter",
            Categories = new[] { "Player" },
            Price = 50,
            Morality = Morality.Good)]
    class Fullness100 : MLCC_Effect
    {
        // Fills the hunger stat through the "setstat Fullness 100" console command.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            try
            {
                // Retried when playerStats.Fullness reads 0.8 or above, the counterpart of the 0.2
                // floor in Fullness0.
                if (Base.playerStats.Fullness >= 0.8)
                {
                    return EffectResult.Retry;
                }

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    Base.debugConsole.HandleConsoleInput("setstat Fullness 100");

                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " filled your hunger meter!");
                });
            }
            catch (Exception) { return EffectResult.Retry; }

            return EffectResult.Success;
        }
    }

    // Items

    [MLCC_EffectData(
            ID = "givecash",
            Name = "Give Cash",
            Description = "Give the player cash",
            Categories = new[] { "Items" },
            Price = 50,
            Morality = Morality.Good)]
    class GiveCash : MLCC_Effect
    {
        // Adds one item 38 through the console unless the player's existing stack of it is full.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            try
            {
                // Scans every possessed item. A matching entry below MaxAmount does not stop the
                // loop; only a full stack returns Retry. With no matching entry, or an empty list,
                // the item is added.
                var items = Base.playerInventory._possessedItems;
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i]._itemId == 38)
                    {
                        if (items[i]._amount == items[i].MaxAmount)
                        {
                            return EffectResult.Retry;
                        }
                    }
                }

                // No inventory change is made here; the additem command runs later from the queue.
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    Base.debugConsole.HandleConsoleInput("additem 38");

                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you cash!");
                });
            } 
            catch (Exception) { return EffectResult.Retry; }
            
            return EffectResult.Success;
        }
    }

    // Weapons

    [MLCC_EffectData(
            ID = "givechainsaw",
            Name = "Give Chainsaw",
            Description = "Give the player a chainsaw",
            Categories = new[] { "Weapons", "Give Weapon" },
            Price = 50,
            Morality = Morality.Good)]
    class GiveChainsaw : MLCC_Effect
    {
        // Gives item 261 together with item 262, putting the equipped weapon away first.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            try
            {
                // Unlike the stack checks in GiveCash and GiveCompass, owning item 261 in any
                // amount retries the request.
                var items = Base.playerInventory._possessedItems;
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i]._itemId == 261)
                    {
                        return EffectResult.Retry;
                    }
                }

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    // Stashing comes before the additem commands in the same queued action, so the
                    // held weapon is put away first.
                    Base.playerInventory.StashEquipedWeapon(false);

                    Base.debugConsole.HandleConsoleInput("additem 261");
                    // Both commands run in one queued action, so the two items are added together.
                    Base.debugConsole.HandleConsoleInput("additem 262");

                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a chainsaw!");
                });
            }
            catch (Exception) { return EffectResult.Retry; }

            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(
            ID = "giveclimbingaxe",
            Name = "Give Climbing Axe",
            Description = "Give the player a climbing axe",
            Categories = new[] { "Weapons", "Give Weapon" },
            Price = 50,
            Morality = Morality.Good)]
    class GiveClimbingAxe : MLCC_Effect
    {
        // Follows the same pattern as GiveChainsaw for item 138. It is retried if the item is
        // already owned; otherwise the equipped weapon is stashed and one additem command is sent.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            try
            {
                var items = Base.playerInventory._possessedItems;
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i]._itemId == 138)
                    {
                        return EffectResult.Retry;
                    }
                }

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    Base.playerInventory.StashEquipedWeapon(false);

                    Base.debugConsole.HandleConsoleInput("additem 138");

                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a climbing axe!");
                });
            }
            catch (Exception) { return EffectResult.Retry; }

            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(
            ID = "giveclub",
            Name = "Give Club",
            Description = "Give the player a club",
            Categories = new[] { "Weapons", "Give Weapon" },
            Price = 50,
            Morality = Morality.Good)]
    class GiveClub : MLCC_Effect
    {
        // Uses the same owned-check, stash and add sequence, for item 96.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            try
            {
                var items = Base.playerInventory._possessedItems;
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i]._itemId == 96)
                    {
                        return EffectResult.Retry;
                    }
                }

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    Base.playerInventory.StashEquipedWeapon(false);

                    Base.debugConsole.HandleConsoleInput("additem 96");

                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a club!");
                });
            }
            catch (Exception) { return EffectResult.Retry; }

            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(
            ID = "givecompass",
            Name = "Give Compass",
            Description = "Give the player a compass",
            Categories = new[] { "Items" },
            Price = 50,
            Morality = Morality.Good)]
    class GiveCompass : MLCC_Effect
    {
        // Adds item 173 unless its stack is at MaxAmount, then equips it in place of whatever is
        // in the left hand.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            try
            {
                // As in GiveCash, only a full stack stops the effect, and a partial stack still
                // gets one more added.
                var items = Base.playerInventory._possessedItems;
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i]._itemId == 173)
                    {
                        if (items[i]._amount == items[i].MaxAmount)
                        {
                            return EffectResult.Retry;
                        }
                    }
                }

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    // The additem command runs first, then the left hand is stashed, then Equip is
                    // called for the same item ID. All three happen in one queued action, in this
                    // order.
                    Base.debugConsole.HandleConsoleInput("additem 173");

                    Base.playerInventory.StashLeftHand();
                    Base.playerInventory.Equip(173, false);
                    
                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a compass!");
                });
            }
            catch (Exception) { return EffectResult.Retry; }

            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(
            ID = "givecraftedaxe",
            Name = "Give Crafted Axe",
            Description = "Give the player a crafted axe",
            Categories = new[] { "Weapons", "Give Weapon" },
            Price = 50,
            Morality = Morality.Good)]
    class GiveCraftedAxe : MLCC_Effect
    {
        // Uses the owned-check, stash and add sequence for item 87.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            try
            {
                var items = Base.playerInventory._possessedItems;
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i]._itemId == 87)
                    {
                        return EffectResult.Retry;
                    }
                }

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    Base.playerInventory.StashEquipedWeapon(false);

                    Base.debugConsole.HandleConsoleInput("additem 87");

                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a crafted axe!");
                });
            }
            catch (Exception) { return EffectResult.Retry; }

            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(
            ID = "givecraftedbow",
            Name = "Give Crafted Bow",
            Description = "Give the player a crafted bow",
            Categories = new[] { "Weapons", "Give Weapon" },
            Price = 50,
            Morality = Morality.Good)]
    class GiveCraftedBow : MLCC_Effect
    {
        // Gives item 79 plus arrows, and is retried if item 79 is already owned.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            try
            {
                var items = Base.playerInventory._possessedItems;
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i]._itemId == 79)
                    {
                        return EffectResult.Retry;
                    }
                }

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    Base.playerInventory.StashEquipedWeapon(false);

                    Base.debugConsole.HandleConsoleInput("additem 79");
                    // This command names the item by word rather than numeric ID, and is sent in
                    // the same action as the bow.
                    Base.debugConsole.HandleConsoleInput("additem arrows");

                    Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a crafted bow!");
                });
            }
            catch (Exception) { return EffectResult.Retry; }

            return EffectResult.Success;
        }
    }
}
