using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;

namespace TestEffectPack
{
    [MLCC_EffectData(ID = "enemyhealthdown", Name = "Enemy Health Down", Categories = new[] { "Enemy" },
        Description = "Decrease the health of enemies!", Morality = Morality.Good, Price = 50)]
    internal class EnemyHealthDown : MLCC_Effect
    {
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance)
        {
            if (!Base.isReady()) return EffectResult.Retry;


            float currentMod = SaveManager.PlayerSaveData.Assist_EnemyHealthMod;
            // Below 0.6 retries, so one step from 0.6 lands near 0.5, about the lowest value
            // reached.
            if (currentMod < 0.6f) return EffectResult.Retry;

            // The check runs now and again with the decrease later, so triggers queued before it
            // runs stop at the same bound.
            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                if (SaveManager.PlayerSaveData.Assist_EnemyHealthMod >= 0.6f) SaveManager.PlayerSaveData.Assist_EnemyHealthMod -= 0.1f;
                // House rules are switched on with every change to the assist modifier.
                SaveManager.PlayerSaveData.EnableHouseRules = true;

                TextPopupManager.DisplayTextDefaultPos(TextPopupType.InGameDebug,
                    "-10% Enemy Health", PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
