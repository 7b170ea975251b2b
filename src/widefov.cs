/*
 * Forces the field of view to 150 for the effect's duration and then puts back the earlier value.
 * The shared fov flag makes a second start return Retry, OnStart saves PlayerPreferences.Fov,
 * every update queues the wide value, and OnStop queues the saved one.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using WarpWorld.CrowdControl;
using static TestEffectPack.Base;

namespace TestEffectPack
{
    // Wide FOV
    [MLCC_TimedEffectData(
        ID = "widefov",
        Name = "Wide FOV",
        Duration = 30,
        Price = 50,
        Morality = Morality.Bad,
        Description = "Force the FOV super wide",
        Categories = new string[] { "Player" })]

    class WideFOV : MLCC_TimedEffect
    {
        public override EffectResult OnStart(CCEffectInstance effectInstance)
        {
            if (!isReady() || fov)
            {
                return EffectResult.Retry;
            }
            fov = true;
            // Captured before the first wide value is queued, so it holds the player's own
            // setting.
            oldFov = PlayerPreferences.Fov;
            CrowdControl.ActionQueue.Enqueue(() =>
            {
                hudGui.ShowTodoListMessage(effectInstance.user.name + " widened the fov!");
            });
            return EffectResult.Success;
        }

        public override bool OnStop(CCEffectInstance effectInstance, bool force)
        {
            // Restored through the queue, after the wide value the last update queued. Setting
            // fovUpdateCount after restoring lets the restored value be applied over the
            // following updates.
            CrowdControl.ActionQueue.Enqueue(() => { PlayerPreferences.Fov = oldFov; fovUpdateCount = 200; });
            fov = false;
            return true;
        }

        public override void OnUpdate()
        {
            // Queued on every update with no check, unlike the stamina effect, so the wide value
            // is reasserted for as long as the effect runs.
            CrowdControl.ActionQueue.Enqueue(() =>
            {
                PlayerPreferences.Fov = 150;
            });
        }

        public override bool ShouldRun()
        {
            return isReady();
        }
    }
}
