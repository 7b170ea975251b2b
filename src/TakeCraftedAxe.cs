/*
 * Crowd Control effect that removes one inventory entry whose item ID is 87. OnTriggerEffect only
 * checks readiness and whether such an entry exists, queues the removal on
 * CrowdControl.ActionQueue and returns SUCCESS at once. When the item is absent or a step throws,
 * it returns FAILURE_TEMPORARY instead. The queued action does the inventory edits and shows a HUD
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
        ID          = "takecraftedaxe",
        Name        = "Take Crafted Axe",
        Price       = 50,
        Morality    = Morality.VERY_BAD,
        Description = "Take a crafted axe from the player",
        Categories  = new[] { "Weapons", "Take Weapon"}
    )]
    internal class TakeCraftedAxe : MLCC_Effect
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
                    if (possessedItems[i]._itemId == 87) { found = true; break; }
                if (!found) return EffectResult.FAILURE_TEMPORARY;
                
                // The lambda runs later, after SUCCESS has been returned and outside this try. It
                // rescans because the entry found above may be gone by then; in that case it
                // changes nothing and shows no message.
                CrowdControl.ActionQueue.Enqueue(() => {
                    var items = Base.playerInventory._possessedItems;
                    for (int i = 0; i < items.Count; i++)
                        if (items[i]._itemId == 87) {
                            Base.debugConsole.HandleConsoleInput("removeitem 87");
                            items.RemoveAt(i);
                            // Reads the private cache by field name and casts it to the dictionary
                            // type. Dictionary.Remove on an absent key returns false without
                            // throwing.
                            var cache = (System.Collections.Generic.Dictionary<int, TheForest.Items.Inventory.InventoryItem>)Base.getProperty(Base.playerInventory, "_possessedItemCache");
                            cache.Remove(87);
                            Base.setProperty(Base.playerInventory, "_possessedItemCache", cache);
                            Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " took a crafted axe from you!");
                            // Only the first matching entry is taken per trigger.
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
