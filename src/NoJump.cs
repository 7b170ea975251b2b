/*
 * Timed effect that disables player one's jump while on foot. OnStart rejects plane stages and a
 * frozen weapon position, then reads the motor's private properties by reflection. It proceeds
 * only when jumpPower is exactly -0.755f, and then queues motor.DisableJump. OnStop calls
 * EnableJump directly and returns false if that throws. ShouldRun mirrors OnStart's stage checks.
 */
using System;
using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_TimedEffectData(
        ID = "NoJump",
        Name = "Disable Jump",
        Duration = 5f,
        Description = "Prevents the player from jumping",
        Price = 200U,
        Categories = new string[]
        {
        "Jumping",
        "Player 1"
        },
        Morality = Morality.Good)]
    internal class NoJump : MLCC_TimedEffect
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
                if (Base.isPlane())
                {
                    result = EffectResult.Retry;
                }
                else
                {
                    try
                    {
                        LevelPlayerController player = PlayerManager.GetPlayer(PlayerId.PlayerOne) as LevelPlayerController;
                        // While weaponManager.FreezePosition is true, the effect retries instead
                        // of starting.
                        if (player.weaponManager.FreezePosition)
                        {
                            result = EffectResult.Retry;
                            return result;
                        }
                        // properties is a non-public field on the motor's runtime type. A missing
                        // field makes GetValue throw, and a different type makes the cast throw;
                        // the catch turns either into Retry.
                        var field = player.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                        LevelPlayerMotor.Properties properties = (LevelPlayerMotor.Properties)field.GetValue(player.motor);
                        // This is an exact float comparison: a jumpPower of -0.75f, or any other
                        // value, yields Retry and no jump change is queued.
                        if (properties.jumpPower != -0.755f)
                        {
                            result = EffectResult.Retry;
                            return result;
                        }
                        PatchA.ActionQueue.Enqueue(delegate
                        {
                            player.motor.DisableJump();
                        });
                    }
                    catch (Exception)
                    {
                        result = EffectResult.Retry;
                        return result;
                    }
                    result = EffectResult.Success;
                }
            }
            return result;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            try
            {
                LevelPlayerController levelPlayerController = PlayerManager.GetPlayer(PlayerId.PlayerOne) as LevelPlayerController;

                // Unlike OnStart, EnableJump runs immediately rather than through
                // PatchA.ActionQueue. A missing player or motor throws here, and OnStop then
                // returns false.
                levelPlayerController.motor.EnableJump();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public override bool ShouldRun()
        {
            try
            {
                // An exception in these checks is logged and falls through to the final return
                // true.
                if (!Base.isReady() || !Base.inLevel() || !Base.P1Ready())
                {
                    return false;
                }

                if (Base.isPlane())
                {
                    return false;
                }

            }
            catch(Exception e)
            {
                this.Logger.Msg(e.ToString());
            }
            return true;
        }
    }
}
