using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "enemydamageup", Name = "Enemy Damage Up", Categories = new[] { "Enemy" },
        Description = "Increase the damage of enemies!", Morality = Morality.Bad, Price = 50)]
    internal class EnemyDamageUp : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;


            float currentMod = SaveManager.PlayerSaveData.Assist_EnemyDamageMod;
            // Above 1.9 retries, so one step from 1.9 lands near 2.0, about the highest value
            // reached.
            if (currentMod > 1.9f) return EffectResult.Retry;

            // The check runs now and again with the increase later, so triggers queued before it
            // runs stop at the same bound.
            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                if (SaveManager.PlayerSaveData.Assist_EnemyDamageMod <= 1.9f) SaveManager.PlayerSaveData.Assist_EnemyDamageMod += 0.1f;
                SaveManager.PlayerSaveData.EnableHouseRules = true;
                TextPopupManager.DisplayTextDefaultPos(TextPopupType.InGameDebug,
                    "+10% Enemy Damage", PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
