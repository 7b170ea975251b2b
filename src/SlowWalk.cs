/*
 * Timed effect that slows player one, either on foot or in a plane. On foot it reads the motor's
 * private properties by reflection and, only when moveSpeed is exactly 490f, queues setting it to
 * 250f. In a plane it reads the public properties and, only when speed is exactly 520f, queues
 * speed 250f and shrunkSpeed 375f. Base.slowwalk is set after a successful enqueue. OnStop queues
 * the reverse writes, choosing the branch again by Base.isPlane when the delegate runs, and clears
 * the flag whether or not queuing throws.
 */
using System;
using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_TimedEffectData(
        ID = "SlowWalk",
        Name = "Slow Walk",
        Duration = 30f,
        Description = "Reduces the player's movement speed",
        Price = 100U,
        Categories = new string[]
        {
        "Player 1",
        "Walking"
        },
        Morality = Morality.Good)]
    internal class SlowWalk : MLCC_TimedEffect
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
                try
                {
                    if (!Base.isPlane())
                    {
                        LevelPlayerController player = PlayerManager.GetPlayer(PlayerId.PlayerOne) as LevelPlayerController;
                        // Only the on-foot branch checks FreezePosition; the plane branch has no
                        // such guard.
                        if (player.weaponManager.FreezePosition)
                        {
                            result = EffectResult.Retry;
                            return result;
                        }
                        var field = player.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                        LevelPlayerMotor.Properties prop = (LevelPlayerMotor.Properties)field.GetValue(player.motor);
                        // 490f is the value OnStop restores, so the effect refuses to start on an
                        // already slowed or otherwise changed moveSpeed.
                        if (prop.moveSpeed != 490f)
                        {
                            result = EffectResult.Retry;
                            return result;
                        }
                        PatchA.ActionQueue.Enqueue(delegate
                        {
                            prop.moveSpeed = 250f;
                        });
                    }
                    else
                    {
                        PlanePlayerController player = PlayerManager.GetPlayer<PlanePlayerController>(PlayerId.PlayerOne);
                        PlanePlayerMotor.Properties prop = player.motor.properties;
                        // Only speed is checked before the plane branch starts; shrunkSpeed is
                        // overwritten whatever its current value.
                        if (prop.speed != 520f)
                        {
                            result = EffectResult.Retry;
                            return result;
                        }
                        PatchA.ActionQueue.Enqueue(delegate
                        {
                            // Both plane speeds are written in the same queued delegate, so they
                            // change together.
                            prop.speed = 250f;
                            prop.shrunkSpeed = 375f;
                        });
                    }
                }
                catch (Exception)
                {
                    result = EffectResult.Retry;
                    return result;
                }
                Base.slowwalk = true;
                result = EffectResult.Success;
            }
            return result;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            try
            {
                PatchA.ActionQueue.Enqueue(delegate
                {
                    // The branch is chosen from Base.isPlane when the queued restore runs, not
                    // from the branch OnStart took.
                    if (!Base.isPlane())
                    {
                        LevelPlayerController player = PlayerManager.GetPlayer(PlayerId.PlayerOne) as LevelPlayerController;
                        LevelPlayerMotor.Properties prop = (LevelPlayerMotor.Properties)player.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(player.motor);
                        prop.moveSpeed = 490f;
                    }
                    else
                    {
                        PlanePlayerController player = PlayerManager.GetPlayer<PlanePlayerController>(PlayerId.PlayerOne);
                        PlanePlayerMotor.Properties prop = player.motor.properties;
                        prop.speed = 520f;
                        prop.shrunkSpeed = 720f;
                    }
                });
            }
            catch (Exception)
            {
                // The flag is cleared and true is returned on both paths.
                Base.slowwalk = false;
                return true;
            }

            Base.slowwalk = false;
            return true;
        }

        public override bool ShouldRun()
        {
            bool result;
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
