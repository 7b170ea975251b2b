/*
 * Removes one inventory entry with item id 96 from the player. It returns Retry when the
 * possessed-items list has no such entry. Otherwise it queues an action that looks for the entry
 * again, sends removeitem 96, deletes it from the list and the _possessedItemCache dictionary, and
 * shows a HUD message crediting the user.
 */
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using static TestEffectPack.Base;

using System;
using System.Collections.Generic;

using TheForest.Items.Inventory;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "takeclub", Name = "Take Club", Price = 50, Morality = Morality.Negative, Description = "Take a club from the player", Categories = new string[] { "Weapons", "Take Weapon" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class TakeClub : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady()) return EffectResult.Retry;

            try
            {
                List<InventoryItem> items = playerInventory._possessedItems;
                bool found = false;
                // This pre-check only reads the list; the removal happens in the queued action
                // below.
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i]._itemId == 96)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found) return EffectResult.Retry;

                CrowdControl.ActionQueue.Enqueue(() => {
                    List<InventoryItem> currentItems = playerInventory._possessedItems;
                    // The action works on the list as it is when the action runs, so an item
                    // dropped in the meantime leaves nothing to remove and no message is shown.
                    for (int j = 0; j < currentItems.Count; j++)
                    {
                        if (currentItems[j]._itemId == 96)
                        {
                            debugConsole.HandleConsoleInput("removeitem 96");
                            currentItems.RemoveAt(j);
                            Dictionary<int, InventoryItem> cache = (Dictionary<int, InventoryItem>)getProperty(playerInventory, "_possessedItemCache");
                            cache.Remove(96);
                            setProperty(playerInventory, "_possessedItemCache", cache);
                            hudGui.ShowTodoListMessage(effectInstance.user.name + " took a club from you!");
                            // Stops after the first entry with id 96, so a second such entry stays
                            // in the inventory.
                            return;
                        }
                    }
                });

              } catch (Exception e)
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }
}
