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

            // The check runs now, the decrease later. Triggers queued before it runs each pass the
            // same check and subtract 0.1.
            EffectProcessing.ActionQueue.Enqueue(() =>
            {
                SaveManager.PlayerSaveData.Assist_EnemyHealthMod -= 0.1f;
                // House rules are switched on with every change to the assist modifier.
                SaveManager.PlayerSaveData.EnableHouseRules = true;

                TextPopupManager.DisplayTextDefaultPos(TextPopupType.InGameDebug,
                    "-10% Enemy Health", PlayerManager.GetPlayerController());
            });

            return EffectResult.Success;
        }
    }
}
