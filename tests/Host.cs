using System;
using System.Collections.Generic;
using System.Reflection;
using ML_CrowdControl.Effects;
using ML_CrowdControl.Networking;
using Stubs;
using WarpWorld.CrowdControl;
using Xunit;

// Base and the queues are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Joins the pack to the framework replacement and the stand-in world, as the example does.</summary>
    public static class Host
    {
        static CrowdControl cc;

        /// <summary>The pack, loaded and signed in once for the whole run.</summary>
        public static CrowdControl CC
        {
            get
            {
                if (cc == null)
                {
                    cc = new CrowdControl(typeof(TestEffectPack.Base).Assembly);
                    cc.SignIn("Streamer");
                }
                return cc;
            }
        }

        /// <summary>
        /// Stops whatever runs, loads the world afresh, empties the pack's own action queues (restores
        /// queued by the stops would land in the new world) and runs one frame, so the prefixes fill Base.
        /// </summary>
        public static void Fresh()
        {
            foreach (EffectWrapper w in CC.Effects) CC.Stop(w);
            Frames(1);
            StandInWorld.Load();
            foreach (Type t in typeof(TestEffectPack.Base).Assembly.GetTypes())
                (t.GetField("ActionQueue", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as Queue<Action>)?.Clear();
            Frames(1);
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) StandInWorld.Frame();
        }

        public static EffectWrapper Effect(string key)
        {
            List<EffectWrapper> found = CC.Find(key);
            Assert.Single(found);
            return found[0];
        }

        /// <summary>Sends a request from the viewer "Viewer" and runs frames until it has its answer.</summary>
        public static EffectRequest Run(string key, params string[] parameters)
        {
            EffectRequest request = CC.Send(Effect(key), "Viewer", parameters);
            for (int i = 0; !request.Done && i <= CrowdControl.MaxTries; i++) StandInWorld.Frame();
            return request;
        }
    }
}
