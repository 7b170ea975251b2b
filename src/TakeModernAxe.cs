/*
 * A Crowd Control effect that removes one inventory entry with item id 88 from the player. While
 * the mod is not ready, or no entry with that id is held, the answer is Retry. Otherwise a queued
 * action takes out the first match and shows a HUD message with the viewer's name.
 */
using ML_CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using static TestEffectPack.Base;
using ML_CrowdControl.Effects.Enums;
using ML_CrowdControl.Networking;
using MelonLoader;
using System;
using System.Timers;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "takemodernaxe", Name = "Take Modern Axe", Price = 50, Morality = Morality.Neutral, Description = "Take a modern axe from the player", Categories = new[] { "Weapons", "Take Weapon" })]
    class TakeModernAxe : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!isReady())
            {
                return EffectResult.Retry;
            }

            try
            {
                var possessedItems = playerInventory._possessedItems;

                // This scan runs before anything is queued, so an empty or non-matching inventory
                // gives Retry, not Success.
                bool hasAxe = false;

                for (int x = 0; x < possessedItems.Count; x++)
                {
                    if (possessedItems[x]._itemId == 88)
                    {
                        hasAxe = true;

                        break;
                    }
                }

                if (!hasAxe)
                {
                    return EffectResult.Retry;
                }

                CrowdControl.ActionQueue.Enqueue(() =>
                {
                    // The inventory is re-read inside the action, since it may have changed since
                    // queueing. With no match, the loop just ends: no command, no message.
                    var currentItems = playerInventory._possessedItems;

                    for (int x = 0; x < currentItems.Count; x++)
                    {
                        if (currentItems[x]._itemId == 88)
                        {
                            // The console command, the direct RemoveAt on the list and the cache
                            // edit below together drop the item.
                            debugConsole.HandleConsoleInput("removeitem 88");
                            currentItems.RemoveAt(x);

                            // The private cache is fetched by name and cast to Dictionary<int,
                            // InventoryItem>. Key 88 is removed (this does nothing if the key is
                            // absent), and the dictionary is written back.
                            var _possessedItemCache = (System.Collections.Generic.Dictionary<int, TheForest.Items.Inventory.InventoryItem>)getProperty(playerInventory, "_possessedItemCache");
                            _possessedItemCache.Remove(88);
                            setProperty(playerInventory, "_possessedItemCache", _possessedItemCache);

                            hudGui.ShowTodoListMessage(effectInstance.user.name + " took a modern axe from you!");

                            // The loop breaks so that only one entry is taken.
                            break;
                        }
                    }
                });
            }
            catch (Exception)
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }
}
