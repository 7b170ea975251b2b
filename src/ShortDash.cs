using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using System;
using System.Reflection;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    /// <summary>
    /// Timed effect that cuts Player 1's dash speed from 1100 to 200 for 30 seconds. It runs only
    /// in non-plane levels.
    /// </summary>
    [MLCC_TimedEffectData(
        ID = "ShortDash",
        Name = "Short Dash",
        Duration = 30f,
        Description = "Decreases the length of the player's dash",
        Price = 45U,
        Categories = new string[]
        {
        "Dashing",
        "Player 1"
        },
        Morality = Morality.Good)]
    internal class ShortDash : MLCC_TimedEffect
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
                bool flag2 = Base.isPlane();
                if (flag2)
                {
                    result = EffectResult.Retry;
                }
                else
                {
                    try
                    {
                        LevelPlayerController player = PlayerManager.GetPlayer(PlayerId.PlayerOne) as LevelPlayerController;
                        bool freezePosition = player.weaponManager.FreezePosition;
                        if (freezePosition)
                        {
                            result = EffectResult.Retry;
                            return result;
                        }
                        Type type = player.motor.GetType();
                        var DamageReceiver = type.GetField("properties", BindingFlags.Instance | BindingFlags.NonPublic);
                        // prop refers to the motor's properties object. The queued assignment
                        // changes it in place, so the value is expected to be held by reference.
                        LevelPlayerMotor.Properties prop = (LevelPlayerMotor.Properties)DamageReceiver.GetValue(player.motor);
                        // Only the default of exactly 1100 passes. An already shortened dash
                        // causes a retry instead of stacking.
                        bool flag3 = prop.dashSpeed != 1100f;
                        if (flag3)
                        {
                            result = EffectResult.Retry;
                            return result;
                        }
                        PatchA.ActionQueue.Enqueue(delegate
                        {
                            // 200 is about 18% of the default 1100.
                            prop.dashSpeed = 200f;
                        });
                    }
                    catch (Exception)
                    {
                        result = EffectResult.Retry;
                        return result;
                    }
                    // Set once the change is queued, not once it has been applied.
                    Base.shortdash = true;
                    result = EffectResult.Success;
                }
            }
            return result;
        }

        // Always returns true. The flag is cleared even when queuing throws.
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            try
            {
                // Player 1 is looked up again when the action runs, so the controller in use at
                // that time is restored.
                PatchA.ActionQueue.Enqueue(delegate
                {
                    LevelPlayerController player = PlayerManager.GetPlayer(PlayerId.PlayerOne) as LevelPlayerController;
                    Type type = player.motor.GetType();
                    FieldInfo field2 = type.GetField("properties", BindingFlags.Instance | BindingFlags.NonPublic);
                    LevelPlayerMotor.Properties properties = (LevelPlayerMotor.Properties)field2.GetValue(player.motor);
                    // Restores the same 1100 default that OnStart checks for.
                    properties.dashSpeed = 1100f;
                });
            }
            catch (Exception)
            {
                Base.shortdash = false;
                bool flag1 = true;
                return flag1;
            }

            Base.shortdash = false;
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
                bool flag2 = Base.isPlane();
                if (flag2)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
