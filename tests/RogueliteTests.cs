/*
 * Exercises each roguelite effect end to end. A test arranges the player, save data or enemies,
 * sends the effect key through Run, which also advances five frames, and then reads fields back by
 * reflection through Get and Set. Each request ends one of three ways: Succeeded, GaveUp when the
 * current state refuses it (for example outside town), or Result Failure when it cannot apply (for
 * example an unknown relic). xUnit runs the constructor once per test, so Host.Fresh and the
 * cleared Base flags give every case the same starting scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ML_CrowdControl.Networking;
using Stubs;
using TestEffectPack;
using WarpWorld.CrowdControl;
using Xunit;

namespace Tests
{
    /// <summary>The roguelite's effects, sent as a viewer through the framework replacement.</summary>
    public class RogueliteTests
    {
        public RogueliteTests()
        {
            Host.Fresh();
            // The static fast, slow and invin flags outlive a test. Clearing them keeps state from
            // an earlier case from carrying over, such as fast or slow making the other movement
            // effect give up (see MovementEffectsRefuseWhileTheOtherRuns).
            Base.fast = Base.slow = Base.invin = false;
        }

        /// <summary>
        /// Both are looked up on every access rather than cached, so they follow the player and
        /// save of the scene Host.Fresh built for this test.
        /// </summary>
        static PlayerController Pc => PlayerManager.GetPlayerController();
        static PlayerSaveData Save => SaveManager.PlayerSaveData;

        /// <summary>Runs the effect, then the frames in which Character.Update takes its queued actions one by one.</summary>
        static EffectRequest Run(string key, params string[] parameters)
        {
            EffectRequest request = Host.Run(key, parameters);
            Host.Frames(5);
            return request;
        }

        /// <summary>
        /// Reads a public field by name and widens it to float, so int fields such as GoldCollected
        /// and float fields such as Assist_EnemyDamageMod compare the same way. GetField returns
        /// null for a missing or non-public name, so a misspelled field throws
        /// NullReferenceException.
        /// </summary>
        static float Get(object obj, string field) { return Convert.ToSingle(obj.GetType().GetField(field).GetValue(obj)); }

        static void Set(object obj, string field, float value)
        {
            var f = obj.GetType().GetField(field);
            // Convert.ChangeType turns the float into the field's own type first, because SetValue
            // throws ArgumentException when given a boxed float for an int field.
            f.SetValue(obj, Convert.ChangeType(value, f.FieldType));
        }

        /// <summary>
        /// Each row starts the currency at start and expects start plus or minus the effect's
        /// amount; for example, takegold1000 from 1500 gives 500.
        /// </summary>
        [Theory]
        [InlineData("givegold250", "GoldCollected", 500, 750)]
        [InlineData("givegold1000", "GoldCollected", 500, 1500)]
        [InlineData("takegold250", "GoldCollected", 500, 250)]
        [InlineData("takegold1000", "GoldCollected", 1500, 500)]
        [InlineData("givebankgold100", "GoldSaved", 2000, 2100)]
        [InlineData("givebankgold1000", "GoldSaved", 2000, 3000)]
        [InlineData("takebankgold100", "GoldSaved", 2000, 1900)]
        [InlineData("takebankgold1000", "GoldSaved", 2000, 1000)]
        [InlineData("giveaether50", "RuneOreCollected", 100, 150)]
        [InlineData("takeaether50", "RuneOreCollected", 100, 50)]
        [InlineData("giveore50", "EquipmentOreCollected", 100, 150)]
        [InlineData("takeore50", "EquipmentOreCollected", 100, 50)]
        public void CurrencyEffectsChangeTheirCurrencyInTown(string key, string field, int start, int expected)
        {
            // Town is set first because the bank keys give up anywhere else (see
            // BankEffectsWaitForTheTown).
            RogueliteScene.PutPlayerIn(RogueliteScene.Town);
            Set(Save, field, start);
            Assert.True(Run(key).Succeeded);
            Assert.Equal(expected, Get(Save, field));
        }

        /// <summary>
        /// The rows show two outcomes for a take. Holding something but less than the amount
        /// succeeds and empties the currency: takegold1000 from 700 ends at 0. Holding at or below
        /// a floor gives up and leaves the value: takegold1000 at 500 stays 500, takegold250 at 0
        /// stays 0. The bank takes give up at 99 and 999, just under their amounts.
        /// </summary>
        [Theory]
        [InlineData("takegold250", "GoldCollected", 100, 0, true)]
        [InlineData("takegold250", "GoldCollected", 0, 0, false)]
        [InlineData("takegold1000", "GoldCollected", 700, 0, true)]
        [InlineData("takegold1000", "GoldCollected", 500, 500, false)]
        [InlineData("takeaether50", "RuneOreCollected", 30, 0, true)]
        [InlineData("takeaether50", "RuneOreCollected", 0, 0, false)]
        [InlineData("takeore50", "EquipmentOreCollected", 20, 0, true)]
        [InlineData("takeore50", "EquipmentOreCollected", 0, 0, false)]
        [InlineData("takebankgold100", "GoldSaved", 99, 99, false)]
        [InlineData("takebankgold1000", "GoldSaved", 999, 999, false)]
        public void TakesClampToWhatIsHeldAndRefuseBelowTheirFloor(string key, string field, int start, int expected, bool succeeds)
        {
            RogueliteScene.PutPlayerIn(RogueliteScene.Town);
            Set(Save, field, start);
            EffectRequest request = Run(key);
            Assert.Equal(succeeds, request.Succeeded);
            // GaveUp must be the exact opposite of Succeeded, so a refused row has to end as
            // GaveUp and not as Failure.
            Assert.Equal(!succeeds, request.GaveUp);
            Assert.Equal(expected, Get(Save, field));
        }

        [Theory]
        [InlineData("givebankgold100")]
        [InlineData("givebankgold1000")]
        [InlineData("takebankgold100")]
        [InlineData("takebankgold1000")]
        public void BankEffectsWaitForTheTown(string key)
        {
            // Confirms the fresh scene is outside town, so the GaveUp below comes from location
            // alone; the bank then still holds its starting 2000.
            Assert.False(Base.isReadyTown());
            Assert.True(Run(key).GaveUp);
            Assert.Equal(2000, Save.GoldSaved);
        }

        /// <summary>
        /// Every stat starts at 3, so an up expects 4 and a down expects 2.
        /// </summary>
        [Theory]
        [InlineData("strengthup", "BaseStrength", 1)]
        [InlineData("strengthdown", "BaseStrength", -1)]
        [InlineData("vitalityup", "BaseVitality", 1)]
        [InlineData("vitalitydown", "BaseVitality", -1)]
        [InlineData("givedexterity", "BaseDexterity", 1)]
        [InlineData("takedexterity", "BaseDexterity", -1)]
        [InlineData("intelligenceup", "BaseMagic", 1)]
        [InlineData("intelligencedown", "BaseMagic", -1)]
        [InlineData("focusup", "BaseFocus", 1)]
        [InlineData("focusdown", "BaseFocus", -1)]
        [InlineData("armorup", "ArmorAdds", 1)]
        [InlineData("armordown", "ArmorAdds", -1)]
        public void StatEffectsMoveTheirStatByOne(string key, string field, int step)
        {
            Set(Pc, field, 3);
            // CurrentArmor is seeded as well, because the armor effects also move the live armor
            // value; that value is checked only for the ArmorAdds rows.
            Pc.CurrentArmor = 3;
            Assert.True(Run(key).Succeeded);
            Assert.Equal(3 + step, Get(Pc, field));
            if (field == "ArmorAdds") Assert.Equal(3 + step, Pc.CurrentArmor);
        }

        /// <summary>
        /// The floors are 1 for the base stats and 0 for ArmorAdds. At its floor, a down effect
        /// gives up and leaves the stat unchanged.
        /// </summary>
        [Theory]
        [InlineData("strengthdown", "BaseStrength", 1)]
        [InlineData("vitalitydown", "BaseVitality", 1)]
        [InlineData("takedexterity", "BaseDexterity", 1)]
        [InlineData("intelligencedown", "BaseMagic", 1)]
        [InlineData("focusdown", "BaseFocus", 1)]
        [InlineData("armordown", "ArmorAdds", 0)]
        public void StatDownsRefuseAtTheirFloor(string key, string field, int floor)
        {
            Set(Pc, field, floor);
            Assert.True(Run(key).GaveUp);
            Assert.Equal(floor, Get(Pc, field));
        }

        [Theory]
        [InlineData("vitalityup", 110)]
        [InlineData("vitalitydown", 90)]
        public void VitalityMovesMaxHealthAndBroadcastsBothHealthEvents(string key, int max)
        {
            // The health events are checked through the lines they print to the console. The
            // finally restores the real writer even when the assertion throws, so later tests
            // still print normally.
            var log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try { Assert.True(Run(key).Succeeded); }
            finally { Console.SetOut(console); }
            // Max health moves by 10 from 100 either way while current health stays at 100, yet
            // both HEALTH_CHANGED and MAX_HEALTH_CHANGED must still be printed.
            Assert.Equal(max, Pc.ActualMaxHealth);
            Assert.Contains("event HEALTH_CHANGED: health 100 -> 100", log.ToString());
            Assert.Contains("event MAX_HEALTH_CHANGED: max health 100 -> " + max, log.ToString());
        }

        /// <summary>
        /// givemana and takemana move mana by 15, so 50 becomes 65 or 35. takemana from 10 clamps
        /// to 0 rather than going negative. fullheal and fillmana fill to 100, and emptymana sets
        /// 0.
        /// </summary>
        [Theory]
        [InlineData("fullheal", "CurrentHealth", 40, 100)]
        [InlineData("fillmana", "CurrentMana", 20, 100)]
        [InlineData("emptymana", "CurrentMana", 80, 0)]
        [InlineData("givemana", "CurrentMana", 50, 65)]
        [InlineData("takemana", "CurrentMana", 50, 35)]
        [InlineData("takemana", "CurrentMana", 10, 0)]
        public void HealthAndManaEffects(string key, string field, int start, int expected)
        {
            Set(Pc, field, start);
            Assert.True(Run(key).Succeeded);
            Assert.Equal(expected, Get(Pc, field));
        }

        /// <summary>
        /// Each start value is already where the effect would leave it (100 for the fills and
        /// givemana, 0 for the empties), so the effect gives up and the value stays.
        /// </summary>
        [Theory]
        [InlineData("fullheal", "CurrentHealth", 100)]
        [InlineData("fillmana", "CurrentMana", 100)]
        [InlineData("givemana", "CurrentMana", 100)]
        [InlineData("emptymana", "CurrentMana", 0)]
        [InlineData("takemana", "CurrentMana", 0)]
        public void HealthAndManaEffectsRefuseWithNothingToDo(string key, string field, int start)
        {
            Set(Pc, field, start);
            Assert.True(Run(key).GaveUp);
            Assert.Equal(start, Get(Pc, field));
        }

        [Fact]
        public void KillKillsThePlayer()
        {
            // Kill must both set the dead flag and leave health at exactly 0.
            Assert.True(Run("kill").Succeeded);
            Assert.True(Pc.IsDead);
            Assert.Equal(0f, Pc.CurrentHealth);
        }

        /// <summary>
        /// Each step is ten percent of 1.0, giving 1.1 or 0.9, and the comparison to four decimal
        /// places absorbs float rounding. A change that goes through must also switch on
        /// EnableHouseRules.
        /// </summary>
        [Theory]
        [InlineData("enemydamageup", "Assist_EnemyDamageMod", 1.0f, 1.1f)]
        [InlineData("enemydamagedown", "Assist_EnemyDamageMod", 1.0f, 0.9f)]
        [InlineData("enemyhealthup", "Assist_EnemyHealthMod", 1.0f, 1.1f)]
        [InlineData("enemyhealthdown", "Assist_EnemyHealthMod", 1.0f, 0.9f)]
        public void EnemyModifiersMoveTenPercentWithHouseRules(string key, string field, float start, float expected)
        {
            Set(Save, field, start);
            Assert.True(Run(key).Succeeded);
            Assert.Equal(expected, Get(Save, field), 4);
            Assert.True(Save.EnableHouseRules);
        }

        /// <summary>
        /// At the upper bound of 2.0 an up effect gives up, and at the lower bound of 0.5 a down
        /// effect does. The value stays where it was, and EnableHouseRules is still off afterwards.
        /// </summary>
        [Theory]
        [InlineData("enemydamageup", "Assist_EnemyDamageMod", 2.0f)]
        [InlineData("enemydamagedown", "Assist_EnemyDamageMod", 0.5f)]
        [InlineData("enemyhealthup", "Assist_EnemyHealthMod", 2.0f)]
        [InlineData("enemyhealthdown", "Assist_EnemyHealthMod", 0.5f)]
        public void EnemyModifiersStayWithinTheirBounds(string key, string field, float bound)
        {
            Set(Save, field, bound);
            Assert.True(Run(key).GaveUp);
            Assert.Equal(bound, Get(Save, field));
            Assert.False(Save.EnableHouseRules);
        }

        [Fact]
        public void KillEnemyKillsOneEnemyAtATime()
        {
            Assert.True(Run("killenemy").Succeeded);
            // Exactly one of the two non-boss enemies must die, with no fixed choice of which, and
            // the boss survives.
            Assert.Single(new[] { RogueliteScene.Grunt, RogueliteScene.Summoned }, e => e.IsDead);
            Assert.False(RogueliteScene.Boss.IsDead);
        }

        [Fact]
        public void KillAllEnemiesSparesTheBoss()
        {
            // One request kills both non-boss enemies while the boss survives.
            Assert.True(Run("KillEnemies").Succeeded);
            Assert.True(RogueliteScene.Grunt.IsDead && RogueliteScene.Summoned.IsDead);
            Assert.False(RogueliteScene.Boss.IsDead);
        }

        [Fact]
        public void KillBossKillsOnlyTheBoss()
        {
            Assert.True(Run("killboss").Succeeded);
            Assert.True(RogueliteScene.Boss.IsDead);
            Assert.False(RogueliteScene.Grunt.IsDead || RogueliteScene.Summoned.IsDead);
            // Once the boss is dead, a second killboss ends with Result Failure rather than
            // GaveUp, so it is refused outright instead of waiting.
            Assert.Equal(EffectResult.Failure, Run("killboss").Result);
        }

        [Fact]
        public void HealEnemiesHealsEveryNonBoss()
        {
            // All three enemies start at 10. The others reach 100, and the boss's unchanged 10
            // shows it was skipped.
            foreach (EnemyController e in new[] { RogueliteScene.Grunt, RogueliteScene.Summoned, RogueliteScene.Boss }) e.CurrentHealth = 10f;
            Assert.True(Run("healenemies").Succeeded);
            Assert.Equal(100f, RogueliteScene.Grunt.CurrentHealth);
            Assert.Equal(100f, RogueliteScene.Summoned.CurrentHealth);
            Assert.Equal(10f, RogueliteScene.Boss.CurrentHealth);
        }

        [Theory]
        [InlineData("killenemy")]
        [InlineData("KillEnemies")]
        [InlineData("healenemies")]
        public void NonBossEffectsFailWhenOnlyTheBossIsLeft(string key)
        {
            // With only the boss alive, these effects have no target and end with Failure; the
            // boss is never used as a fallback target.
            RogueliteScene.Grunt.KillCharacter(null);
            RogueliteScene.Summoned.KillCharacter(null);
            Assert.Equal(EffectResult.Failure, Run(key).Result);
            Assert.False(RogueliteScene.Boss.IsDead);
        }

        [Theory]
        [InlineData("killenemy")]
        [InlineData("KillEnemies")]
        [InlineData("killboss")]
        [InlineData("healenemies")]
        public void EnemyEffectsWaitForAnActiveEnemy(string key)
        {
            // With the player in the start room and Summoned killed, every enemy effect gives up,
            // and the surviving Grunt and Boss are untouched.
            RogueliteScene.PutPlayerIn(RogueliteScene.StartRoom);
            RogueliteScene.Summoned.KillCharacter(null);
            Assert.True(Run(key).GaveUp);
            Assert.False(RogueliteScene.Grunt.IsDead || RogueliteScene.Boss.IsDead);
        }

        [Fact]
        public void SpawnEnemyPutsTheNamedEnemyInThePlayersRoomAtThePlayer()
        {
            Assert.True(Run("spawnenemy", "Skeleton").Succeeded);
            // The spawned enemy is found by the name Pooled SKELETON among all EnemyController
            // objects, and Single fails on zero or several matches. It must be active, in the boss
            // room where the player starts, at that room's level, and at the player's local
            // position.
            EnemyController spawned = UnityEngine.Object.FindObjectsOfType<EnemyController>().Single(e => e.name == "Pooled SKELETON");
            Assert.True(spawned.gameObject.activeSelf);
            Assert.Same(RogueliteScene.BossRoom, spawned.Room);
            Assert.Equal(RogueliteScene.BossRoom.Level, spawned.Level);
            Assert.Equal(PlayerManager.GetPlayer().transform.localPosition, spawned.transform.localPosition);
        }

        /// <summary>
        /// The relic's display name is passed as the parameter and selects the RelicType. giverelic
        /// raises Ambrosia from level 0 to 1, and stealrelic lowers each named relic from 1 to 0.
        /// </summary>
        [Theory]
        [InlineData("giverelic", "Ambrosia", RelicType.ExtendInvuln, 0, 1)]
        [InlineData("stealrelic", "Hermes' Boots", RelicType.NoSpikeDamage, 1, 0)]
        [InlineData("stealrelic", "Rage Tincture", RelicType.InvulnDamageBuff, 1, 0)]
        [InlineData("stealrelic", "Serquet's Stinger", RelicType.WeaponsPoisonAdd, 1, 0)]
        [InlineData("stealrelic", "Weird Mushrooms", RelicType.SporeburstKillAdd, 1, 0)]
        public void RelicEffectsSetTheRelicsLevel(string key, string relic, RelicType type, int start, int expected)
        {
            Save.GetRelic(type).SetLevel(start);
            Assert.True(Run(key, relic).Succeeded);
            Assert.Equal(expected, Save.GetRelic(type).Level);
        }

        [Fact]
        public void GiveAndStealTraitSwitchTheTraitOnAndOff()
        {
            // The name Aerodynamic turns on TraitType.GainDownStrike and adds exactly one trait
            // object. That object is kept so its enabled flag can still be read after stealtrait
            // removes it from the active list.
            Assert.True(Run("givetrait", "Aerodynamic").Succeeded);
            Assert.True(TraitManager.IsTraitActive(TraitType.GainDownStrike));
            BaseTrait trait = Assert.Single(TraitManager.ActiveTraitList);
            Assert.True(Run("stealtrait", "Aerodynamic").Succeeded);
            Assert.False(TraitManager.IsTraitActive(TraitType.GainDownStrike));
            Assert.Empty(TraitManager.ActiveTraitList);
            Assert.False(trait.enabled);
        }

        [Fact]
        public void UnknownRelicOrTraitNamesAreRefused()
        {
            // Unknown names end differently: both relic effects and stealtrait end with Failure,
            // while givetrait gives up. In every case no trait becomes active.
            Assert.Equal(EffectResult.Failure, Run("giverelic", "Lucky Coin").Result);
            Assert.Equal(EffectResult.Failure, Run("stealrelic", "Lucky Coin").Result);
            Assert.True(Run("givetrait", "Lucky").GaveUp);
            Assert.Equal(EffectResult.Failure, Run("stealtrait", "Lucky").Result);
            Assert.Empty(TraitManager.ActiveTraitTypeList);
        }

        /// <summary>The weapon reroll may give back the current weapon; the spell and talent rerolls avoid the current pick.</summary>
        [Theory]
        [InlineData("randomweapon", CastAbilityType.Primary, false)]
        [InlineData("randomspell", CastAbilityType.Secondary, true)]
        [InlineData("randomtalent", CastAbilityType.Talent, true)]
        public void RerollsChangeTheSaveDataAndTheEquippedAbility(string key, CastAbilityType slot, bool avoidsCurrent)
        {
            CharacterData data = Save.CurrentCharacter;
            // The CharacterData field is chosen by slot: Primary reads Weapon, Secondary reads
            // Spell, and anything else reads Talent.
            var field = typeof(CharacterData).GetField(slot == CastAbilityType.Primary ? "Weapon" : slot == CastAbilityType.Secondary ? "Spell" : "Talent");
            // Thirty rerolls in a row give the random pick many chances to break a rule. The pick
            // must never be NONE, must differ from the previous pick where avoidsCurrent is set,
            // and must match the ability equipped in that slot.
            for (int i = 0; i < 30; i++)
            {
                var before = (AbilityType)field.GetValue(data);
                Assert.True(Run(key).Succeeded);
                var saved = (AbilityType)field.GetValue(data);
                Assert.NotEqual(AbilityType.NONE, saved);
                if (avoidsCurrent) Assert.NotEqual(before, saved);
                Assert.Equal(saved, Pc.CharacterClass.Abilities[slot]);
            }
        }

        [Theory]
        [InlineData("hidemap", false)]
        [InlineData("showmap", true)]
        public void MapEffectsHideOrShowEveryRoom(string key, bool visible)
        {
            // Every entry is first set to the opposite of the target, so the effect has to change
            // each one.
            foreach (MapRoomEntry entry in RogueliteScene.MapEntries) entry.IsVisible = !visible;
            Assert.True(Run(key).Succeeded);
            Assert.All(RogueliteScene.MapEntries, e => Assert.Equal(visible, e.IsVisible));
        }

        [Theory]
        [InlineData("fastmovement", 1.5f)]
        [InlineData("slowmovement", 0.5f)]
        public void MovementSpeedChangesForFifteenSeconds(string key, float speed)
        {
            // fastmovement sets MovementSpeedMod to 1.5 and slowmovement sets it to 0.5. After 15
            // * 60 more frames, counting 60 frames to a second, the mod is back to 1 and both
            // flags are cleared.
            Assert.True(Run(key).Succeeded);
            Assert.Equal(speed, Pc.MovementSpeedMod);
            Host.Frames(15 * 60);
            Assert.Equal(1f, Pc.MovementSpeedMod);
            Assert.False(Base.fast || Base.slow);
        }

        [Theory]
        [InlineData("fastmovement", "slowmovement", 1.5f)]
        [InlineData("slowmovement", "fastmovement", 0.5f)]
        public void MovementEffectsRefuseWhileTheOtherRuns(string first, string second, float speed)
        {
            // While one speed effect runs, the other gives up, and the speed set by the first
            // stays in place.
            Assert.True(Run(first).Succeeded);
            Assert.True(Run(second).GaveUp);
            Assert.Equal(speed, Pc.MovementSpeedMod);
        }

        [Fact]
        public void TeleportEntranceMovesThePlayerToTheStartRoom()
        {
            // Afterwards the player counts as being in the start room and stands exactly at its
            // transform position.
            Assert.True(Run("teleportentrance").Succeeded);
            Assert.Same(RogueliteScene.StartRoom, PlayerManager.GetCurrentPlayerRoom());
            Assert.Equal(RogueliteScene.StartRoom.transform.position, PlayerManager.GetPlayer().transform.position);
        }
    }
}
