/*
 * Crowd Control effect that takes one randomly chosen food item from the player. A map from item
 * ID to display name defines which IDs count as food. Every list entry with such an ID becomes a
 * candidate, and one candidate is drawn. Its ID is captured by the queued action, which later
 * removes the first entry with that ID from the list and the private cache and shows the mapped
 * name. No candidates, an unready game or an exception give FAILURE_TEMPORARY.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using System;

using WarpWorld.CrowdControl;
using WarpWorld.CrowdControl.Classes;

namespace TestEffectPack
{
    [MLCC_EffectData(
        ID          = "takefood",
        Name        = "Take Food",
        Price       = 50,
        Morality    = Morality.VERY_BAD,
        Description = "Take food from the player",
        Categories  = new[] {"Items"}
    )]
    internal class TakeFood : MLCC_Effect
    {
        override public EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.FAILURE_TEMPORARY;

            try
            {
                // The map is rebuilt on each trigger. Add would throw on a repeated key, so each
                // ID may appear in it once only.
                var foodTypes = new System.Collections.Generic.Dictionary<int, string>();

                foodTypes.Add(211, "blackberries");
                foodTypes.Add(114, "blueberries");
                foodTypes.Add(113, "snowberries");
                foodTypes.Add(112, "twinberries");
                foodTypes.Add(115, "amanita mushrooms");
                foodTypes.Add(116, "chanterelle mushrooms");
                foodTypes.Add(278, "deer mushrooms");
                foodTypes.Add(277, "jack mushrooms");
                foodTypes.Add(276, "liberty cap mushrooms");
                foodTypes.Add(275, "puff mushrooms");
                foodTypes.Add(89, "snacks");
                foodTypes.Add(127, "fish");
                foodTypes.Add(181, "oysters");
             
                // getInventoryItemCount() can fail with private dict functions so do a direct look and fail fast
                var possessedItems = Base.playerInventory._possessedItems;
                // Holds one ID per matching list entry rather than one per food type, so
                // duplicates are expected.
                var availableFood = new System.Collections.Generic.List<int>();
                for (int i = 0; i < possessedItems.Count; i++)
                    if (foodTypes.ContainsKey(possessedItems[i]._itemId)) availableFood.Add(possessedItems[i]._itemId);
                if (availableFood.Count == 0) return EffectResult.FAILURE_TEMPORARY;
                // The draw picks a slot, not a type. With candidates [89, 89, 127, 181], ID 89
                // fills two of four slots and is picked twice as often as each other ID.
                int foodChoice = availableFood[Base.rnd.Next(availableFood.Count)];
                
                CrowdControl.ActionQueue.Enqueue(() => {
                    var items = Base.playerInventory._possessedItems;
                    for (int i = 0; i < items.Count; i++)
                        if (items[i]._itemId == foodChoice) {
                            // Only the drawn ID is removed. Other food stays, even when several
                            // types were candidates.
                            Base.debugConsole.HandleConsoleInput($"removeitem {foodChoice}");
                            items.RemoveAt(i);
                            var cache = (System.Collections.Generic.Dictionary<int, TheForest.Items.Inventory.InventoryItem>)Base.getProperty(Base.playerInventory, "_possessedItemCache");
                            cache.Remove(foodChoice);
                            Base.setProperty(Base.playerInventory, "_possessedItemCache", cache);
                            // foodChoice always has a name here, because it came from keys this
                            // map accepted.
                            Base.hudGui.ShowTodoListMessage(effectInstance.user.name + " took " + foodTypes[foodChoice] + " from you!");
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
