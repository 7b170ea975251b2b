/*
 * Crowd Control effect that removes one inventory entry with item ID 44. The trigger checks
 * readiness and presence, then queues the removal and returns SUCCESS without waiting for it. The
 * queued action rescans _possessedItems and, on the first match, runs the removeitem console
 * command. It then removes the entry and the matching _possessedItemCache key and announces the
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
        ID          = "takeflaregun",
        Name        = "Take Flare Gun",
        Price       = 50,
        Morality    = Morality.VERY_BAD,
        Description = "Take a flare gun from the player",
        Categories  = new[] { "Weapons", "Take Weapon" }
    )]
    internal class TakeFlareGun : MLCC_Effect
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
                    if (possessedItems[i]._itemId == 44) { found = true; break; }
                // A missing item is reported as a temporary failure so the request is not marked
                // as done.
                if (!found) return EffectResult.FAILURE_TEMPORARY;
                
                // The captured effectInstance is read later, when the action runs, for the
                // viewer's name in the message.
                CrowdControl.ActionQueue.Enqueue(() => {
                    var items = Base.playerInventory._possessedItems;
                    for (int i = 0; i < items.Count; i++)
                        if (items[i]._itemId == 44) {
                            Base.debugConsole.HandleConsoleInput("removeitem 44");
                            items.RemoveAt(i);
                            var cache = (System.Collections.Generic.Dictionary<int, TheForest.Items.Inventory.InventoryItem>)Base.getProperty(Base.playerInventory, "_possessedItemCache");
                            cache.Remove(44);
                            Base.setProperty(Base.playerInventory, "_possessedItemCache", cache);
                            Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " took a flare gun from you!");
                            break;
                        }
                });
            }
            catch (Exception e)
            {
                // Exceptions from the inventory scan or the enqueue end here; exceptions from the
                // lambda body do not, because it runs after this method has returned.
                return EffectResult.FAILURE_TEMPORARY;
            }

            return EffectResult.SUCCESS;
        }
    }
}
