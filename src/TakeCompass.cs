/*
 * Removes one inventory entry with item id 173 from the player. It first confirms that the
 * possessed-items list holds one, then queues an action that finds it again, sends removeitem 173,
 * deletes it from the list and the _possessedItemCache dictionary, and shows a HUD message naming
 * the requesting user.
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
    [MLCC_EffectData(ID = "takecompass", Name = "Take Compass", Price = 50, Morality = Morality.Negative, Description = "Take compass from the player", Categories = new string[] {"Items"})]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class TakeCompass : MLCC_Effect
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
                    if (items[i]._itemId == 173)
                    {
                        found = true;
                        break;
                    }
                }

                // Returning Retry when no entry with id 173 is present means nothing is queued for
                // a player without one.
                if (!found) return EffectResult.Retry;

                CrowdControl.ActionQueue.Enqueue(() => {
                    List<InventoryItem> currentItems = playerInventory._possessedItems;
                    for (int j = 0; j < currentItems.Count; j++)
                    {
                        if (currentItems[j]._itemId == 173)
                        {
                            debugConsole.HandleConsoleInput("removeitem 173");
                            currentItems.RemoveAt(j);
                            // The cache is read and written back through getProperty and
                            // setProperty; removing key 173 there matches the list entry just
                            // deleted.
                            Dictionary<int, InventoryItem> cache = (Dictionary<int, InventoryItem>)getProperty(playerInventory, "_possessedItemCache");
                            cache.Remove(173);
                            setProperty(playerInventory, "_possessedItemCache", cache);
                            hudGui.ShowTodoListMessage(effectInstance.user.name + " took a compass from you!");
                            // Return ends the loop right after RemoveAt, so indices never shift
                            // under it and only one entry is removed.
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
