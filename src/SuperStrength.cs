/*
 * Runs a timed effect that sets the player's max and current physical strength to 10000 for its
 * duration and reapplies them on each update. When stopped, it restores a max of 99 and the
 * current value saved at start. Each change is followed by calling setupHeldWeapon through
 * callFunc.
 */
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;

using static TestEffectPack.Base;

using System;

namespace TestEffectPack
{
    [MLCC_TimedEffectData(ID = "superpoweredweapons", Name = "Super Powered Weapons", Duration = 60, Price = 50, Morality = Morality.Positive, Description = "Power up the player's weapons", Categories = new string[] { "Player" })]
    // Your class must extend MLCC_Effect or MLCC_TimedEffect
    internal class SuperStrength : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            // Enqueue player changes to be made on the main thread ONLY
            // To do that, create a new System.Action
            if (!isReady()) return EffectResult.Retry;
            // This is read before the queued raise runs, so it holds the value from before the
            // effect; OnStop writes it back.
            oldStrength = playerStats.PhysicalStrength.CurrentStrength;
            CrowdControl.ActionQueue.Enqueue(() => {
                playerStats.PhysicalStrength.MaxStrength = 10000;
                playerStats.PhysicalStrength.CurrentStrength = 10000;
                //hack to get it to take effect
                callFunc(weaponInfo, "setupHeldWeapon", null);
                hudGui.ShowTodoListMessage(effectInstance.user.name + " powered up your melee weapons!");
            });

            strength = true;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            CrowdControl.ActionQueue.Enqueue(() => {
                playerStats.PhysicalStrength.MaxStrength = 99;
                playerStats.PhysicalStrength.CurrentStrength = oldStrength;
                //hack to get it to take effect
                callFunc(weaponInfo, "setupHeldWeapon", null);
            });

            strength = false;
            return true;
        }

        public override void OnUpdate()
        {
            // A new action is queued on every update, so any change to the strength during the
            // effect is set back to 10000.
            CrowdControl.ActionQueue.Enqueue(() => {
                playerStats.PhysicalStrength.MaxStrength = 10000;
                playerStats.PhysicalStrength.CurrentStrength = 10000;
            });
            // strengthCount must exceed 200, so the weapon refresh runs when the count reaches
            // 201. The count then restarts at 1, and the next refresh comes 201 calls later.
            if (strengthCount > 200)
            {
                CrowdControl.ActionQueue.Enqueue(() => {
                    callFunc(weaponInfo, "setupHeldWeapon", null);
                });
                strengthCount = 0;
            }
            strengthCount++;
        }

        public override bool ShouldRun()
        {
            return isReady();
        }
    }
}
