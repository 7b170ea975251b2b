/*
 * Defines Crowd Control effects for the game. One-shot effects override OnTriggerEffect. Timed
 * effects override OnStart, OnStop and ShouldRun, and each effect's MLCC attribute gives its ID,
 * price, categories and morality. Start and trigger methods first check the static Base queries
 * (game ready, in a level, the player ready and, for movement effects, not a plane stage) and
 * answer Retry when a check fails. Timed effects record that they are active in static Base flags,
 * which other effects read to refuse overlapping changes, such as the high and low jump pairs for
 * each player. Many game changes are handed to PatchA.ActionQueue as lambdas rather than applied
 * at once, and private motor, stats and animation members are reached through reflection.
 */
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using System;

namespace TestEffectPack
{
    /// <summary>
    /// One-shot effect that passes a negative damage amount to Base.damageBoss for the current
    /// level. It is refused in run-and-gun and mausoleum stages, and whenever the game, the level
    /// or player 1 is not ready.
    /// </summary>
    [MLCC_EffectData(
    ID = "HealBoss",
    Name = "Heal Boss",
    Description = "Restores one health to the boss",
    Price = 300,
    Categories = ["Boss", "Heal"],
    Morality = Morality.Good
    )]
    class HealBoss : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            try
            {
                // Each guard answers Retry rather than a failure, so an unsuitable moment only
                // defers the effect.
                if (!Base.isReady() || !Base.inLevel())
                    return EffectResult.Retry;

                if (!Base.P1Ready())
                    return EffectResult.Retry;

                if (Base.isRunAndGun())
                    return EffectResult.Retry;

                if (Base.isMausoleum())
                    return EffectResult.Retry;

                // The value -100 is passed straight through as the damage argument. A false result
                // from damageBoss is treated like any other unready state.
                if (!Base.damageBoss(Level.Current, -100))
                    return EffectResult.Retry;
            }
            catch (Exception)
            {
                // Any exception from the Base queries or the level lookup is mapped to Retry, the
                // same as a failed guard.
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }

