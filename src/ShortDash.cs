/*
 * Timed effect that shortens player one's dash on foot. OnStart rejects plane stages and a frozen
 * weapon position, then reads the motor's private properties by reflection. It proceeds only when
 * dashSpeed is exactly 1100f, then queues setting it to 200f and sets Base.shortdash. OnStop
 * queues a fresh read of the properties that writes 1100f back, and clears the flag whether or not
 * queuing throws. ShouldRun repeats the ready, level, player-one and non-plane checks.
 */
using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using System;
using System.Reflection;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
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
                        if (player.weaponManager.FreezePosition)
                        {
                            result = EffectResult.Retry;
                            return result;
                        }
                        var field = player.motor.GetType().GetField("properties", BindingFlags.Instance | BindingFlags.NonPublic);
                        LevelPlayerMotor.Properties prop = (LevelPlayerMotor.Properties)field.GetValue(player.motor);
                        // 1100f is the value OnStop writes back. This check therefore refuses to
                        // start while dashSpeed holds anything else, such as the 200f this effect
                        // sets.
                        if (prop.dashSpeed != 1100f)
                        {
                            result = EffectResult.Retry;
                            return result;
                        }
                        PatchA.ActionQueue.Enqueue(delegate
                        {
                            // The delegate captures prop from this call and writes 200f to it when
                            // the queue runs the delegate.
                            prop.dashSpeed = 200f;
                        });
                    }
                    catch (Exception)
                    {
                        result = EffectResult.Retry;
                        return result;
                    }
                    Base.shortdash = true;
                    result = EffectResult.Success;
                }
            }
            return result;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            try
            {
                PatchA.ActionQueue.Enqueue(delegate
                {
                    // The player and properties are looked up again inside the delegate, when it
                    // runs, rather than reused from OnStart.
                    LevelPlayerController player = PlayerManager.GetPlayer(PlayerId.PlayerOne) as LevelPlayerController;
                    FieldInfo field = player.motor.GetType().GetField("properties", BindingFlags.Instance | BindingFlags.NonPublic);
                    LevelPlayerMotor.Properties properties = (LevelPlayerMotor.Properties)field.GetValue(player.motor);
                    properties.dashSpeed = 1100f;
                });
            }
            catch (Exception)
            {
                // Both paths clear the flag and return true, so a failed enqueue still ends the
                // effect.
                Base.shortdash = false;
                return true;
            }

            Base.shortdash = false;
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
                if (Base.isPlane())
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
