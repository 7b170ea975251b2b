using System;
using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    /// <summary>
    /// Timed effect that slows Player 1 for 30 seconds, with separate values for ground and plane
    /// levels.
    /// </summary>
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
            bool flag = !Base.isReady() || !Base.inLevel() || !Base.P1Ready();
            EffectResult result;
            if (flag)
            {
                result = EffectResult.Retry;
            }
            else
            {
                try
                {
                    bool flag2 = !Base.isPlane();
                    if (flag2)
                    {
                        LevelPlayerController player = PlayerManager.GetPlayer(PlayerId.PlayerOne) as LevelPlayerController;
                        bool freezePosition = player.weaponManager.FreezePosition;
                        if (freezePosition)
                        {
                            result = EffectResult.Retry;
                            return result;
                        }
                        var DamageReceiver = player.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                        LevelPlayerMotor.Properties prop = (LevelPlayerMotor.Properties)DamageReceiver.GetValue(player.motor);
                        // The ground default must be exactly 490. Any other value means the speed
                        // is already changed, so the effect retries.
                        bool flag3 = prop.moveSpeed != 490f;
                        if (flag3)
                        {
                            result = EffectResult.Retry;
                            return result;
                        }
                        PatchA.ActionQueue.Enqueue(delegate
                        {
                            // 250 is about half the ground default of 490.
                            prop.moveSpeed = 250f;
                        });
                    }
                    else
                    {
                        PlanePlayerController player2 = PlayerManager.GetPlayer<PlanePlayerController>(PlayerId.PlayerOne);
                        PlanePlayerMotor.Properties prop = player2.motor.properties;
                        // The plane default must be exactly 520 before slowing.
                        bool flag4 = prop.speed != 520f;
                        if (flag4)
                        {
                            result = EffectResult.Retry;
                            return result;
                        }
                        PatchA.ActionQueue.Enqueue(delegate
                        {
                            // Normal plane speed is lowered from 520 to 250, and shrunk speed from
                            // 720 to 375. Both are restored in OnStop.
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

        // Always returns true. The level type is checked again when the queued action runs, so the
        // right set of properties is restored.
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            try
            {
                PatchA.ActionQueue.Enqueue(delegate
                {
                    bool flag2 = !Base.isPlane();
                    if (flag2)
                    {
                        LevelPlayerController player = PlayerManager.GetPlayer(PlayerId.PlayerOne) as LevelPlayerController;
                        Type type2 = player.motor.GetType();
                        LevelPlayerMotor.Properties prop2 = (LevelPlayerMotor.Properties)type2.GetField("properties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(player.motor);
                        prop2.moveSpeed = 490f;
                    }
                    else
                    {
                        PlanePlayerController player2 = PlayerManager.GetPlayer<PlanePlayerController>(PlayerId.PlayerOne);
                        PlanePlayerMotor.Properties prop = player2.motor.properties;
                        prop.speed = 520f;
                        prop.shrunkSpeed = 720f;
                    }
                });
            }
            catch (Exception)
            {
                Base.slowwalk = false;
                bool flag1 = true;
                return flag1;
            }

            Base.slowwalk = false;
            bool flag = true;
            return flag;
        }

        public override bool ShouldRun()
        {
            bool flag = !Base.isReady() || !Base.inLevel() || !Base.P1Ready();
            bool result;
            if (flag)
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
