/*
 * Crowd Control effect that takes one inventory entry with item ID 51. OnTriggerEffect only
 * decides whether the effect can apply: the game must be ready and an entry with that ID must be
 * present. If so, it queues the removal and returns SUCCESS. The queued action repeats the search,
 * then removes the first match through the console command, the list and the private cache, and
 * shows a HUD message.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using System;

using WarpWorld.CrowdControl;
using WarpWorld.CrowdControl.Classes;

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID          = "takeflashlight",
        Name        = "Take Flashlight",
        Price       = 50,
        Morality    = Morality.VERY_BAD,
        Description = "Take flashlight from the player",
        Categories  = new[] { "Items"}
    )]
    internal class TakeFlashlight : MLCC_Effect
    {
        override public EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.FAILURE_TEMPORARY;

            try
            {
                // getInventoryItemCount() can fail with private dict functions so do a direct look and fail fast
                var possessedItems = Base.playerInventory._possessedItems;
                // A flag is enough here because the queued action finds the index again itself.
                bool found = false;
                for (int i = 0; i < possessedItems.Count; i++)
                    if (possessedItems[i]._itemId == 51) { found = true; break; }
                if (!found) return EffectResult.FAILURE_TEMPORARY;
                
                CrowdControl.ActionQueue.Enqueue(() => {
                    var items = Base.playerInventory._possessedItems;
                    for (int i = 0; i < items.Count; i++)
                        if (items[i]._itemId == 51) {
                            Base.debugConsole.HandleConsoleInput("removeitem 51");
                            items.RemoveAt(i);
                            // The cache is fetched by name through Base.getProperty, edited in
                            // place, and stored back through Base.setProperty. Removing a key that
                            // is already gone returns false and does not throw.
                            var cache = (System.Collections.Generic.Dictionary<int, TheForest.Items.Inventory.InventoryItem>)Base.getProperty(Base.playerInventory, "_possessedItemCache");
                            cache.Remove(51);
                            Base.setProperty(Base.playerInventory, "_possessedItemCache", cache);
                            Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " took a flashlight from you!");
                            break;
                        }
                });
            }
            catch (Exception)
            {
                // The caught exception is not used; every failure is reported as temporary.
                return EffectResult.FAILURE_TEMPORARY;
            }

            return EffectResult.SUCCESS;
        }
    }
}
