using HarmonyLib;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using MoreMountains.CorgiEngine;
using System.Timers;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "armorup", Name = "Armor Up", Categories = new[] { "Stat Up" },
        Description = "Increase the players Armor!", Morality = Morality.Good, Price = 25)]
    internal class ArmorUp : MLCC_Effect
    {
        // Succeeds whenever the game is ready, and no armor cap is checked.
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;

            var pc = PlayerManager.GetPlayerController();
            // Both counters rise at once. ArmorDown uses ArmorAdds to decide whether it may take
            // armor back.
            pc.ArmorAdds += 1;
            pc.CurrentArmor += 1;

            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                // Old and new health are equal, so only the armor change is reflected.
                Messenger<GameMessenger, GameEvent>.Broadcast(GameEvent.PlayerHealthChanged,
                    PlayerManager.GetPlayerController(),
                    new HealthChangeEventArgs(pc, pc.CurrentHealthAsInt, pc.CurrentHealthAsInt));
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.Stats, "Armor Up",
                    PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
