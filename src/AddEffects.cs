/*
 * Defines Crowd Control effects for the game, each a class whose attribute supplies its ID, name,
 * price, morality, description and categories. One-shot effects derive from MLCC_Effect and act
 * once in OnTriggerEffect. Timed effects derive from MLCC_TimedEffect: they claim a static flag on
 * Base in OnStart, reapply their change in OnUpdate while ShouldRun returns true, and clear the
 * flag in OnStop. These shared flags let effects refuse one another with Failure_Retryable, and
 * the Harmony patches read some of them to change input. Private game members are reached by name
 * through Base.getProperty and Base.callFunc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ML_CrowdControl;
using ML_CrowdControl.Effects.Data;
using ML_CrowdControl.Effects;
using WarpWorld.CrowdControl;
using MelonLoader;

namespace TestEffectPack
{
    /// <summary>
    /// A one-shot effect with no duration, listed under the "Spells" category.
    /// </summary>
    [MLCC_EffectData(
        ID = "autobuildspell",
        Name = "Autobuild Spell",
        Price = 50,
        Morality = Morality.GOOD,
        Description = "Cast the Autobuild Spell",
        Categories = new string[]{"Spells"}
    )]

    class AutoBuildSpell : MLCC_Effect
    {
        // Casts the auto-build spell by invoking the local gameplay controller's private
        // _OnSpellCast with "AUTO_BUILD". It returns Success only when that call completes without
        // throwing.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            // When Base is not ready the effect returns Failure_Retryable rather than acting, so
            // the request can be tried again later.
            if(!Base.isReady()) return EffectResult.Failure_Retryable;
            try
            {
                Base.callFunc(Base.localGamePlayController, "_OnSpellCast", "AUTO_BUILD");
            }
            catch(Exception e)
            {
                // The full exception text is logged through MelonLoader, and the request is then
                // reported as retryable rather than as succeeded.
                MelonLogger.Msg("Error: " + e.ToString());
                return EffectResult.Failure_Retryable;
            }
            return EffectResult.Success;
        }
    }

    /// <summary>
    /// Runs for 10 seconds and shares the fallSpeedChange flag with FastFallSpeed, NoFallSpeed and
    /// SlowFallSpeed.
    /// </summary>
    [MLCC_TimedEffectData(
        ID = "extremefallspeed",
        Name = "Extreme Fall Speed",
        Duration = 10f,
        Price = 50,
        Morality = Morality.BAD,
        Description = "Greatly increase the fall speed of bricks",
        Categories = new string[]{"Fall Speed"}
    )]

    class ExtremeFallSpeed : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            // fallSpeedChange is a single slot for all four fall-speed effects, so a second one is
            // refused while any of them runs. This keeps two effects from writing the brick speed
            // fields at the same time.
            if(!Base.isReady() || Base.fallSpeedChange) return EffectResult.Failure_Retryable;
            
            Base.fallSpeedChange = true;
            return EffectResult.Success;
        }

        // Releases the fall-speed slot. The force argument is ignored, so a forced stop and a
        // timed stop do the same thing.
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            Base.fallSpeedChange = false;
            // On stop the minimum brick speed is set back to 2, the value NoFallSpeed restores.
            Base.brickControl.minBrickSpeed = 2f;
            return true;
        }
        
        // Writes 20 on every update rather than once in OnStart, so the value is set again each
        // update for as long as the effect runs.
        public override void OnUpdate()
        {
            Base.brickControl.minBrickSpeed = 20f;
        }

        // Updates are applied only while Base.isReady() returns true.
        public override bool ShouldRun()
        {
            return Base.isReady();
        }

        // This effect's OnLoad is the only place in these effects that calls Base.patch().
        public override void OnLoad()
        {
            Base.patch();
        }

        // Reads four random bytes as an unsigned 32-bit value and takes it modulo max, which gives
        // an index from 0 to max-1. For example, bytes forming 100 with max 36 give 28. max must
        // be positive, because 0 would cause a division by zero.
        private static int NextIndex(System.Security.Cryptography.RandomNumberGenerator rng, int max)
        {
            byte[] buffer = new byte[4];
            rng.GetBytes(buffer);
            return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)max);
        }

        // On authentication it reads a stored token, makes sure Base.secret has a value, and then
        // launches cc-overlay.exe with both values and a few others as arguments.
        public override void OnAuthenticated()
        {
            // The PlayerPrefs key is formatted from the two literal arguments shown. If the key is
            // missing, the token is string.Empty.
            string storeAccessToken = UnityEngine.PlayerPrefs.GetString(string.Format(
            "CCToken{0}{1}",
                    126,
                    false
                ),
            string.Empty);
            // A new secret is generated only when Base.secret equals "". Any other value already
            // there is kept.
            if(Base.secret == "")
            {
                // The using block disposes the generator once all five characters have been drawn.
                using(var random = System.Security.Cryptography.RandomNumberGenerator.Create())
                {
                    // The alphabet has 36 entries: A–Z at indices 0–25 and 0–9 at indices 26–35.
                    const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
                    // Repeat yields the alphabet five times, and each copy contributes one
                    // character chosen by NextIndex. For example, index 28 picks '2'.
                    Base.secret = new string(Enumerable.Repeat(chars, 5)
                    .Select(s => s[NextIndex(random, s.Length)])
                    .ToArray());
                }
            }
            MelonLogger.Msg("Starting Process");
            // The using declaration disposes the Process object when OnAuthenticated returns.
            // Start does not wait for the launched program to finish.
            using var csServerProcess = new System.Diagnostics.Process();
            // Passes six arguments, each wrapped in double quotes so that values containing spaces
            // stay single arguments. In order they are the game title, the secret, the stored
            // token, the literal "126", Base.version and the streamer name from
            // CrowdControl.instance.
            csServerProcess.StartInfo.Arguments = "\"Tricky Towers\" \"" + Base.secret + "\" \"" + storeAccessToken + "\" \"" + "126" + "\" \"" + Base.version + "\" \"" + CrowdControl.instance.Streamer.name + "\"";
            csServerProcess.StartInfo.FileName = "cc-overlay.exe";
            csServerProcess.Start();
        }
    }

    /// <summary>
    /// The same pattern as ExtremeFallSpeed, but with a smaller minimum speed.
    /// </summary>
    [MLCC_TimedEffectData(
        ID = "fastfallspeed",
        Name = "Fast Fall Speed",
        Duration = 10f,
        Price = 50,
        Morality = Morality.BAD,
        Description = "Increase the fall speed of bricks",
        Categories = new string[]{"Fall Speed"}
    )]

    class FastFallSpeed : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            // Refused while any other fall-speed effect holds fallSpeedChange.
            if(!Base.isReady() || Base.fallSpeedChange) return EffectResult.Failure_Retryable;
            
            Base.fallSpeedChange = true;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            // Clearing the flag lets the next fall-speed effect start.
            Base.fallSpeedChange = false;
            // Resets the minimum speed to 2, the same value the other fall-speed effects write on
            // stop.
            Base.brickControl.minBrickSpeed = 2f;
            return true;
        }
        
        public override void OnUpdate()
        {
            // 12 falls between the 2 written on stop and the 20 used by ExtremeFallSpeed.
            Base.brickControl.minBrickSpeed = 12f;
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }


    [MLCC_EffectData(
        ID = "giantbrick",
        Name = "Giant Brick",
        Price = 50,
        Morality = Morality.BAD,
        Description = "Make the next brick giant",
        Categories = new string[]{"Bricks"}
    )]
    class GiantBrick : MLCC_Effect
    {
        // Gets the falling brick from BrickControl's private _brick field and sets its scale to 4
        // through the brick's private _SetScale method.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            // A giant brick is refused while a small, large or micro size effect is active, because
            // those would overwrite the scale on their next update.
            if(!Base.isReady() || Base.smallBricks || Base.largeBricks || Base.microBricks) return EffectResult.Failure_Retryable;
            
            try
            {
                // If _brick is missing or not a Brick, the cast or lookup throws. The catch block
                // then turns that into a retryable result.
                Brick brick = (Brick)Base.getProperty(Base.brickControl, "_brick");
                // Large, Small and MicroBricks each refuse to start when the current brick's scale
                // is exactly 4, so they do not resize a giant brick.
                Base.callFunc(brick, "_SetScale", 4.0f);
            }
            catch(Exception )
            {
                // Unlike the other effects, this one discards the exception without logging it.
                return EffectResult.Failure_Retryable;
            }
            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(
        ID = "grassybricks",
        Name = "Grassy Bricks",
        Price = 50,
        Morality = Morality.BAD,
        Description = "Spread grass over the player's bricks",
        Categories = new string[]{"Bricks"}
    )]

    class GrassyBricks : MLCC_Effect
    {
        // Creates one GrassyBrickModifier and applies that same instance to the falling brick and
        // to every Brick in the tower's private _towerParts list.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if(!Base.isReady()) return EffectResult.Failure_Retryable;
            
            try
            {
                GrassyBrickModifier modifier = new GrassyBrickModifier();
                Brick currentBrick = (Brick)Base.getProperty(Base.brickControl, "_brick");
                // The falling brick is modified before any tower brick. If it is missing, the
                // resulting throw means no tower brick is changed either.
                currentBrick.ApplyModifier(modifier);
                List<TowerPart> towerParts = (List<TowerPart>)Base.getProperty(Base.tower, "_towerParts");
                foreach(TowerPart brick in towerParts)
                {
                    // Tower parts that are not Brick objects are skipped.
                    if (brick is Brick)
                    {
                        Brick brick_ = (Brick)brick;
                        brick_.ApplyModifier(modifier);
                    }
                }
            }
            catch(Exception e)
            {
                MelonLogger.Msg("Error: " + e.ToString());
                return EffectResult.Failure_Retryable;
            }
            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(
        ID = "icespell",
        Name = "Ice Spell",
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Cast the ice spell",
        Categories = new string[]{"Spells"}
    )]

    class IceSpell : MLCC_Effect
    {
        // Works the same way as AutoBuildSpell, but passes "ICE" to _OnSpellCast.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if(!Base.isReady()) return EffectResult.Failure_Retryable;
            try
            {
                Base.callFunc(Base.localGamePlayController, "_OnSpellCast", "ICE");
            }
            catch(Exception e)
            {
                // This effect logs through Logger rather than MelonLogger.
                Logger.Msg("Error: " + e.ToString());
                return EffectResult.Failure_Retryable;
            }
            return EffectResult.Success;
        }
    }

    /// <summary>
    /// Categories holds one empty string rather than a named category.
    /// </summary>
    [MLCC_TimedEffectData(
        ID = "inverthorizontal",
        Name = "Invert Horizontal",
        Duration = 30f,
        Price = 50,
        Morality = Morality.BAD,
        Description = "Invert the player's horizontal input",
        Categories = new string[]{""}
    )]

    class InvertHorizontal : MLCC_TimedEffect
    {
        // Refused while lockMovement is set. LockMovement in turn refuses to start while invert is
        // set, so the two never begin together.
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if(!Base.isReady() || Base.lockMovement) return EffectResult.Failure_Retryable;
            
            // MoveHorizontalPatch reads this flag and negates horizontal input, so 1 becomes -1.
            Base.invert = true;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            Base.invert = false;
            return true;
        }
        
        // Left empty because the inversion happens inside the MoveHorizontal patch.
        public override void OnUpdate()
        {
            
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    [MLCC_EffectData(
        ID = "ivyspell",
        Name = "Ivy Spell",
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Cast the ivy spell",
        Categories = new string[]{"Spells"}
    )]

    class IvySpell : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if(!Base.isReady()) return EffectResult.Failure_Retryable;
            try
            {
                // Works the same way as AutoBuildSpell, but passes "IVY" to _OnSpellCast.
                Base.callFunc(Base.localGamePlayController, "_OnSpellCast", "IVY");
            }
            catch(Exception e)
            {
                Logger.Msg("Error: " + e.ToString());
                return EffectResult.Failure_Retryable;
            }
            return EffectResult.Success;
        }
    }

    [MLCC_TimedEffectData(
        ID = "largebricks",
        Name = "Large Bricks",
        Duration = 30f,
        Price = 50,
        Morality = Morality.BAD,
        Description = "Make all incoming bricks large",
        Categories = new string[]{"Bricks"}
    )]
    class LargeBricks : MLCC_TimedEffect
    {
        // Refused while SmallBricks or MicroBricks is active, or while the current brick's scale
        // is exactly 4, the scale GiantBrick sets.
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if(!Base.isReady() || Base.smallBricks || Base.microBricks) return EffectResult.Failure_Retryable;
            Brick currentBrick = (Brick)Base.getProperty(Base.brickControl, "_brick");
            // _scale is unboxed as a float. The exact comparison with 4f matches the literal 4.0f
            // that GiantBrick passes.
            float scale = (float)Base.getProperty(currentBrick, "_scale");
            if(scale == 4f) return EffectResult.Failure_Retryable;
            Base.largeBricks = true;
            return EffectResult.Success;
        }

        // Only clears largeBricks. No scale is written here, so the brick in play keeps its
        // current scale.
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            Base.largeBricks = false;
            return true;
        }
        
        // Sets the current brick's scale to 2 on every update, so each brick that becomes current
        // during the 30 seconds is enlarged.
        public override void OnUpdate()
        {
            Brick currentBrick = (Brick)Base.getProperty(Base.brickControl, "_brick");
            Base.callFunc(currentBrick, "_SetScale", 2.0f);
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    [MLCC_TimedEffectData(
        ID = "lockmovement",
        Name = "Lock Movement",
        Duration = 15f,
        Price = 50,
        Morality = Morality.BAD,
        Description = "Prevent the player from moving the bricks",
        Categories = new string[]{""}
    )]

    class LockMovement : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            // Refused while lockRotate, spinChange or invert is set. Because LockRotate also sets
            // spinChange, either of those flags blocks this effect.
            if(!Base.isReady() || Base.lockRotate || Base.spinChange || Base.invert) return EffectResult.Failure_Retryable;
            
            // While this is true, MoveHorizontalPatch sets horizontal input to 0, which overrides
            // any inversion.
            Base.lockMovement = true;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            Base.lockMovement = false;
            return true;
        }
        
        public override void OnUpdate()
        {
            
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    [MLCC_TimedEffectData(
        ID = "lockrotate",
        Name = "Lock Rotate",
        Duration = 30f,
        Price = 50,
        Morality = Morality.BAD,
        Description = "Prevent the player from rotating the bricks",
        Categories = new string[]{""}
    )]

    class LockRotate : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            // Refused while lockMovement or spinChange is set, so it cannot overlap LockMovement
            // or SpinningBricks.
            if(!Base.isReady() || Base.lockMovement || Base.spinChange) return EffectResult.Failure_Retryable;
            
            Base.lockRotate = true;
            // Also claims spinChange, so SpinningBricks is refused while rotation is locked.
            Base.spinChange = true;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            // Both flags are released together, matching how OnStart set them.
            Base.lockRotate = false;
            Base.spinChange = false;
            return true;
        }
        
        public override void OnUpdate()
        {
            
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    [MLCC_TimedEffectData(
        ID = "microbricks",
        Name = "Micro Bricks",
        Duration = 30f,
        Price = 50,
        Morality = Morality.BAD,
        Description = "Make all incoming bricks tiny",
        Categories = new string[]{"Bricks"}
    )]
    class MicroBricks : MLCC_TimedEffect
    {
        // Uses the same guard as LargeBricks: it refuses when another size effect is active or
        // when a giant brick is current.
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if(!Base.isReady() || Base.largeBricks || Base.smallBricks) return EffectResult.Failure_Retryable;
            Brick currentBrick = (Brick)Base.getProperty(Base.brickControl, "_brick");
            float scale = (float)Base.getProperty(currentBrick, "_scale");
            if(scale == 4f) return EffectResult.Failure_Retryable;
            Base.microBricks = true;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            Base.microBricks = false;
            return true;
        }
        
        public override void OnUpdate()
        {
            // Sets the current brick's scale to 0.3 on every update, the smallest of the three
            // size effects.
            Brick currentBrick = (Brick)Base.getProperty(Base.brickControl, "_brick");
            Base.callFunc(currentBrick, "_SetScale", 0.3f);
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    [MLCC_EffectData(
        ID = "minibasespell",
        Name = "Minibase Spell",
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Cast the minibase spell",
        Categories = new string[]{"Spells"}
    )]

    class MinibaseSpell : MLCC_Effect
    {
        // Reads the private _gameMode field and refuses in the two game modes named below before
        // casting "MINIBASE".
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if(!Base.isReady()) return EffectResult.Failure_Retryable;
            try
            {
                var gameMode = Base.getProperty(Base.gameStateController, "_gameMode");
                // The game mode is matched by comparing its ToString text with two names. A null
                // _gameMode throws, and the catch reports that as retryable.
                if(gameMode.ToString()=="SinglePlayerPuzzleGameMode" || gameMode.ToString()=="EndlessPuzzleGameMode")
                {
                    return EffectResult.Failure_Retryable;
                }
                Base.callFunc(Base.localGamePlayController, "_OnSpellCast", "MINIBASE");
            }
            catch(Exception e)
            {
                MelonLogger.Msg("Error: " + e.ToString());
                return EffectResult.Failure_Retryable;
            }
            return EffectResult.Success;
        }
    }

    [MLCC_TimedEffectData(
        ID = "nofallspeed",
        Name = "No Fall Speed",
        Duration = 10f,
        Price = 50,
        Morality = Morality.BAD,
        Description = "Stop the current brick's fall",
        Categories = new string[]{"Fall Speed"}
    )]

    class NoFallSpeed : MLCC_TimedEffect
    {
        // Guarded by the shared fall-speed slot in the same way as the other fall-speed effects.
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if(!Base.isReady() || Base.fallSpeedChange) return EffectResult.Failure_Retryable;
            
            Base.fallSpeedChange = true;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            // On stop the drop cap is set back to -1, and the minimum speed is set to 2, the value
            // the faster fall effects also restore.
            Base.brickControl.maxBrickDropSpeed = -1f;
            Base.brickControl.minBrickSpeed = 2f;
            Base.fallSpeedChange = false;
            return true;
        }
        
        // While running, it caps the drop speed at 0 on every update. minBrickSpeed is written
        // only when the effect stops.
        public override void OnUpdate()
        {
            Base.brickControl.maxBrickDropSpeed = 0f;
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    [MLCC_TimedEffectData(
        ID = "petrifiedbricks",
        Name = "Petrified Bricks",
        Duration = 20f,
        Price = 50,
        Morality = Morality.BAD,
        Description = "Petrify all incoming bricks",
        Categories = new string[]{"Bricks"}
    )]
    class PetrifiedBricks : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            // There is no flag check, so this effect can run alongside any other effect.
            if(!Base.isReady()) return EffectResult.Failure_Retryable;
            
            return EffectResult.Success;
        }

        // Nothing is undone on stop. Bricks that were petrified while it ran are not reverted
        // here.
        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            return true;
        }
        
        public override void OnUpdate()
        {
            // A new PetrifyBrickModifier(false, false) is applied to the current brick on every
            // update, not once per brick.
            Brick currentBrick = (Brick)Base.getProperty(Base.brickControl, "_brick");
            PetrifyBrickModifier modifier = new PetrifyBrickModifier(false, false);
            currentBrick.ApplyModifier(modifier);
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    [MLCC_EffectData(
        ID = "removebrick",
        Name = "Remove Brick",
        Price = 50,
        Morality = Morality.BAD,
        Description = "Remove a brick from the player's tower",
        Categories = new string[]{""}
    )]
    class RemoveBrick : MLCC_Effect
    {
        // Picks one tower brick at random and hands it to the tower for removal. It refuses in the
        // two puzzle game modes and when the tower has no bricks.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if(!Base.isReady()) return EffectResult.Failure_Retryable;
            try
            {
                var gameMode = Base.getProperty(Base.gameStateController, "_gameMode");
                if(gameMode.ToString()=="SinglePlayerPuzzleGameMode" || gameMode.ToString()=="EndlessPuzzleGameMode")
                {
                    return EffectResult.Failure_Retryable;
                }
                int brickCount = Base.tower.brickCount;
                // With no bricks there is nothing to remove, and Next(0, 0) would give 0 even
                // though no brick exists.
                if(brickCount==0) 
                {
                    return EffectResult.Failure_Retryable;
                }
                // Next(0, brickCount) returns a value from 0 to brickCount-1.
                int target = Base.rnd.Next(0, brickCount);
                List<TowerPart> towerParts = (List<TowerPart>)Base.getProperty(Base.tower, "_towerParts");
                // target counts down only on Brick entries, and the brick reached when it equals 0
                // is removed. For example, with target 1 the first brick lowers it to 0 and the
                // second is removed. After that, target is negative and nothing else matches.
                foreach(TowerPart brick in towerParts)
                {
                    if (brick is Brick)
                    {
                        if(target==0)
                        {
                            // The brick is passed to RemoveTowerPartInNextUpdate, so the loop
                            // itself never changes _towerParts while iterating it.
                            Base.tower.RemoveTowerPartInNextUpdate(brick, false);
                        }
                        target--;
                    }
                }
            }
            catch(Exception e)
            {
                MelonLogger.Msg("Error: " + e.ToString());
                return EffectResult.Failure_Retryable;
            }
            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(
        ID = "removetower",
        Name = "Remove Tower",
        Price = 50,
        Morality = Morality.BAD,
        Description = "Remove the player's entire tower",
        Categories = new string[]{""}
    )]
    class RemoveTower : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if(!Base.isReady()) return EffectResult.Failure_Retryable;
            try
            {
                var gameMode = Base.getProperty(Base.gameStateController, "_gameMode");
                if(gameMode.ToString()=="SinglePlayerPuzzleGameMode" || gameMode.ToString()=="EndlessPuzzleGameMode")
                {
                    return EffectResult.Failure_Retryable;
                }
                int brickCount = Base.tower.brickCount;
                // Needs more than two bricks. With 0, 1 or 2 bricks the effect returns
                // Failure_Retryable and removes nothing.
                if(brickCount>2) 
                {
                    List<TowerPart> towerParts = (List<TowerPart>)Base.getProperty(Base.tower, "_towerParts");
                    foreach(TowerPart brick in towerParts)
                    {
                        if (brick is Brick)
                        {
                            // Every Brick entry is passed to the tower for removal. Other tower
                            // parts stay.
                            Base.tower.RemoveTowerPartInNextUpdate(brick, false);
                        }
                    }
                }
                else return EffectResult.Failure_Retryable;
            }
            catch(Exception e)
            {
                MelonLogger.Msg("Error: " + e.ToString());
                return EffectResult.Failure_Retryable;
            }
            return EffectResult.Success;
        }
    }

    [MLCC_TimedEffectData(
        ID = "slowfallspeed",
        Name = "Slow Fall Speed",
        Duration = 60f,
        Price = 50,
        Morality = Morality.BAD,
        Description = "Decrease the fall speed of bricks",
        Categories = new string[]{"Fall Speed"}
    )]
    class SlowFallSpeed : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            // Guarded by the shared fall-speed slot, like the other three fall-speed effects.
            if(!Base.isReady() || Base.fallSpeedChange) return EffectResult.Failure_Retryable;
            
            Base.fallSpeedChange = true;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            // Resets the drop cap to -1, the same value NoFallSpeed writes. minBrickSpeed is left
            // unchanged.
            Base.brickControl.maxBrickDropSpeed = -1f;
            Base.fallSpeedChange = false;
            return true;
        }
        
        public override void OnUpdate()
        {
            // Caps the drop speed at 2 on every update for the 60-second duration.
            Base.brickControl.maxBrickDropSpeed = 2f;
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    [MLCC_TimedEffectData(
        ID = "smallbricks",
        Name = "Small Bricks",
        Duration = 30f,
        Price = 50,
        Morality = Morality.BAD,
        Description = "Make all incoming bricks small",
        Categories = new string[]{"Bricks"}
    )]
    class SmallBricks : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            // Uses the same guard as LargeBricks and MicroBricks.
            if(!Base.isReady() || Base.largeBricks || Base.microBricks) return EffectResult.Failure_Retryable;
            Brick currentBrick = (Brick)Base.getProperty(Base.brickControl, "_brick");
            float scale = (float)Base.getProperty(currentBrick, "_scale");
            if(scale == 4f) return EffectResult.Failure_Retryable;
            Base.smallBricks = true;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            Base.smallBricks = false;
            return true;
        }
        
        public override void OnUpdate()
        {
            Brick currentBrick = (Brick)Base.getProperty(Base.brickControl, "_brick");
            // Sets the current brick's scale to 0.6 on every update, between micro (0.3) and large
            // (2).
            Base.callFunc(currentBrick, "_SetScale", 0.6f);
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    [MLCC_EffectData(
        ID = "specialbrick",
        Name = "Special Brick",
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Spawn a unique brick",
        Categories = new string[]{"Bricks"}
    )]
    class SpecialBrick : MLCC_Effect
    {
        // Calls three methods in order on the local gameplay controller: remove the current brick,
        // resume brick spawning, then spawn the special brick. If any of them throws, the
        // exception is logged and the request is reported as retryable.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if(!Base.isReady()) return EffectResult.Failure_Retryable;
            try
            {
                Base.localGamePlayController.RemoveCurrentBrick();
                Base.localGamePlayController.ResumeBrickSpawning();
                Base.localGamePlayController.SpawnSpecialBrick();
            }
            catch(Exception e)
            {
                MelonLogger.Msg("Error: " + e.ToString());
                return EffectResult.Failure_Retryable;
            }
            return EffectResult.Success;
        }
    }

    [MLCC_TimedEffectData(
        ID = "spinningbricks",
        Name = "Spinning Bricks",
        Duration = 20f,
        Price = 50,
        Morality = Morality.BAD,
        Description = "Spin the player's bricks wildly",
        Categories = new string[]{"Bricks"}
    )]

    class SpinningBricks : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            // spinChange is also held by LockRotate, so spinning is refused while rotation is
            // locked.
            if(!Base.isReady() || Base.spinChange) return EffectResult.Failure_Retryable;
            
            Base.spinChange = true;
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            Base.spinChange = false;
            return true;
        }
        
        public override void OnUpdate()
        {
            // Base.rotate counts down across updates. When it reaches 0, the brick is rotated and
            // the counter is reset to 15, so a rotation happens every 16th update. Base.rotate is
            // not reset in OnStart, so the first rotation depends on whatever value it already
            // holds.
            if(Base.rotate==0)
            {
                // Rotate goes through RotatePatch, but lockRotate cannot be set here because
                // LockRotate and this effect exclude each other through spinChange.
                Base.brickControl.Rotate(0f);
                Base.brickControl.Rotate(-1f);
                Base.rotate = 15;
            }
            else
            {
                Base.rotate--;
            }
        }

        public override bool ShouldRun()
        {
            return Base.isReady();
        }
    }

    [MLCC_EffectData(
        ID = "undospell",
        Name = "Undo Spell",
        Price = 50,
        Morality = Morality.NEUTRAL,
        Description = "Cast the undo spell",
        Categories = new string[]{"Spells"}
    )]

    class UndoSpell : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if(!Base.isReady()) return EffectResult.Failure_Retryable;
            try
            {
                // Works the same way as AutoBuildSpell, but passes "UNDO" to _OnSpellCast.
                Base.callFunc(Base.localGamePlayController, "_OnSpellCast", "UNDO");
            }
            catch(Exception e)
            {
                MelonLogger.Msg("Error: " + e.ToString());
                return EffectResult.Failure_Retryable;
            }
            return EffectResult.Success;
        }
    }
    
}
