/*
 * Crowd Control effect that takes one randomly chosen drink from the player's inventory. It builds
 * a map from item ID to a display name and collects every list entry whose ID is in that map. One
 * of those entries is picked, and its ID is captured by the queued action. That action later
 * removes the first entry with that ID from the list and the cache and shows the map's name for
 * it. No candidates, an unready game or an exception give FAILURE_TEMPORARY.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using System;

using WarpWorld.CrowdControl;
using WarpWorld.CrowdControl.Classes;

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID          = "takedrink",
        Name        = "Take Drink",
        Price       = 50,
        Morality    = Morality.VERY_BAD,
        Description = "Take drink from the player",
        Categories  = new[] {"Items"}
    )]
    internal class TakeDrink : MLCC_Effect
    {
        override public EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.FAILURE_TEMPORARY;

            try
            {
                // Keys select which item IDs count as drinks, and values supply the wording of the
                // HUD message.
                var drinkTypes = new System.Collections.Generic.Dictionary<int, string>();

                drinkTypes.Add(109, "soda");
                drinkTypes.Add(37, "booze");
             
                // getInventoryItemCount() can fail with private dict functions so do a direct look and fail fast
                var possessedItems = Base.playerInventory._possessedItems;
                var availableDrinks = new System.Collections.Generic.List<int>();
                for (int i = 0; i < possessedItems.Count; i++)
                    if (drinkTypes.ContainsKey(possessedItems[i]._itemId)) availableDrinks.Add(possessedItems[i]._itemId);
                if (availableDrinks.Count == 0) return EffectResult.FAILURE_TEMPORARY;
                // Each slot has the same chance in the draw. For example, candidates [109, 109,
                // 37] give ID 109 two slots out of three.
                int drinkChoice = availableDrinks[Base.rnd.Next(availableDrinks.Count)];

                CrowdControl.ActionQueue.Enqueue(() => {
                    var items = Base.playerInventory._possessedItems;
                    for (int i = 0; i < items.Count; i++)
                        if (items[i]._itemId == drinkChoice) {
                            Base.debugConsole.HandleConsoleInput($"removeitem {drinkChoice}");
                            items.RemoveAt(i);
                            var cache = (System.Collections.Generic.Dictionary<int, TheForest.Items.Inventory.InventoryItem>)Base.getProperty(Base.playerInventory, "_possessedItemCache");
                            cache.Remove(drinkChoice);
                            Base.setProperty(Base.playerInventory, "_possessedItemCache", cache);
                            // The lookup cannot miss, because drinkChoice was taken from IDs that
                            // passed ContainsKey on this same map.
                            Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " took " + drinkTypes[drinkChoice] + " from you!");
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
