// Stand-in for the effect framework's core (WarpWorld.CrowdControl.CrowdControl). It does the framework's
// work for the pack: loads the effects, signs in, hands each viewer's request to its effect and tries it
// again on later frames while the effect asks for a retry, runs timed effects for their running time,
// and runs the actions the effects queue. The viewers' server is not here: requests come from the host.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MelonLoader;
using ML_CrowdControl.Api;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Enums;
using ML_CrowdControl.Networking;
using WarpWorld.CrowdControl.Classes;

namespace WarpWorld.CrowdControl
{
    public class CrowdControl
    {
        /// <summary>How often a request is tried before the framework gives up on it.</summary>
        public const int MaxTries = 120;

        public static CrowdControl instance;

        /// <summary>Actions the effects queue, from any thread; all of them run, in order, at the end of each update.</summary>
        public static ConcurrentQueue<Action> ActionQueue = new ConcurrentQueue<Action>();

        public CCUser Streamer;
        public readonly List<EffectWrapper> Effects;
        readonly List<EffectRequest> pending = new List<EffectRequest>();
        readonly List<EffectWrapper> stopping = new List<EffectWrapper>();

        /// <summary>Loads the pack: one instance of each effect class, then OnLoad on each.</summary>
        public CrowdControl(Assembly pack)
        {
            Effects = EffectLoader.Find(pack);
            Each(e => e.OnLoad(), "OnLoad");
        }

        public static void LogError(string msg) { MelonLogger.LogError(msg); }

        /// <summary>Connects as the streamer and tells every effect, one hook after the other.</summary>
        public void SignIn(string streamer)
        {
            instance = this;
            Streamer = new CCUser(streamer);
            Each(e => e.OnConnecting(), "OnConnecting");
            Each(e => e.OnConnected(), "OnConnected");
            Each(e => e.OnAuthenticated(), "OnAuthenticated");
        }

        void Each(Action<MLCC_EffectBase> hook, string name)
        {
            foreach (EffectWrapper w in Effects)
            {
                try { hook(w.Effect); }
                catch (Exception ex) { LogError(w.ClassName + "." + name + ": " + ex); }
            }
        }

        /// <summary>The effects whose class name is the key or, failing that, whose ID reads as the key.</summary>
        public List<EffectWrapper> Find(string key)
        {
            var byName = Effects.Where(w => w.ClassName == key).ToList();
            return byName.Count > 0 ? byName : Effects.Where(w => w.Id == key).ToList();
        }

        /// <summary>Queues a viewer's request; it is tried on the next update.</summary>
        public EffectRequest Send(EffectWrapper effect, string user, params string[] parameters)
        {
            CCEffectInstance instance = effect.Kind == EffectKind.Param
                ? new CCEffectInstanceParameters(effect, new CCUser(user), parameters)
                : new CCEffectInstance(effect, new CCUser(user));
            var request = new EffectRequest(effect, instance);
            pending.Add(request);
            return request;
        }

        /// <summary>A test request for the effect, with each parameter's first choice or smallest number.</summary>
        public void TestEffect(EffectWrapper effect)
        {
            Send(effect, "test", effect.Parameters.Select(p => p.Options != null ? p.Options[0] : p.Min.ToString()).ToArray());
        }

        /// <summary>Stops a running timed effect early on the next update; false when it is not running.</summary>
        public bool Stop(EffectWrapper effect)
        {
            if (effect.State == TimedState.Idle) return false;
            if (!stopping.Contains(effect)) stopping.Add(effect);
            return true;
        }

        /// <summary>One frame of the framework: stops and pending requests, then timed effects, then the queued actions.</summary>
        public void Update(float deltaTime)
        {
            foreach (EffectWrapper w in stopping)
                Finish(w, true);
            stopping.Clear();
            foreach (EffectRequest request in pending.ToArray())
                Try(request);

            foreach (EffectWrapper w in Effects.Where(w => w.State != TimedState.Idle).ToArray())
                Run(w, deltaTime);

            while (ActionQueue.TryDequeue(out Action action))
            {
                try { action(); }
                catch (Exception ex) { LogError("queued action: " + ex); }
            }
        }

        void Try(EffectRequest request)
        {
            EffectWrapper w = request.Effect;
            request.Tries++;
            EffectResult result;
            try
            {
                switch (w.Kind)
                {
                    case EffectKind.Timed:
                        // A timed effect runs once at a time: a second request waits for the first to end.
                        result = w.State != TimedState.Idle ? EffectResult.Retry : ((MLCC_TimedEffect)w.Effect).OnStart(request.Instance);
                        if (result == EffectResult.Success || result == EffectResult.SUCCESS)
                        {
                            w.State = TimedState.Running;
                            w.Instance = request.Instance;
                            w.Elapsed = 0f;
                        }
                        break;
                    case EffectKind.Param:
                        var param = (MLCC_ParamEffect)w.Effect;
                        var instance = (CCEffectInstanceParameters)request.Instance;
                        param.OnAssignParameters(instance.Parameters);
                        result = param.OnTriggerEffect(instance);
                        break;
                    case EffectKind.BidWar:
                        result = ((MLCC_BidWarEffect)w.Effect).OnTriggerEffect(request.Instance);
                        break;
                    default:
                        result = ((MLCC_Effect)w.Effect).OnTriggerEffect(request.Instance);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogError(w.ClassName + ": " + ex);
                result = EffectResult.Failure;
            }
            request.Result = result;
            if (EffectRequest.IsRetry(result) && request.Tries >= MaxTries)
                request.GaveUp = true;
            if (!request.Done) return;
            pending.Remove(request);
            MelonLogger.Msg("[CrowdControl] " + w.ClassName + " (" + w.Id + ") for " + request.Instance.user.name + ": "
                + (request.GaveUp ? "gave up after " + request.Tries + " tries (" + result + ")" : result.ToString()));
        }

        void Run(EffectWrapper w, float deltaTime)
        {
            var timed = (MLCC_TimedEffect)w.Effect;
            try
            {
                if (!timed.ShouldRun())
                {
                    if (w.State == TimedState.Running)
                    {
                        w.State = TimedState.Paused;
                        timed.OnPause();
                    }
                    return;
                }
                if (w.State == TimedState.Paused)
                {
                    w.State = TimedState.Running;
                    timed.OnResume();
                }
                // Its time ran out on the last frame it ran (half a frame's margin for the float sum): it stops before another update.
                if (w.Elapsed + deltaTime / 2 >= w.Duration)
                {
                    Finish(w, false);
                    return;
                }
                timed.OnUpdate();
            }
            catch (Exception ex) { LogError(w.ClassName + ": " + ex); }
            w.Elapsed += deltaTime;
        }

        void Finish(EffectWrapper w, bool force)
        {
            w.State = TimedState.Idle;
            try { ((MLCC_TimedEffect)w.Effect).OnStop(w.Instance, force); }
            catch (Exception ex) { LogError(w.ClassName + ".OnStop: " + ex); }
            MelonLogger.Msg("[CrowdControl] " + w.ClassName + " (" + w.Id + ") stopped" + (force ? " early" : "") + " after " + w.Elapsed.ToString("0.##") + " s");
        }
    }
}
