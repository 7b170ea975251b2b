/*
 * Four instant effects, each raising or lowering the player's base strength or vitality by one.
 * Each checks Base.isReady() first, and the two decreases also require the stat to be above 1,
 * returning Retry otherwise. The stat change is queued on EffectProcessing.ActionQueue as a
 * closure, so it runs later, after OnTriggerEffect has already returned Success. The vitality
 * effects also broadcast health and max-health events so listeners pick up the new maximum, and
 * every effect shows a text popup.
 */
using ML_CrowdControl.Effects.Data;
using System;
using UnityEngine;
using Logger = MelonLoader.MelonLogger.Instance;
using WarpWorld.CrowdControl;
using ML_CrowdControl.Effects;

namespace TestEffectPack
{
    /// <summary>
    /// Compile-time constant strings describing the effect pack.
    /// </summary>
    internal static class BuildInfo
    {
        public const string Name = "TestEffectPack";
        public const string Description = "A Pack of Test Effects";
        public const string Author = "Jane Modder";
        public const string Company = "Example Mods";
        public const string Version = "0.0.0";
        public const string DownloadLink = "https://mods.example/crowdcontrol";
    }

    [MLCC_EffectData(ID = "strengthdown", Name = "Strength Down", Categories = new String[] { "Stat Down" }, Description = "Decrease the players Strength!", Morality = Morality.BAD, Price = 35)]
    class StrDown : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;
            
            PlayerController pc = PlayerManager.GetPlayerController();
            // Strength is floored at 1: at 2 the effect is accepted and leaves 1, while at 1 or
            // below it returns Retry so the request is tried again later.
            if (pc.BaseStrength <= 1)
                return EffectResult.Retry;

            // The lambda captures pc from trigger time, while the popup target is fetched again
            // when the queued action actually runs.
            EffectProcessing.ActionQueue.Enqueue(() => {
                pc.BaseStrength -= 1;
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.EFFECT, "Str Down", PlayerManager.GetPlayerController());
            });
            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(ID = "strengthup", Name = "Strength Up", Categories = new String[] { "Stat Up" }, Description = "Increase the players Strength!", Morality = Morality.GOOD, Price = 25)]
    class StrUp : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;
            // There is no upper bound check, so every accepted trigger queues exactly one
            // increment.
            PlayerController pc = PlayerManager.GetPlayerController();

            EffectProcessing.ActionQueue.Enqueue(() => {
                pc.BaseStrength += 1;
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.EFFECT, "Str Up", PlayerManager.GetPlayerController());
            });
            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(ID = "vitalitydown", Name = "Vitality Down", Categories = new String[] { "Stat Down" }, Description = "Decrease the players Vitality!", Morality = Morality.BAD, Price = 25)]
    class VitDown : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            PlayerController pc = PlayerManager.GetPlayerController();
            // The same floor of 1 applies as for strength, checked now against the value before
            // any queued change has run.
            if (pc.BaseVitality <= 1)
                return EffectResult.Retry;

            EffectProcessing.ActionQueue.Enqueue(() => {
                // The maximum is read before BaseVitality changes, so the MAX_HEALTH_CHANGED args
                // receive the new maximum first and this old one second.
                int oldMaxHealth = pc.ActualMaxHealth;
                pc.BaseVitality -= 1;

                // Current health is passed as both the old and the new value, since only the
                // maximum moved and listeners just need the refresh.
                Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.HEALTH_CHANGED, PlayerManager.GetPlayerController(), new HealthChangeEventArgs(pc, pc.CurrentHealthAsInt, pc.CurrentHealthAsInt));
                Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.MAX_HEALTH_CHANGED, PlayerManager.GetPlayerController(), new MaxHealthChangeEventArgs(pc.ActualMaxHealth, oldMaxHealth));
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.EFFECT, "Vit Down", PlayerManager.GetPlayerController());
            });
            return EffectResult.Success;
        }
    }

    [MLCC_EffectData(ID = "vitalityup", Name = "Vitality Up", Categories = new String[] { "Stat Up" }, Description = "Increase the players Vitality!", Morality = Morality.GOOD, Price = 25)]
    class VitUp : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady())
                return EffectResult.Retry;

            EffectProcessing.ActionQueue.Enqueue(() => {
                // Unlike VitDown, the controller is fetched inside the queued action, so it is
                // whichever one is current when the queue runs.
                PlayerController pc = PlayerManager.GetPlayerController();
                int oldMaxHealth = pc.ActualMaxHealth;
                pc.BaseVitality += 1;

                Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.HEALTH_CHANGED, PlayerManager.GetPlayerController(), new HealthChangeEventArgs(pc, pc.CurrentHealthAsInt, pc.CurrentHealthAsInt));
                Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.MAX_HEALTH_CHANGED, PlayerManager.GetPlayerController(), new MaxHealthChangeEventArgs(pc.ActualMaxHealth, oldMaxHealth));
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.EFFECT, "Vit Up", PlayerManager.GetPlayerController());

            });
            return EffectResult.Success;
        }
    }
}
