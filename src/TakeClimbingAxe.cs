/*
 * Removes one inventory entry with item id 138 from the player. It checks the possessed-items list
 * and returns Retry if none is held. Otherwise it queues an action that finds the entry again,
 * sends removeitem, deletes the entry from both the list and the _possessedItemCache dictionary,
 * and posts a HUD message naming the user.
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
    [MLCC_EffectData(ID = "takeclimbingaxe", Name = "Take Climbing Axe", Price = 50, Morality = Morality.Negative, Description = "Take a climbing axe from the player", Categories = new string[] { "Weapons", "Take Weapon" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class TakeClimbingAxe : MLCC_Effect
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
                    if (items[i]._itemId == 138)
                    {
                        found = true;
                        break;
                    }
                }

                // Whether the item is held is decided from this snapshot; when it is absent, the
                // effect is retried instead of queueing anything.
                if (!found) return EffectResult.Retry;

                CrowdControl.ActionQueue.Enqueue(() => {
                    List<InventoryItem> currentItems = playerInventory._possessedItems;
                    for (int j = 0; j < currentItems.Count; j++)
                    {
                        if (currentItems[j]._itemId == 138)
                        {
                            debugConsole.HandleConsoleInput("removeitem 138");
                            currentItems.RemoveAt(j);
                            // The cache is fetched with getProperty, key 138 is removed, and the
                            // cache is stored back with setProperty, keeping it matched to the
                            // list edited just above. Dictionary.Remove on an absent key simply
                            // returns false.
                            Dictionary<int, InventoryItem> cache = (Dictionary<int, InventoryItem>)getProperty(playerInventory, "_possessedItemCache");
                            cache.Remove(138);
                            setProperty(playerInventory, "_possessedItemCache", cache);
                            hudGui.ShowTodoListMessage(effectInstance.user.name + " took a climbing axe from you!");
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
