using HarmonyLib;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using MoreMountains.CorgiEngine;
using System.Timers;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "armordown", Name = "Armor Down", Categories = new[] { "Stat Down" },
        Description = "Decrease the players Armor!", Morality = Morality.Bad, Price = 35)]
    internal class ArmorDown : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            var pc = PlayerManager.GetPlayerController();

            // Only added armor can be removed: with ArmorAdds at 0 or below, the effect retries.
            if (!(pc.ArmorAdds > 0)) return EffectResult.Retry;
            // Both counters drop at trigger time. Only the broadcast and popup wait for the queue.
            pc.ArmorAdds -= 1;
            pc.CurrentArmor -= 1;

            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                // The same health is passed as old and new value, so the event reports no health
                // change.
                Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.PlayerHealthChanged,
                    PlayerManager.GetPlayerController(),
                    new HealthChangeEventArgs(pc, pc.CurrentHealthAsInt, pc.CurrentHealthAsInt));

                TextPopupManager.DisplayTextDefaultPos(TextPopupType.Stats, "Armor Down",
                    PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
