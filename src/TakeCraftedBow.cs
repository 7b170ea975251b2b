/*
 * Crowd Control effect that takes one inventory entry with item ID 79 from the player. The trigger
 * call does only a presence check on _possessedItems, then hands the actual removal to
 * CrowdControl.ActionQueue and reports SUCCESS before that removal has run. The queued work issues
 * the removeitem console command, removes the list entry and its cache key, and announces the
 * viewer on the HUD.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using System;

using WarpWorld.CrowdControl;
using WarpWorld.CrowdControl.Classes;

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID          = "takecraftedbow",
        Name        = "Take Crafted Bow",
        Price       = 50,
        Morality    = Morality.VERY_BAD,
        Description = "Take a crafted bow from the player",
        Categories  = new[] { "Weapons", "Take Weapon" }
    )]
    internal class TakeCraftedBow : MLCC_Effect
    {
        override public EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            // Nothing in the inventory is read until the game reports it is ready; the temporary
            // failure leaves the request open to be retried.
            if (!Base.isReady()) return EffectResult.FAILURE_TEMPORARY;

            try
            {
                // getInventoryItemCount() can fail with private dict functions so do a direct look and fail fast
                var possessedItems = Base.playerInventory._possessedItems;
                bool found = false;
                for (int i = 0; i < possessedItems.Count; i++)
                    if (possessedItems[i]._itemId == 79) { found = true; break; }
                // With no matching entry the effect fails temporarily rather than succeeding with
                // no effect.
                if (!found) return EffectResult.FAILURE_TEMPORARY;
                
                CrowdControl.ActionQueue.Enqueue(() => {
                    var items = Base.playerInventory._possessedItems;
                    for (int i = 0; i < items.Count; i++)
                        if (items[i]._itemId == 79) {
                            Base.debugConsole.HandleConsoleInput("removeitem 79");
                            items.RemoveAt(i);
                            // The cache dictionary is written back through setProperty after its
                            // key is removed, so the list and the cache both lose item 79 in the
                            // same queued step.
                            var cache = (System.Collections.Generic.Dictionary<int, TheForest.Items.Inventory.InventoryItem>)Base.getProperty(Base.playerInventory, "_possessedItemCache");
                            cache.Remove(79);
                            Base.setProperty(Base.playerInventory, "_possessedItemCache", cache);
                            Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " took a crafted bow from you!");
                            break;
                        }
                });
                
            }
            catch (Exception e)
            {
                return EffectResult.FAILURE_TEMPORARY;
            }

            return EffectResult.SUCCESS;
        }
    }
}