    /// <summary>
    /// Timed effect for player 1. It subtracts 0.5 from both jumpPower values on start and adds 0.5
    /// back on stop. Base.highjump marks it active and, with Base.lowjump, keeps the two jump
    /// effects from stacking on one player.
    /// </summary>
    [MLCC_TimedEffectData(
    ID = "HighJump",
    Name = "High Jump",
    Duration = 30,
    Description = "Increases the height of the player's jump",
    Price = 50,
    Categories = ["Player 1", "Jumping"],
    Morality = Morality.Good
    )]
    class HighJump : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady() || !Base.inLevel())
                return EffectResult.Retry;

            if (!Base.P1Ready())
                return EffectResult.Retry;

            // Plane stages are excluded because the code below treats player 1 as a
            // LevelPlayerController with a ground motor.
            if (Base.isPlane())
                return EffectResult.Retry;

            try
            {
                var player1LC = PlayerManager.GetPlayer(PlayerId.PLAYER_1) as LevelPlayerController;
                // Retry while the weapon manager holds the player in place, or while a high or low
                // jump is already active for player 1. This keeps at most one offset applied to
                // player 1 at a time.
                if (player1LC.weaponManager.FreezePosition || Base.highjump || Base.lowjump)
                {
                    return EffectResult.Retry;
                }

                // Reflection with public, non-public and instance flags reaches the motor's
                // properties field whatever its visibility. The motor's own jumpPower field below
                // is reached the same way.
                var levelPlayerPropertiesField = player1LC.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var levelPlayerProperties = (LevelPlayerMotor.Properties)levelPlayerPropertiesField.GetValue(player1LC.motor);

                // Takes 0.5 off the jumpPower held in the properties object. The motor field below
                // gets the same change, and OnStop adds 0.5 to both. Example: 2.0 becomes 1.5 here
                // and is 2.0 again after stop.
                levelPlayerProperties.jumpPower -= 0.5f;


                var levelPlayerJumpField = player1LC.motor.GetType().GetField("jumpPower", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var levelPlayerJump = (float)levelPlayerJumpField.GetValue(player1LC.motor);
                // GetValue returns the field boxed as object, so it is unboxed to float, reduced
                // by 0.5 and written back with SetValue.
                levelPlayerJumpField.SetValue(player1LC.motor, levelPlayerJump - 0.5f);

                Base.highjump = true;
            }
            catch (Exception)
            {
                return EffectResult.Retry;
            }
            Base.highjump = true;
            return EffectResult.Success;
        }

        /// <summary>
        /// Adds 0.5 back to both jumpPower values. There are no readiness checks, and exceptions
        /// are swallowed, so the method clears the flag and returns true whether or not the restore
        /// happened.
        /// </summary>
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            try
            {
                var player1LC = PlayerManager.GetPlayer(PlayerId.PLAYER_1) as LevelPlayerController;

                var levelPlayerPropertiesField = player1LC.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var levelPlayerProperties = (LevelPlayerMotor.Properties)levelPlayerPropertiesField.GetValue(player1LC.motor);

                levelPlayerProperties.jumpPower += 0.5f;

                var levelPlayerJumpField = player1LC.motor.GetType().GetField("jumpPower", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var levelPlayerJump = (float)levelPlayerJumpField.GetValue(player1LC.motor);
                levelPlayerJumpField.SetValue(player1LC.motor, levelPlayerJump + 0.5f);
            }
            catch (Exception)
            {

            }
            // Clearing the flag lets a later high or low jump for player 1 start again.
            Base.highjump = false;
            return true;
        }

        /// <summary>
        /// Uses the same readiness and plane checks as OnStart, without the freeze and overlap
        /// checks.
        /// </summary>
        public override bool ShouldRun()
        {
            if (!Base.isReady() || !Base.inLevel())
                return false;

            if (!Base.P1Ready())
                return false;

            if (Base.isPlane())
                return false;

            return true;
        }
    }

    /// <summary>
    /// Player 2 copy of HighJump. It applies the same 0.5 offsets to player 2's motor, is guarded
    /// by Base.highjump2 and Base.lowjump2, and is gated on Base.P2Ready.
    /// </summary>
    [MLCC_TimedEffectData(
    ID = "HighJumpP2",
    Name = "High Jump P2",
    Duration = 30,
    Description = "Increases the height of the player's jump",
    Price = 50,
    Categories = ["Player 2", "Jumping"],
    Morality = Morality.Good
    )]
    class HighJump2 : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady() || !Base.inLevel())
                return EffectResult.Retry;

            if (!Base.P2Ready())
                return EffectResult.Retry;

            if (Base.isPlane())
                return EffectResult.Retry;

            try
            {
                var player2LC = PlayerManager.GetPlayer(PlayerId.PLAYER_2) as LevelPlayerController;
                // Only player 2's jump flags are checked, so player 1's jump effects do not block
                // this one.
                if (player2LC.weaponManager.FreezePosition || Base.highjump2 || Base.lowjump2)
                {
                    return EffectResult.Retry;
                }

                var levelPlayerPropertiesField = player2LC.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var levelPlayerProperties = (LevelPlayerMotor.Properties)levelPlayerPropertiesField.GetValue(player2LC.motor);

                // Takes 0.5 off the properties' jumpPower. The motor field below is lowered by the
                // same amount, so OnStop's +0.5 on each value returns both to their previous
                // values.
                levelPlayerProperties.jumpPower -= 0.5f;


                var levelPlayerJumpField = player2LC.motor.GetType().GetField("jumpPower", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var levelPlayerJump = (float)levelPlayerJumpField.GetValue(player2LC.motor);
                levelPlayerJumpField.SetValue(player2LC.motor, levelPlayerJump - 0.5f);
            }
            catch (Exception)
            {
                return EffectResult.Retry;
            }
            // The flag is set only on the success path. An exception in the try returns Retry
            // first and leaves it unchanged.
            Base.highjump2 = true;

            return EffectResult.Success;
        }

        /// <summary>
        /// Restores +0.5 on both values. Errors are ignored, and the flag is always cleared.
        /// </summary>
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            try
            {
                var player2LC = PlayerManager.GetPlayer(PlayerId.PLAYER_2) as LevelPlayerController;

                var levelPlayerPropertiesField = player2LC.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var levelPlayerProperties = (LevelPlayerMotor.Properties)levelPlayerPropertiesField.GetValue(player2LC.motor);

                levelPlayerProperties.jumpPower += 0.5f;

                var levelPlayerJumpField = player2LC.motor.GetType().GetField("jumpPower", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var levelPlayerJump = (float)levelPlayerJumpField.GetValue(player2LC.motor);
                levelPlayerJumpField.SetValue(player2LC.motor, levelPlayerJump + 0.5f);
            }
            catch (Exception)
            {

            }
            Base.highjump2 = false;
            return true;
        }

        /// <summary>
        /// Same gating as OnStart's guards, based on player 2's readiness.
        /// </summary>
        public override bool ShouldRun()
        {
            if (!Base.isReady() || !Base.inLevel())
                return false;

            if (!Base.P2Ready())
                return false;

            if (Base.isPlane())
                return false;

            return true;
        }
    }

    /// <summary>
    /// Timed effect that changes no game object itself. It only raises Base.invert for the
    /// duration, and whatever reads that flag applies the inversion.
    /// </summary>
    [MLCC_TimedEffectData(
    ID = "InvertControls",
    Name = "Invert Controls",
    Duration = 15,
    Description = "Inverts the player's controls",
    Price = 250,
    Morality = Morality.Bad
    )]
    class InvertControls : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady() || !Base.inLevel())
                return EffectResult.Retry;

            if (!Base.P1Ready())
                return EffectResult.Retry;

            try
            {
                // The check depends on the mode. On foot, the weapon manager must not freeze the
                // player. In a plane, the motor speed must be non-zero.
                if (!Base.isPlane())
                {
                    var player1LC = PlayerManager.GetPlayer(PlayerId.PLAYER_1) as LevelPlayerController;
                    if (player1LC.weaponManager.FreezePosition)
                        return EffectResult.Retry;
                }
                else
                {
                    PlanePlayerController player1PC = PlayerManager.GetPlayer<PlanePlayerController>(PlayerId.PLAYER_1);
                    var propsPlane = player1PC.motor.properties;
                    // A plane speed of exactly 0 defers the effect.
                    if (propsPlane.speed == 0)
                        return EffectResult.Retry;
                }
            }
            catch (Exception)
            {
                return EffectResult.Retry;
            }

            Base.invert = true;
            return EffectResult.Success;
        }

        /// <summary>
        /// Clears the flag unconditionally. No lookup happens, so there is nothing to guard with a
        /// try.
        /// </summary>
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            Base.invert = false;
            return true;
        }

        /// <summary>
        /// Unlike the movement effects, plane stages are allowed here, so only game, level and
        /// player 1 readiness matter.
        /// </summary>
        public override bool ShouldRun()
        {
            if (!Base.isReady() || !Base.inLevel())
                return false;

            if (!Base.P1Ready())
                return false;

            return true;
        }

    }

    /// <summary>
    /// Timed effect that switches on the game's debug invincibility through
    /// PlayerStatsManager.DebugToggleInvincible and tints both players yellow while it lasts. The
    /// switch is a single static toggle shared by both players, and Base.invul records that the
    /// effect is active.
    /// </summary>
    [MLCC_TimedEffectData(
    ID = "Invulnerable",
    Name = "Invulnerable",
    Duration = 15,
    Description = "Prevents the player from taking damage briefly",
    Price = 50,
    Morality = Morality.Good
    )]
    class Invincible : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady() || !Base.inLevel())
                return EffectResult.Retry;

            if (!Base.P1Ready())
                return EffectResult.Retry;


            try
            {
                // The call below toggles the switch, so starting while it is already on would turn
                // it off. Retry avoids that.
                if (PlayerStatsManager.DebugInvincible)
                {
                    return EffectResult.Retry;
                }

                // The toggle and the tint run later from PatchA.ActionQueue, so DebugInvincible
                // can still read false until the queue runs this action. Base.invul is set right
                // away below.
                PatchA.ActionQueue.Enqueue(() =>
                {
                    PlayerStatsManager.DebugToggleInvincible();
                    // Plane and on-foot stages use different controller types, so the tint goes
                    // through the type that matches the current mode.
                    if (Base.isPlane())
                    {
                        PlanePlayerController player1PC = PlayerManager.GetPlayer<PlanePlayerController>(PlayerId.PLAYER_1);
                        // Unity's object truth test skips a player who is absent, and the same
                        // test guards player 2 below.
                        if (player1PC)
                            player1PC.animationController.SetColor(UnityEngine.Color.yellow);
                        player1PC = PlayerManager.GetPlayer<PlanePlayerController>(PlayerId.PLAYER_2);
                        if (player1PC)
                            player1PC.animationController.SetColor(UnityEngine.Color.yellow);
                    }
                    else
                    {
                        LevelPlayerController player1LC = PlayerManager.GetPlayer<LevelPlayerController>(PlayerId.PLAYER_1);
                        if (player1LC)
                            player1LC.animationController.SetColor(UnityEngine.Color.yellow);
                        player1LC = PlayerManager.GetPlayer<LevelPlayerController>(PlayerId.PLAYER_2);
                        if (player1LC)
                            player1LC.animationController.SetColor(UnityEngine.Color.yellow);
                    }
                });
            }
            catch (System.Exception)
            {
                return EffectResult.Retry;
            }

            Base.invul = true;

            return EffectResult.Success;
        }

        /// <summary>
        /// Runs directly rather than through the queue. If invincibility is already off, only the
        /// flag is cleared, so the toggle is never called in a way that would turn it back on.
        /// </summary>
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            try
            {
                if (!PlayerStatsManager.DebugInvincible)
                {
                    Base.invul = false;
                    return true;
                }

                // Turns invincibility off, then resets both players' tint from yellow to white.
                PlayerStatsManager.DebugToggleInvincible();
                if (Base.isPlane())
                {
                    PlanePlayerController player1PC = PlayerManager.GetPlayer<PlanePlayerController>(PlayerId.PLAYER_1);
                    if (player1PC)
                        player1PC.animationController.SetColor(UnityEngine.Color.white);
                    player1PC = PlayerManager.GetPlayer<PlanePlayerController>(PlayerId.PLAYER_2);
                    if (player1PC)
                        player1PC.animationController.SetColor(UnityEngine.Color.white);
                }
                else
                {
                    LevelPlayerController player1LC = PlayerManager.GetPlayer<LevelPlayerController>(PlayerId.PLAYER_1);
                    if (player1LC)
                        player1LC.animationController.SetColor(UnityEngine.Color.white);
                    player1LC = PlayerManager.GetPlayer<LevelPlayerController>(PlayerId.PLAYER_2);
                    if (player1LC)
                        player1LC.animationController.SetColor(UnityEngine.Color.white);
                }
            }
            catch (System.Exception)
            {
                // On an exception the method returns false before reaching the line that clears
                // Base.invul.
                return false;
            }
            Base.invul = false;
            return true;
        }

        public override bool ShouldRun()
        {
            if (!Base.isReady() || !Base.inLevel())
                return false;

            if (!Base.P1Ready())
                return false;

            return true;
        }
    }

    /// <summary>
    /// Timed effect whose start only raises Base.invis, leaving the hiding to whatever reads that
    /// flag. OnStop restores full opacity through the animation controllers' non-public SetAlpha.
    /// </summary>
    [MLCC_TimedEffectData(
    ID = "Invisible",
    Name = "Invisible",
    Duration = 15,
    Description = "Makes the player briefly invisible",
    Price = 100,
    Morality = Morality.Bad
    )]
    class Invisible : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady() || !Base.inLevel())
                return EffectResult.Retry;

            if (!Base.P1Ready())
                return EffectResult.Retry;

            // Start touches no game object, so it has no try block and no way to throw past the
            // Base queries.
            Base.invis = true;

            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            // Plane and on-foot players carry different animation controller components, so the
            // restore picks the type for the current mode.
            if (!Base.isPlane())
            {
                try
                {
                    // The try covers only the enqueue. An exception inside the lambda happens when
                    // PatchA.ActionQueue runs it, not here.
                    PatchA.ActionQueue.Enqueue(() =>
                    {
                        var p1animController = PlayerManager.GetPlayer(PlayerId.PLAYER_1).
                        GetComponent<LevelPlayerAnimationController>();

                        // SetAlpha is looked up as a non-public instance method with
                        // FlattenHierarchy and called with 1f, full opacity.
                        System.Reflection.MethodInfo meth = p1animController.GetType().GetMethod("SetAlpha", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy));

                        _ = meth.Invoke(p1animController, new object[] { 1f });



                        var p2animController = PlayerManager.GetPlayer(PlayerId.PLAYER_2).
                        GetComponent<LevelPlayerAnimationController>();

                        // Player 2's component is used only if Unity reports it present.
                        if (p2animController)
                        {
                            // The MethodInfo is taken from player 1's controller type and invoked
                            // on player 2's controller.
                            meth = p1animController.GetType().GetMethod("SetAlpha", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy));

                            _ = meth.Invoke(p2animController, new object[] { 1f });
                        }
                    });

                }
                catch (System.Exception)
                {
                }
            }
            else
            {
                try
                {
                    PatchA.ActionQueue.Enqueue(() =>
                    {
                        var playanimController = PlayerManager.GetPlayer(PlayerId.PLAYER_1).
                        GetComponent<PlanePlayerAnimationController>();

                        System.Reflection.MethodInfo meth = playanimController.GetType().GetMethod("SetAlpha", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy));

                        _ = meth.Invoke(playanimController, new object[] { 1f });



                        // In plane mode, Base.P2Ready gates player 2 instead of a component check.
                        if (Base.P2Ready())
                        {
                            var p2animController = PlayerManager.GetPlayer(PlayerId.PLAYER_2).
                            GetComponent<PlanePlayerAnimationController>();

                            meth = playanimController.GetType().GetMethod("SetAlpha", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy));

                            _ = meth.Invoke(p2animController, new object[] { 1f });
                        }
                    });

                }
                catch (System.Exception)
                {
                }
            }
            // Cleared right away, before the queued opacity restore has run.
            Base.invis = false;
            return true;

        }
        public override bool ShouldRun()
        {
            if (!Base.isReady() || !Base.inLevel())
                return false;

            if (!Base.P1Ready())
                return false;

            return true;
        }
    }

    /// <summary>
    /// One-shot effect that sets player 1's health to zero and then calls the stats object's
    /// non-public TakeDamage through reflection.
    /// </summary>
    [MLCC_EffectData(
    ID = "KillPlayer",
    Name = "Kill Player",
    Description = "Kills the player from any health",
    Price = 500,
    Categories = ["Player 1"],
    Morality = Morality.Bad
    )]
    class KillPlayer : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady() || !Base.inLevel())
                return EffectResult.Retry;

            if (!Base.P1Ready())
                return EffectResult.Retry;

            try
            {
                // Refused while debug invincibility is on. This includes an active Invulnerable
                // effect once its queued toggle has run.
                if (PlayerStatsManager.DebugInvincible)
                {
                    return EffectResult.Retry;
                }

                // Both steps run in one queued action, in order: health goes to 0 first, then
                // TakeDamage is invoked. The name-only lookup needs TakeDamage to be unambiguous,
                // and the empty argument array needs it to take no parameters.
                PatchA.ActionQueue.Enqueue(() =>
                {
                    PlayerManager.GetPlayer(PlayerId.PLAYER_1).stats.SetHealth(0);
                    System.Reflection.MethodInfo meth = PlayerManager.GetPlayer(PlayerId.PLAYER_1).
                    stats.GetType().GetMethod("TakeDamage", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy));

                    meth.Invoke(PlayerManager.GetPlayer(PlayerId.PLAYER_1).stats, new object[] { });
                });
            }
            catch (Exception)
            {
                return EffectResult.Retry;
            }

            // Success is reported as soon as the action is queued. Errors inside it happen later,
            // when the queue runs it, and are not seen here.
            return EffectResult.Success;
        }
    }

    /// <summary>
    /// Player 2 copy of KillPlayer, gated on Base.P2Ready. The same global debug invincibility
    /// check blocks it.
    /// </summary>
    [MLCC_EffectData(
    ID = "KillPlayer2",
    Name = "Kill Player 2",
    Description = "Kills the player from any health",
    Price = 500,
    Categories = ["Player 2"],
    Morality = Morality.Bad
    )]
    class KillPlayer2 : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady() || !Base.inLevel())
                return EffectResult.Retry;

            if (!Base.P2Ready())
                return EffectResult.Retry;

            try
            {
                if (PlayerStatsManager.DebugInvincible)
                {
                    return EffectResult.Retry;
                }

                PatchA.ActionQueue.Enqueue(() =>
                {
                    // Same order as for player 1: health is zeroed, then the parameterless
                    // TakeDamage is called on player 2's stats.
                    PlayerManager.GetPlayer(PlayerId.PLAYER_2).stats.SetHealth(0);
                    System.Reflection.MethodInfo meth = PlayerManager.GetPlayer(PlayerId.PLAYER_2).
                    stats.GetType().GetMethod("TakeDamage", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy));

                    meth.Invoke(PlayerManager.GetPlayer(PlayerId.PLAYER_2).stats, new object[] { });
                });
            }
            catch (Exception)
            {
                return EffectResult.Retry;
            }

            return EffectResult.Success;
        }
    }

    /// <summary>
    /// Timed effect for player 1 that moves the motor properties' dashSpeed from 1100 to 2800 and
    /// writes 1100 back on stop. Base.longdash records it.
    /// </summary>
    [MLCC_TimedEffectData(
    ID = "LongDash",
    Name = "Long Dash",
    Duration = 30,
    Description = "Increases the length of the player's dash",
    Price = 25,
    Categories = ["Dashing", "Player 1"],
    Morality = Morality.Good
    )]
    class LongDash : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady() || !Base.inLevel())
                return EffectResult.Retry;

            if (!Base.P1Ready())
                return EffectResult.Retry;

            if (Base.isPlane())
                return EffectResult.Retry;

            try
            {
                var player1 = PlayerManager.GetPlayer(PlayerId.PLAYER_1) as LevelPlayerController;
                if (player1.weaponManager.FreezePosition)
                {
                    return EffectResult.Retry;
                }
                var levelPlayerPropertiesField = player1.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var prop = (LevelPlayerMotor.Properties)levelPlayerPropertiesField.GetValue(player1.motor);

                // Starts only from a dashSpeed of exactly 1100. Any other value, including 2800
                // after a long dash has applied, answers Retry.
                if (prop.dashSpeed != 1100)
                {
                    return EffectResult.Retry;
                }

                // The lambda captures prop from this read and writes 2800 when the queue runs it.
                PatchA.ActionQueue.Enqueue(() =>
                {
                    prop.dashSpeed = 2800;
                });
            }
            catch (Exception)
            {
                return EffectResult.Retry;
            }
            Base.longdash = true;

            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            try
            {
                // Reads the properties again when the queue runs the action and writes an absolute
                // 1100 rather than undoing a delta. The result is 1100 whatever value was there
                // before.
                PatchA.ActionQueue.Enqueue(() =>
                {
                    var player1 = PlayerManager.GetPlayer(PlayerId.PLAYER_1) as LevelPlayerController;

                    var levelPlayerPropertiesField = player1.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    var prop = (LevelPlayerMotor.Properties)levelPlayerPropertiesField.GetValue(player1.motor);

                    prop.dashSpeed = 1100;
                });
            }
            catch (Exception)
            {
            }

            // Cleared immediately, before the queued reset has run.
            Base.longdash = false;
            return true;
        }

        public override bool ShouldRun()
        {
            if (!Base.isReady() || !Base.inLevel())
                return false;

            if (!Base.P1Ready())
                return false;

            // Same plane exclusion as OnStart, since dashSpeed is read from a ground motor.
            if (Base.isPlane())
                return false;

            return true;
        }
    }

    /// <summary>
    /// Player 2 copy of LongDash. It uses the same 1100 and 2800 values on player 2's motor and
    /// records its state in Base.longdash2.
    /// </summary>
    [MLCC_TimedEffectData(
    ID = "LongDashP2",
    Name = "Long Dash P2",
    Duration = 30,
    Description = "Increases the length of the player's dash",
    Price = 25,
    Categories = ["Dashing", "Player 2"],
    Morality = Morality.Good
    )]
    class LongDash2 : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady() || !Base.inLevel())
                return EffectResult.Retry;

            if (!Base.P2Ready())
                return EffectResult.Retry;

            if (Base.isPlane())
                return EffectResult.Retry;

            try
            {

                var player2 = PlayerManager.GetPlayer(PlayerId.PLAYER_2) as LevelPlayerController;
                if (player2.weaponManager.FreezePosition)
                {
                    return EffectResult.Retry;
                }


                var levelPlayerPropertiesField = player2.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var prop = (LevelPlayerMotor.Properties)levelPlayerPropertiesField.GetValue(player2.motor);

                // The exact 1100 check refuses a start while player 2's dash is already long, or
                // set to any other value.
                if (prop.dashSpeed != 1100)
                {
                    return EffectResult.Retry;
                }

                PatchA.ActionQueue.Enqueue(() =>
                {
                    // The captured prop for player 2 gets 2800 when the queued action runs.
                    prop.dashSpeed = 2800;
                });
            }
            catch (Exception)
            {
                return EffectResult.Retry;
            }
            Base.longdash2 = true;

            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            try
            {
                // Player 2's controller is fetched again when the action runs, and dashSpeed is
                // set back to 1100 outright.
                PatchA.ActionQueue.Enqueue(() =>
                {
                    var player2 = PlayerManager.GetPlayer(PlayerId.PLAYER_2) as LevelPlayerController;

                    var levelPlayerPropertiesField = player2.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    var prop = (LevelPlayerMotor.Properties)levelPlayerPropertiesField.GetValue(player2.motor);

                    prop.dashSpeed = 1100;
                });
            }
            catch (Exception)
            {
            }

            // Cleared right away, independent of when the queued reset runs.
            Base.longdash2 = false;
            return true;
        }

        public override bool ShouldRun()
        {
            if (!Base.isReady() || !Base.inLevel())
                return false;

            if (!Base.P2Ready())
                return false;

            if (Base.isPlane())
                return false;

            return true;
        }

    }

    /// <summary>
    /// Timed effect for player 1 that adds 0.3 to both jumpPower values on start and takes 0.3 off
    /// on stop. These are the opposite direction of HighJump's 0.5 offsets, and Base.lowjump
    /// records the effect.
    /// </summary>
    [MLCC_TimedEffectData(
    ID = "LowJump",
    Name = "Low Jump",
    Duration = 30,
    Description = "Decreases the height of the player's jump",
    Price = 100,
    Categories = ["Jumping", "Player 1"],
    Morality = Morality.Bad
    )]
    class LowJump : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady() || !Base.inLevel())
                return EffectResult.Retry;


            if (!Base.P1Ready())
                return EffectResult.Retry;

            if (Base.isPlane())
                return EffectResult.Retry;


            try
            {
                var player1 = PlayerManager.GetPlayer(PlayerId.PLAYER_1) as LevelPlayerController;
                // Shares the overlap check with HighJump, so neither can start while the other is
                // active for player 1.
                if (player1.weaponManager.FreezePosition || Base.highjump || Base.lowjump)
                {
                    return EffectResult.Retry;
                }

                // The change is queued, using the player1 controller found above. Example: a
                // jumpPower of 2.0 becomes 2.3 when the action runs, and 2.0 again after OnStop's
                // queued -0.3.
                PatchA.ActionQueue.Enqueue(() =>
                {
                    var levelPlayerPropertiesField = player1.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    var levelPlayerProperties = (LevelPlayerMotor.Properties)levelPlayerPropertiesField.GetValue(player1.motor);

                    levelPlayerProperties.jumpPower += 0.3f;

                    var levelPlayerJumpField = player1.motor.GetType().GetField("jumpPower", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    var levelPlayerJump = (float)levelPlayerJumpField.GetValue(player1.motor);
                    levelPlayerJumpField.SetValue(player1.motor, levelPlayerJump + 0.3f);
                });
            }
            catch (Exception)
            {
                return EffectResult.Retry;
            }

            // Set as soon as the action is queued, so another jump effect is blocked even before
            // the change applies.
            Base.lowjump = true;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            try
            {
                // Player 1 is fetched again inside the queued action, so the restore targets
                // whichever controller exists when it runs.
                PatchA.ActionQueue.Enqueue(() =>
                {
                    var player1 = PlayerManager.GetPlayer(PlayerId.PLAYER_1) as LevelPlayerController;

                    var levelPlayerPropertiesField = player1.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    var levelPlayerProperties = (LevelPlayerMotor.Properties)levelPlayerPropertiesField.GetValue(player1.motor);

                    levelPlayerProperties.jumpPower -= 0.3f;

                    var levelPlayerJumpField = player1.motor.GetType().GetField("jumpPower", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    var levelPlayerJump = (float)levelPlayerJumpField.GetValue(player1.motor);
                    levelPlayerJumpField.SetValue(player1.motor, levelPlayerJump - 0.3f);
                });
            }
            catch (Exception)
            {

            }
            // Cleared without waiting for the queued -0.3 to run.
            Base.lowjump = false;
            return true;
        }

        public override bool ShouldRun()
        {
            if (!Base.isReady() || !Base.inLevel())
                return false;

            if (!Base.P1Ready())
                return false;

            // Same plane exclusion as OnStart, since the jump fields belong to the ground motor.
            if (Base.isPlane())
                return false;

            return true;
        }
    }

    /// <summary>
    /// Player 2 copy of LowJump. It applies the same 0.3 offsets to player 2's motor and is guarded
    /// by Base.highjump2 and Base.lowjump2.
    /// </summary>
    [MLCC_TimedEffectData(
    ID = "LowJumpP2",
    Name = "Low Jump P2",
    Duration = 30,
    Description = "Decreases the height of the player's jump",
    Price = 100,
    Categories = ["Jumping", "Player 2"],
    Morality = Morality.Bad
    )]
    class LowJump2 : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!Base.isReady() || !Base.inLevel())
                return EffectResult.Retry;

            if (!Base.P2Ready())
                return EffectResult.Retry;

            if (Base.isPlane())
                return EffectResult.Retry;

            try
            {
                var player2 = PlayerManager.GetPlayer(PlayerId.PLAYER_2) as LevelPlayerController;
                // Checks player 2's flags only, so HighJump2 and LowJump2 exclude each other while
                // player 1's effects stay independent.
                if (player2.weaponManager.FreezePosition || Base.highjump2 || Base.lowjump2)
                {
                    return EffectResult.Retry;
                }

                // Queued like LowJump. The player2 controller found above is captured, and 0.3 is
                // added to both values when the action runs.
                PatchA.ActionQueue.Enqueue(() =>
                {
                    var levelPlayerPropertiesField = player2.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    var levelPlayerProperties = (LevelPlayerMotor.Properties)levelPlayerPropertiesField.GetValue(player2.motor);

                    levelPlayerProperties.jumpPower += 0.3f;

                    var levelPlayerJumpField = player2.motor.GetType().GetField("jumpPower", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    var levelPlayerJump = (float)levelPlayerJumpField.GetValue(player2.motor);
                    levelPlayerJumpField.SetValue(player2.motor, levelPlayerJump + 0.3f);
                });
            }
            catch (Exception)
            {
                return EffectResult.Retry;
            }
            // Set once the action is queued, before the +0.3 is actually applied.
            Base.lowjump2 = true;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            try
            {
                // Looks up player 2 again when the action runs and takes 0.3 off both values,
                // undoing the start offset.
                PatchA.ActionQueue.Enqueue(() =>
                {
                    var player2 = PlayerManager.GetPlayer(PlayerId.PLAYER_2) as LevelPlayerController;

                    var levelPlayerPropertiesField = player2.motor.GetType().GetField("properties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    var levelPlayerProperties = (LevelPlayerMotor.Properties)levelPlayerPropertiesField.GetValue(player2.motor);

                    levelPlayerProperties.jumpPower -= 0.3f;

                    var levelPlayerJumpField = player2.motor.GetType().GetField("jumpPower", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    var levelPlayerJump = (float)levelPlayerJumpField.GetValue(player2.motor);
                    levelPlayerJumpField.SetValue(player2.motor, levelPlayerJump - 0.3f);
                });
            }
            catch (Exception)
            {

            }
            // Cleared immediately, so a new jump effect for player 2 may be accepted before this
            // restore has run.
            Base.lowjump2 = false;
            return true;
        }

        public override bool ShouldRun()
        {
            if (!Base.isReady() || !Base.inLevel())
                return false;

            if (!Base.P2Ready())
                return false;

            if (Base.isPlane())
                return false;

            return true;
        }
    }
}
