/*
 * Crowd Control effect that removes one inventory entry whose item ID is 230. The trigger returns
 * FAILURE_TEMPORARY while the game is not ready, when no entry has that ID, or when the check
 * throws. Otherwise it queues an action on CrowdControl.ActionQueue and returns SUCCESS. The
 * queued action removes the first matching entry, using the console command, the list and the
 * cache, then names the viewer on the HUD.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using System;

using WarpWorld.CrowdControl;
using WarpWorld.CrowdControl.Classes;

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID          = "takeflintlockpistol",
        Name        = "Take Flintlock Pistol",
        Price       = 50,
        Morality    = Morality.VERY_BAD,
        Description = "Take a from the player",
        Categories  = new[] { "Weapons", "Take Weapon" }
    )]
    internal class TakeFlintlockPistol : MLCC_Effect
    {
        override public EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.FAILURE_TEMPORARY;

            try
            {
                // getInventoryItemCount() can fail with private dict functions so do a direct look and fail fast
                var possessedItems = Base.playerInventory._possessedItems;
                bool found = false;
                // Scans the raw list; a single entry with ID 230 is enough to let the effect
                // proceed.
                for (int i = 0; i < possessedItems.Count; i++)
                    if (possessedItems[i]._itemId == 230) { found = true; break; }
                if (!found) return EffectResult.FAILURE_TEMPORARY;
                
                CrowdControl.ActionQueue.Enqueue(() => {
                    var items = Base.playerInventory._possessedItems;
                    // The rescan matters because other queued actions or gameplay may change the
                    // list between the check and this run.
                    for (int i = 0; i < items.Count; i++)
                        if (items[i]._itemId == 230) {
                            Base.debugConsole.HandleConsoleInput("removeitem 230");
                            items.RemoveAt(i);
                            var cache = (System.Collections.Generic.Dictionary<int, TheForest.Items.Inventory.InventoryItem>)Base.getProperty(Base.playerInventory, "_possessedItemCache");
                            cache.Remove(230);
                            Base.setProperty(Base.playerInventory, "_possessedItemCache", cache);
                            Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " took a flintlock pistol from you!");
                            // Ends the loop right after RemoveAt; continuing would skip the
                            // element that shifted into index i.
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
