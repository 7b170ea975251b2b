/*
 * Timed effect that stops player one's shooting for its duration. OnStart returns Retry unless
 * Base reports ready, in a level with player one ready, and the stage is neither ultra nor
 * mausoleum. It then queues a call that ends the current weapon's firing, using the plane or
 * on-foot weapon type as needed, and sets the shared Base.noFire flag. OnStop clears that flag.
 * ShouldRun repeats only the ready, level and player-one checks.
 */
using System;
using System.Reflection;
using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_TimedEffectData(
        ID = "NoFire",
        Name = "Disable Firing",
        Duration = 10f,
        Description = "Prevents the player from shooting for a short time",
        Price = 200U,
        Categories = new string[]
        {
        "Firing"
        },
        Morality = Morality.Good)]
    internal class NoFire : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            EffectResult result;
            if (!Base.isReady() || !Base.inLevel() || !Base.P1Ready())
            {
                result = EffectResult.Retry;
            }
            else
            {
                // Ultra and mausoleum stages are both rejected before any work is done. The order
                // of these two checks does not change the outcome, since each only yields Retry.
                if (Base.ultra)
                {
                    result = EffectResult.Retry;
                }
                else
                {
                    if (Base.isMausoleum())
                    {
                        result = EffectResult.Retry;
                    }
                    else
                    {
                        try
                        {
                            PatchA.ActionQueue.Enqueue(delegate
                            {
                                // Plane and on-foot players use different controller and weapon
                                // types, so the same private-method call is written twice, each
                                // with its matching Mode enum.
                                if (!Base.isPlane())
                                {
                                    LevelPlayerController levelPlayerController = PlayerManager.GetPlayer(PlayerId.PlayerOne) as LevelPlayerController;
                                    AbstractLevelWeapon currentWeapon = levelPlayerController.weaponManager.CurrentWeapon;
                                    // endFiring is non-public, so it is looked up by reflection on
                                    // the weapon's runtime type and invoked with Mode.Single as
                                    // its only argument.
                                    MethodInfo method = currentWeapon.GetType().GetMethod("endFiring", BindingFlags.Instance | BindingFlags.NonPublic);
                                    method.Invoke(currentWeapon, new object[]
                                    {
                                AbstractLevelWeapon.Mode.Single
                                    });
                                }
                                else
                                {
                                    PlanePlayerController player = PlayerManager.GetPlayer<PlanePlayerController>(PlayerId.PlayerOne);
                                    AbstractPlaneWeapon currentWeapon = player.weaponManager.CurrentWeapon;
                                    MethodInfo method = currentWeapon.GetType().GetMethod("endFiring", BindingFlags.Instance | BindingFlags.NonPublic);
                                    method.Invoke(currentWeapon, new object[]
                                    {
                                AbstractPlaneWeapon.Mode.Single
                                    });
                                }
                            });
                        }
                        catch (Exception)
                        {
                            result = EffectResult.Retry;
                            return result;
                        }
                        // The flag is set only after the enqueue succeeded. A throw above returns
                        // Retry and leaves noFire untouched.
                        Base.noFire = true;
                        result = EffectResult.Success;
                    }
                }
            }
            return result;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            // Clears the flag and reports success even when force is false. Nothing here restarts
            // firing.
            Base.noFire = false;
            return true;
        }

        public override bool ShouldRun()
        {
            bool result;
            // Ultra and mausoleum are not rechecked here, unlike in OnStart.
            if (!Base.isReady() || !Base.inLevel() || !Base.P1Ready())
            {
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }
    }
}
