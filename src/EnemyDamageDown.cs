using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "enemydamagedown", Name = "Enemy Damage Down", Categories = new[] { "Enemy" },
        Description = "Decrease the damage of enemies!", Morality = Morality.Good, Price = 50)]
    internal class EnemyDamageDown : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;


            float currentMod = SaveManager.PlayerSaveData.Assist_EnemyDamageMod;
            // Below 0.6 retries, so one step from 0.6 lands near 0.5, about the lowest value
            // reached.
            if (currentMod < 0.6f) return EffectResult.Retry;


            // Lowered at trigger time, before the popup is queued.
            SaveManager.PlayerSaveData.Assist_EnemyDamageMod -= 0.1f;
            // House rules are switched on with every change to the assist modifier.
            SaveManager.PlayerSaveData.EnableHouseRules = true;

            EffectProcessing.ActionQueue.Enqueue(() => { TextPopupManager.DisplayTextDefaultPos(TextPopupType.InGameDebug, "-10% Enemy Damage", PlayerManager.GetPlayerController()); });

            return EffectResult.Success;
        }
    }
}
