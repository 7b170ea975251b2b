/*
 * Crowd Control effect that removes a single inventory entry whose item ID is 95. The trigger
 * first rejects the request while the game is not ready or when no entry has that ID. Otherwise it
 * queues the edit and reports SUCCESS. When the queue runs the action, it searches again and, on
 * the first hit, issues the console command, removes the entry and the cache key, and shows a
 * message naming the viewer.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using System;

using WarpWorld.CrowdControl;
using WarpWorld.CrowdControl.Classes;

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID          = "takecraftedclub",
        Name        = "Take Crafted Club",
        Price       = 50,
        Morality    = Morality.VERY_BAD,
        Description = "Take a crafted club from the player",
        Categories  = new[] { "Weapons", "Take Weapon" }
    )]
    internal class TakeCraftedClub : MLCC_Effect
    {
        override public EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.FAILURE_TEMPORARY;

            try
            {
                // getInventoryItemCount() can fail with private dict functions so do a direct look and fail fast
                var possessedItems = Base.playerInventory._possessedItems;
                bool found = false;
                for (int i = 0; i < possessedItems.Count; i++)
                    if (possessedItems[i]._itemId == 95) { found = true; break; }
                if (!found) return EffectResult.FAILURE_TEMPORARY;
                
                // Removal is deferred to the action queue, so SUCCESS means only that the action
                // was queued. If the item has left the inventory by then, the loop finds nothing.
                CrowdControl.ActionQueue.Enqueue(() => {
                    var items = Base.playerInventory._possessedItems;
                    for (int i = 0; i < items.Count; i++)
                        if (items[i]._itemId == 95) {
                            Base.debugConsole.HandleConsoleInput("removeitem 95");
                            // Index i points at the entry found before the console command ran.
                            items.RemoveAt(i);
                            var cache = (System.Collections.Generic.Dictionary<int, TheForest.Items.Inventory.InventoryItem>)Base.getProperty(Base.playerInventory, "_possessedItemCache");
                            cache.Remove(95);
                            Base.setProperty(Base.playerInventory, "_possessedItemCache", cache);
                            Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " took a crafted club from you!");
                            break;
                        }
                });
            }
            catch (Exception e)
            {
                // Covers failures in the check and the enqueue call only; the queued body runs
                // outside this handler.
                return EffectResult.FAILURE_TEMPORARY;
            }

            return EffectResult.SUCCESS;
        }
    }
}
