/*
 * Defines eighteen crowd-control gift effects, each with a Price of 50 and Morality.good, whose
 * OnTriggerEffect follows one pattern: pass the isReady gate, scan
 * playerInventory._possessedItems, queue a lambda on CrowdControl.ActionQueue, then return
 * Success. A failed gate, a blocking inventory entry or any exception returns RetryNow instead.
 * Weapon-style effects block when their id is present in any amount, and their queued action
 * stashes the equipped weapon before the console's additem commands run. Item-style effects block
 * only when a stack of the chosen id sits at MaxAmount, and the drink and food effects first draw
 * that id at random. Every queued action ends with a HUD message naming the user from the effect
 * instance.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using static TestEffectPack.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    /// <summary>
    /// Registration data for the effect; the two category strings place it under both Weapons and
    /// Give Weapon, alongside the other weapon gifts in this document.
    /// </summary>
    [MLCC_EffectData(
        ID = "givecraftedclub",
        Name = "Give Crafted Club",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player a crafted club",
        Categories = new string[] { "Weapons", "Give Weapon" }
    )]
    class GiveCraftedClub : MLCC_Effect
    {
        // Returns RetryNow without queuing anything if the game is not ready, if id 95 is already
        // owned, or if an exception is thrown; otherwise it queues the gift and returns at once,
        // before the queued action has run.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            // This gate comes first, so nothing is read or queued while isReady reports false.
            if (!isReady())
                return EffectResult.RetryNow;

            // The try covers only the scan and the Enqueue call; the lambda body runs later, when
            // the queue invokes it, so exceptions thrown by additem or the HUD call are not caught
            // here.
            try
            {
                // Presence alone blocks the gift: any entry with id 95 returns RetryNow, whatever
                // its _amount, and an empty list falls through to the queue.
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player has the Crafted Club
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 95)
                        return EffectResult.RetryNow;

                // The work is deferred to the queue rather than done inline; the lambda captures
                // effectInstance, so the sender's name is still available when it runs.
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    // The order inside the action is stash the equipped weapon, add the club, then
                    // notify.
                    playerInventory.StashEquipedWeapon(false);
                    // The id in the command text matches the id tested in the scan, so a later
                    // trigger sees the club and is refused.
                    debugConsole.HandleConsoleInput("additem 95");
                    // The sender's user.name is prefixed to fixed text, e.g. a user named Viewer1
                    // yields "Viewer1 gave you a crafted club!".
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a crafted club!");
                });
            }
            catch (Exception)
            {
                // A swallowed exception gives the same result as the not-ready and already-owned
                // cases.
                return EffectResult.RetryNow;
            }

            // Success only means the action was queued; the item appears once the queue runs the
            // lambda.
            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "givecrossbow",
        Name = "Give Crossbow",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player a crossbow",
        Categories = new string[] { "Weapons", "Give Weapon" }
    )]
    class GiveCrossbow : MLCC_Effect
    {
        // Same flow as GiveCraftedClub with 306 as the blocking id; only 306 is checked, so owning
        // 307 alone does not stop the gift.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player has the crossbow
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 306)
                        return EffectResult.RetryNow;

                // When run, the action stashes the equipped weapon and then issues two additem
                // commands, 306 followed by 307.
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    playerInventory.StashEquipedWeapon(false);
                    debugConsole.HandleConsoleInput("additem 306");
                    // 307 is added on every successful trigger and takes no part in the ownership
                    // check above.
                    debugConsole.HandleConsoleInput("additem 307");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a crossbow!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "givedrink",
        Name = "Give Drink",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player some drink",
        Categories = new string[] { "Items" }
    )]
    class GiveDrink : MLCC_Effect
    {
        // Draws one drink at random and queues a single additem for it. Unlike the weapon effects,
        // owning the drink is allowed; only a stack of the chosen id already at MaxAmount returns
        // RetryNow. For example, _amount 5 with MaxAmount 5 refuses, while 4 goes ahead. No weapon
        // is stashed.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                // The keys double as additem arguments and the values as message text, so one pair
                // here is all a new drink choice needs.
                Dictionary<int, string> drinkTypes = new Dictionary<int, string> { { 109, "soda" }, { 37, "booze" } };

                // The draw below passes rnd.Next(Count) to ElementAt as a position, not an id;
                // with two entries, position 1 selects whichever pair is enumerated second.
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Randomly pick a drink
                int drinkChoice = drinkTypes.ElementAt(rnd.Next(drinkTypes.Count)).Key;

                // Check to see if the player already has the max amount of the randomly chosen drinks
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == drinkChoice)
                        if (playerItems[i]._amount == playerItems[i].MaxAmount)
                            return EffectResult.RetryNow;

                // The lambda captures drinkChoice and drinkTypes, so the queued command and
                // message use the same id that passed the max-amount check.
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    // string.Format builds the command from the chosen key, e.g. 37 gives "additem
                    // 37".
                    debugConsole.HandleConsoleInput(string.Format("additem {0}", drinkChoice));
                    // The name is looked up by the same key, so 109 yields "... gave you soda!".
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you " + drinkTypes[drinkChoice] + "!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "giveflaregun",
        Name = "Give Flare Gun",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player a flare gun",
        Categories = new string[] { "Weapons", "Give Weapon" }
    )]
    class GiveFlareGun : MLCC_Effect
    {
        // Blocks when id 44 is present in any amount, then queues a stash, two additem commands
        // (44, then 43) and the message.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player has the Flare Gun
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 44)
                        return EffectResult.RetryNow;

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    playerInventory.StashEquipedWeapon(false);
                    debugConsole.HandleConsoleInput("additem 44");
                    // 43 is not part of the ownership check, so it is added on every successful
                    // trigger.
                    debugConsole.HandleConsoleInput("additem 43");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a flare gun!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "giveflashlight",
        Name = "Give Flashlight",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player a flashlight",
        Categories = new string[] { "Items" }
    )]
    class GiveFlashlight : MLCC_Effect
    {
        // Combines the item-style check (blocked only when an id 51 stack is at MaxAmount) with an
        // equip step: the queued action adds 51, calls StashLeftHand, then Equip(51, false).
        // StashEquipedWeapon is not called here.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player already has the max amount of flashlights
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 51)
                        if (playerItems[i]._amount == playerItems[i].MaxAmount)
                            return EffectResult.RetryNow;

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    // The add runs before Equip, so id 51 is in the inventory by the time Equip is
                    // asked for it.
                    debugConsole.HandleConsoleInput("additem 51");
                    // StashLeftHand sits between the add and the Equip call; moving it after Equip
                    // changes the order in which the two inventory calls act.
                    playerInventory.StashLeftHand();
                    playerInventory.Equip(51, false);
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a flashlight!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "giveflintlockpistol",
        Name = "Give Flintlock Pistol",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player a flintlock pistol",
        Categories = new string[] { "Weapons", "Give Weapon" }
    )]
    class GiveFlintlockPistol : MLCC_Effect
    {
        // Weapon pattern gated on id 230; the queued action adds 230 and then 231 after stashing
        // the equipped weapon.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player has the flintlock pistol
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 230)
                        return EffectResult.RetryNow;

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    playerInventory.StashEquipedWeapon(false);
                    debugConsole.HandleConsoleInput("additem 230");
                    // 231 is given on every successful trigger and is never checked before
                    // queuing.
                    debugConsole.HandleConsoleInput("additem 231");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a flintlock pistol!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "givefood",
        Name = "Give Food",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player some food",
        Categories = new string[] { "Items" }
    )]
    class GiveFood : MLCC_Effect
    {
        // Same random-pick flow as GiveDrink over a larger table. Only one food is drawn per
        // trigger, so a chosen food at MaxAmount returns RetryNow even when other foods still have
        // room.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                // Thirteen id-to-name pairs; Count (13) bounds the draw, so each pair holds one
                // position, and the name feeds the message, e.g. 127 produces "... gave you
                // fish!".
                Dictionary<int, string> foodTypes = new Dictionary<int, string> { 
                    { 211, "blackberries" }, { 114, "blueberries" }, { 113, "snowberries" }, { 112, "twinberries" }, 
                    { 115, "amanita mushrooms" }, { 116, "chanterelle mushrooms" }, { 278, "deer mushrooms" }, { 277, "jack mushrooms" }, { 276, "liberty cap mushrooms" }, { 275, "puff mushrooms" },
                    { 89, "snacks" }, { 127, "fish" }, { 181, "oysters" } };
                
                // Position 0 of the draw selects the first enumerated pair; the chosen key is what
                // the scan and the console command both use.
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;
                
                // Randomly pick a food type
                int foodChoice = foodTypes.ElementAt(rnd.Next(foodTypes.Count)).Key;

                // Check to see if the player already has the max amount of the randomly chosen food type
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == foodChoice)
                        if (playerItems[i]._amount == playerItems[i].MaxAmount)
                            return EffectResult.RetryNow;

                // The captured foodChoice fixes the item for the queued action at trigger time.
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    // For a chosen key of 181 the command becomes "additem 181".
                    debugConsole.HandleConsoleInput(string.Format("additem {0}", foodChoice));
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you " + foodTypes[foodChoice] + "!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    /// <summary>
    /// Although listed under the weapon categories, its trigger uses the weapon pattern only in
    /// behaviour: presence of 291 blocks, and the equipped weapon is stashed first.
    /// </summary>
    [MLCC_EffectData(
        ID = "givehairspray",
        Name = "Give Hairspray",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player hairspray",
        Categories = new string[] { "Weapons", "Give Weapon" }
    )]
    class GiveHairspray : MLCC_Effect
    {
        // A single id, 291, serves both the ownership check and the additem command.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player has hairspray
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 291)
                        return EffectResult.RetryNow;

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    playerInventory.StashEquipedWeapon(false);
                    debugConsole.HandleConsoleInput("additem 291");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you hairspray!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "givekatana",
        Name = "Give Katana",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player a katana",
        Categories = new string[] { "Weapons", "Give Weapon" }
    )]
    class GiveKatana : MLCC_Effect
    {
        // Weapon pattern with one id, 180, which both gates the gift and is passed to additem.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player has the katana
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 180)
                        return EffectResult.RetryNow;

                // The stash runs before the add, as in the other weapon effects.
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    playerInventory.StashEquipedWeapon(false);
                    debugConsole.HandleConsoleInput("additem 180");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a katana");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "givemachete",
        Name = "Give Machete",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player a machete",
        Categories = new string[] { "Weapons", "Give Weapon" }
    )]
    class GiveMachete : MLCC_Effect
    {
        // Weapon pattern on id 265; an empty inventory or one without 265 leads straight to the
        // queue.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player has the machete
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 265)
                        return EffectResult.RetryNow;

                // Stash, add 265, then show the message; nothing else is given with the machete.
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    playerInventory.StashEquipedWeapon(false);
                    debugConsole.HandleConsoleInput("additem 265");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a machete!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "givemeds",
        Name = "Give Meds",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player meds",
        Categories = new string[] { "Items" }
    )]
    class GiveMeds : MLCC_Effect
    {
        // Item-style check on id 49: owning meds is allowed until a stack of 49 equals MaxAmount,
        // e.g. _amount 2 with MaxAmount 3 proceeds.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player already has the max amount of the meds
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 49)
                        if (playerItems[i]._amount == playerItems[i].MaxAmount)
                            return EffectResult.RetryNow;

                // One additem per trigger, with no weapon stash and no equip step.
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    debugConsole.HandleConsoleInput("additem 49");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you meds!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "givemodernaxe",
        Name = "Give Modern Axe",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player a modern axe",
        Categories = new string[] { "Weapons", "Give Weapon" }
    )]
    class GiveModernAxe : MLCC_Effect
    {
        // Weapon pattern on id 88; the check ignores _amount, so a single 88 entry blocks the
        // gift.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player has the modern axe
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 88)
                        return EffectResult.RetryNow;

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    playerInventory.StashEquipedWeapon(false);
                    debugConsole.HandleConsoleInput("additem 88");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a modern axe!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "givemodernbow",
        Name = "Give Modern Bow",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player a modern bow",
        Categories = new string[] { "Weapons", "Give Weapon" }
    )]
    class GiveModernBow : MLCC_Effect
    {
        // Weapon pattern gated on id 279; the queued action adds the bow and then issues a second
        // command whose argument is a word rather than a number.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player has the modern bow
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 279)
                        return EffectResult.RetryNow;

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    playerInventory.StashEquipedWeapon(false);
                    debugConsole.HandleConsoleInput("additem 279");
                    // The console receives "additem arrows" exactly as written; this item is not
                    // checked before queuing.
                    debugConsole.HandleConsoleInput("additem arrows");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a modern bow!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "giverustyaxe",
        Name = "Give Rusty Axe",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player a rusty axe",
        Categories = new string[] { "Weapons", "Give Weapon" }
    )]
    class GiveRustyAxe : MLCC_Effect
    {
        // Weapon pattern on id 86, with the same stash, add, notify order as the others.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player has the rusty axe
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 86)
                        return EffectResult.RetryNow;

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    playerInventory.StashEquipedWeapon(false);
                    debugConsole.HandleConsoleInput("additem 86");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a rusty axe!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "giveslingshot",
        Name = "Give Slingshot",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player a slingshot",
        Categories = new string[] { "Weapons", "Give Weapon" }
    )]
    class GiveSlingshot : MLCC_Effect
    {
        // Only 281 gates the gift; the queued action adds three ids, 281, 282 and 82, in that
        // order, after stashing the weapon.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player has the slingshot
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 281)
                        return EffectResult.RetryNow;

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    playerInventory.StashEquipedWeapon(false);
                    debugConsole.HandleConsoleInput("additem 281");
                    debugConsole.HandleConsoleInput("additem 282");
                    // 82 is added on every successful trigger, independent of what the scan found.
                    debugConsole.HandleConsoleInput("additem 82");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a slingshot!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "giveteeth",
        Name = "Give Teeth",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player some teeth",
        Categories = new string[] { "Items" }
    )]
    class GiveTeeth : MLCC_Effect
    {
        // Item-style check on id 60: refused only when a stack of 60 already equals MaxAmount.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player already has the max amount of the teeth
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 60)
                        if (playerItems[i]._amount == playerItems[i].MaxAmount)
                            return EffectResult.RetryNow;

                // One additem per trigger, then the message; no stash or equip.
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    debugConsole.HandleConsoleInput("additem 60");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you some teeth!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "givetennisracket",
        Name = "Give Tennis Racket",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player a tennis racket",
        Categories = new string[] { "Weapons", "Give Weapon" }
    )]
    class GiveTennisRacket : MLCC_Effect
    {
        // Weapon pattern on id 184; any 184 entry returns RetryNow before anything is queued.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player has the tennis racket
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 184)
                        return EffectResult.RetryNow;

                // Add the tennis racket if the player doesn't
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    // The stash comes before the add, matching the other weapon gifts.
                    playerInventory.StashEquipedWeapon(false);
                    debugConsole.HandleConsoleInput("additem 184");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you a tennis racket!");
                });
            }
            catch (Exception)
            {
                return EffectResult.RetryNow;
            }

            return EffectResult.Success;
        }
    }
}

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID = "giveupgradedspear",
        Name = "Give Upgraded Spear",
        Price = 50,
        Morality = Morality.good,
        Description = "Give the player an upgraded spear",
        Categories = new string[] { "Weapons", "Give Weapon" }
    )]
    class GiveUpgradedSpear : MLCC_Effect
    {
        // Weapon pattern on id 177, which is both the gate and the additem argument.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
                return EffectResult.RetryNow;

            try
            {
                List<TheForest.Items.Inventory.InventoryItem> playerItems = playerInventory._possessedItems;

                // Check to see if the player has the upgraded spear
                for (int i = 0; i < playerItems.Count; i++)
                    if (playerItems[i]._itemId == 177)
                        return EffectResult.RetryNow;

                // The queued action stashes, adds 177 and shows the message; it runs only after
                // this method has already returned Success.
                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    playerInventory.StashEquipedWeapon(false);
                    debugConsole.HandleConsoleInput("additem 177");
                    hudGui.ShowTodoListMessage(effectInstance.user.name + " gave you an upgraded spear ");
                });
            }
            catch (Exception)
            {
                // Exceptions from the scan or Enqueue land here; failures inside the lambda
                // surface wherever the queue invokes it.
                return EffectResult.RetryNow;
            }

            // Reached only after the scan found no 177 and the action was queued.
            return EffectResult.Success;
        }
    }
}
