/*
 * Removes one inventory entry with item id 261 from the player. It first checks the
 * possessed-items list and returns Retry if no such entry is held. Otherwise it queues an action
 * that finds the entry again, sends a removeitem console command, deletes the entry from the list
 * and from the _possessedItemCache dictionary, and shows a HUD message naming the user.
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
    [MLCC_EffectData(ID = "takechainsaw", Name = "Take Chainsaw", Price = 50, Morality = Morality.Negative, Description = "Take a chainsaw from the player", Categories = new string[] { "Weapons", "Take Weapon" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class TakeChainsaw : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady()) return EffectResult.Retry;

            try
            {
                List<InventoryItem> items = playerInventory._possessedItems;
                bool found = false;
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i]._itemId == 261)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found) return EffectResult.Retry;

                CrowdControl.ActionQueue.Enqueue(() => {
                    // The list is searched again when the action runs because the inventory can
                    // change between the check and the queued work; if no match is left by then,
                    // nothing is done.
                    List<InventoryItem> currentItems = playerInventory._possessedItems;
                    for (int j = 0; j < currentItems.Count; j++)
                    {
                        if (currentItems[j]._itemId == 261)
                        {
                            debugConsole.HandleConsoleInput("removeitem 261");
                            currentItems.RemoveAt(j);
                            Dictionary<int, InventoryItem> cache = (Dictionary<int, InventoryItem>)getProperty(playerInventory, "_possessedItemCache");
                            cache.Remove(261);
                            setProperty(playerInventory, "_possessedItemCache", cache);
                            hudGui.ShowTodoListMessage(effectInstance.user.name + " took a chainsaw from you!");
                            // Returning right after RemoveAt stops at the first match, so only one
                            // entry is taken and the loop never continues over the shifted list.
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
