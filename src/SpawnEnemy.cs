/*
 * Turns a requested enemy name into an enemy type, takes a matching enemy from the game's pool and
 * places it on the player in the player's current room. The name comes from the "Enemy" parameter,
 * and multi-word names are accepted both with and without spaces. An unknown name, an empty pool
 * at every rank, or any thrown exception ends in Failure with a log line. Only an enemy that was
 * found and placed leads to Success.
 */
using System;
using System.Reflection;
using MelonLoader;
using UnityEngine;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    /// <summary>
    /// The first ParamArray entry is the same string OnTriggerEffect passes to GetParameter, and
    /// every other entry has a matching case label below. A new option added here needs a new case
    /// too, or it reaches the default branch and fails with "Unknown Parameter".
    /// </summary>
    [MLCC_ParamEffectData(ID = "spawnenemy", Name = "Spawn Enemy", Categories = new String[] { "Enemy" }, Description = "Spawn an Enemy!", Morality = Morality.BAD, Price = 50,
        ParamArray = new String[] { 
            "Enemy", "Skeleton", "Wolf", "Flying Sword", "Flying Shield", "Flying Axe",
            "Flying Hammer", "Flying Hunter", "Eggplant", "Zombie", "Eyeball",
            "Spear Knight", "Sword Knight", "Bouncy Spike", "Starburst", "Flying Burst", 
            "Slug", "Rocket Box", "Ninja", "Flamer", "Arc Thrower", "Mimic Chest", 
            "Volcano", "Ghost", "Sniper", "Rogue Knight", "Blob Fish", "Flying Skull", 
            "Skeleton Archer", "Plant", "Axe Knight", "Stealth Assassin", "Wisp"
        }
        )
    ]
    
    public class SpawnEnemy : MLCC_ParamEffect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstanceParameters effectInstance)
        {
            try
            {
                string param = effectInstance.GetParameter("Enemy");

                EnemyType enemy;

                // A string switch compares with exact, case-sensitive equality, so "skeleton" or
                // "flying sword" would reach the default branch.
                switch (param)
                {
                    case "Skeleton":
                        enemy = EnemyType.SKELETON;
                        break;

                    case "Wolf":
                        enemy = EnemyType.BANDIT;
                        break;

                    // Each case with two labels takes the spaced name listed in ParamArray and the
                    // same name with the spaces removed, both giving one enemy type.
                    case "Flying Sword":
                    case "FlyingSword":
                        enemy = EnemyType.FLYING_SWORDSMAN;
                        break;

                    case "Flying Shield":
                    case "FlyingShield":
                        enemy = EnemyType.FLYING_SHIELD;
                        break;

                    case "Flying Axe":
                    case "FlyingAxe":
                        enemy = EnemyType.FLYING_AXE;
                        break;

                    case "Flying Hammer":
                    case "FlyingHammer":
                        enemy = EnemyType.FLYING_HAMMER;
                        break;

                    case "Flying Hunter":
                    case "FlyingHunter":
                        enemy = EnemyType.FLYING_HUNTER;
                        break;

                    case "Eggplant":
                        enemy = EnemyType.EGGPLANTS;
                        break;

                    case "Zombie":
                        enemy = EnemyType.ZOMBIE;
                        break;

                    case "Eyeball":
                        enemy = EnemyType.EYEBALL;
                        break;

                    case "Spear Knight":
                    case "SpearKnight":
                        enemy = EnemyType.SPEARKNIGHT;
                        break;

                    case "Sword Knight":
                    case "SwordKnight":
                        enemy = EnemyType.SWORDKNIGHT;
                        break;

                    case "Bouncy Spike":
                    case "BouncySpike":
                        enemy = EnemyType.BOUNCY_SPIKE;
                        break;

                    case "Starburst":
                        enemy = EnemyType.STARBURST;
                        break;

                    case "Flying Burst":
                    case "FlyingBurst":
                        enemy = EnemyType.FLYING_BURST;
                        break;

                    case "Slug":
                        enemy = EnemyType.ZOMBIE_SLUG;
                        break;

                    case "Rocket Box":
                    case "RocketBox":
                        enemy = EnemyType.ROCKETBOX;
                        break;

                    case "Ninja":
                        enemy = EnemyType.NINJA;
                        break;

                    case "Flamer":
                        enemy = EnemyType.FLAMER;
                        break;

                    case "Arc Thrower":
                    case "ArcThrower":
                        enemy = EnemyType.ARCTHROWER;
                        break;

                    case "Mimic Chest":
                    case "MimicChest":
                        enemy = EnemyType.MIMIC;
                        break;

                    case "Volcano":
                        enemy = EnemyType.VOLCANO;
                        break;

                    case "Ghost":
                        enemy = EnemyType.GHOST;
                        break;

                    case "Sniper":
                        enemy = EnemyType.SNIPER;
                        break;

                    case "Rogue Knight":
                    case "RogueKnight":
                        enemy = EnemyType.ROGUE_KNIGHT;
                        break;

                    case "Blob Fish":
                    case "BlobFish":
                        enemy = EnemyType.BLOB_FISH;
                        break;

                    case "Flying Skull":
                    case "FlyingSkull":
                        enemy = EnemyType.FLYING_SKULL;
                        break;

                    case "Skeleton Archer":
                    case "SkeletonArcher":
                        enemy = EnemyType.SKELETON_ARCHER;
                        break;

                    case "Plant":
                        enemy = EnemyType.PLANT;
                        break;

                    case "Axe Knight":
                    case "AxeKnight":
                        enemy = EnemyType.AXE_KNIGHT;
                        break;

                    case "Stealth Assassin":
                    case "StealthAssassin":
                        enemy = EnemyType.STEALTH_ASSASSIN;
                        break;

                    case "Wisp":
                        enemy = EnemyType.WISP;
                        break;

                    // Returning here skips the pool lookup entirely, so an unmatched name never
                    // touches the enemy pool.
                    default:
                        Logger.Msg("Spawn fail - Unknown Parameter");
                        return EffectResult.Failure;
                }

                // The first request uses the default rank, and then ELITE, EXPERT and MINIBOSS are
                // tried in that order, with the first non-null result winning. The checks rely on
                // UnityEngine.Object's implicit bool, which is false both for null and for a
                // destroyed object.
                EnemyController ec = EnemyManager.GetEnemyFromPool(enemy);

                if (!ec)
                    ec = EnemyManager.GetEnemyFromPool(enemy, EnemyRank.ELITE);
                
                if (!ec)
                    ec = EnemyManager.GetEnemyFromPool(enemy, EnemyRank.EXPERT);

                if (!ec)
                    ec = EnemyManager.GetEnemyFromPool(enemy, EnemyRank.MINIBOSS);

                if (ec)
                {
                    Logger.Msg($"{ec} {ec.name}");
                    // The current room is looked up twice, once for its Level and once to assign
                    // it, so the spawned enemy takes the level of the room the player is standing
                    // in.
                    ec.SetLevel(PlayerManager.GetCurrentPlayerRoom().Level);
                    ec.SetRoom(PlayerManager.GetCurrentPlayerRoom());
                    ec.EnemySpawnController = null;
                    // Vector3 is a struct, so pos is a copy of the player's local position. The
                    // enemy is moved onto that spot and then turned toward its target.
                    Vector3 pos = PlayerManager.GetPlayer().gameObject.transform.localPosition;
                    ec.gameObject.transform.localPosition = pos;
                    ec.ForceFaceTarget();
                    ec.IsCommander = false;

                    PropertyInfo property = typeof(EnemyManager).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic);
                }

                else
                {
                    Logger.Msg("Spawn fail - Could not find enemy");
                    return EffectResult.Failure;
                }

            }
            catch (Exception ex)
            {
                Logger.Msg(ex.ToString());
                Logger.Msg("Spawn fail - Error");
                return EffectResult.Failure;
            }
            // This is reached only after an enemy was found and placed, because every other path
            // has already returned.
            Logger.Msg("Spawn Success");
            return EffectResult.Success;
        }

    }
}
