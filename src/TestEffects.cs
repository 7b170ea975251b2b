/*
 * Four sample Crowd Control effects, one for each base type (plain, timed, bid war and
 * parameterised), each tagged by an attribute that gives its ID, name, description and any
 * type-specific settings. Each class only logs its lifecycle and connection callbacks through
 * Logger.Msg, and every trigger or start reports success without changing the game. When
 * authentication succeeds, each class passes its inherited Wrapper to
 * CrowdControl.instance.TestEffect. The classes share no fields or state with one another.
 */
using ML_CrowdControl.Effects;
using ML_CrowdControl.Effects.Data;
using System.Net.Sockets;
using WarpWorld.CrowdControl;

namespace TestEffectPack {
    /// <summary>
    /// The four classes use IDs 1 to 4 in their attributes, so no two of them share an ID.
    /// </summary>
    [MLCC_EffectData(ID = 1, Name = "Test Effect A", Description = "Runs Test Effect A")] // Parameters for Effects
    public class TestEffectA : MLCC_Effect {
        public override void OnLoad() {
            Logger.Msg("OnLoad");
        }

        /// <summary>
        /// Left empty, so this effect does no per-update work.
        /// </summary>
        public override void OnUpdate() {

        }

        /// <summary>
        /// Returns Success unconditionally and changes nothing. Put the real effect logic here, and
        /// return a different EffectResult for any case where it cannot apply.
        /// </summary>
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance) {
            Logger.Msg("OnTrigger");

            return EffectResult.Success;
        }

        public override void OnConnecting() {
            Logger.Msg("OnConnecting");
        }

        public override void OnConnectionError(SocketError socketError) {
            Logger.Msg("OnConnectionError");
        }

        public override void OnConnected() {
            Logger.Msg("OnConnected");
        }

        /// <summary>
        /// The call below runs every time this callback fires, so each successful authentication
        /// repeats it.
        /// </summary>
        public override void OnAuthenticated() {
            Logger.Msg("OnAuthenticated");

            // Use base.Wrapper to access the Internal MLCrowdControl Object
            CrowdControl.instance.TestEffect(Wrapper);
        }

        public override void OnAuthenticationFailed() {
            Logger.Msg("OnAuthenticationFailed");
        }

        public override void OnDisconnected() {
            Logger.Msg("OnDisconnected");
        }

        public override void OnMessage(string msg) {
            Logger.Msg("OnMessage: " + msg);
        }
    }

    /// <summary>
    /// The timed attribute adds Duration = 25 on top of the plain effect settings.
    /// </summary>
    [MLCC_TimedEffectData(ID = 2, Name = "Test Effect B", Description = "Runs Test Effect B", Duration = 25)] // Parameters for Timed Effects
    public class TestEffectB : MLCC_TimedEffect {
        public override void OnLoad() {
            Logger.Msg("OnLoad");
        }

        public override void OnUpdate() {

        }

        /// <summary>
        /// Plays the role that OnTriggerEffect has in the other classes and reports success without
        /// doing any work.
        /// </summary>
        public override EffectResult OnStart(CCEffectInstance effectInstance) {
            Logger.Msg("OnStart");
            return EffectResult.Success;
        }

        /// <summary>
        /// Returns false while IsPaused() is true and true otherwise, so the effect reports that it
        /// should not run during a pause.
        /// </summary>
        public override bool ShouldRun() {
            return !IsPaused();
        }

        /// <summary>
        /// Returns true whatever the value of force, because the force flag is not read.
        /// </summary>
        public override bool OnStop(CCEffectInstance effectInstance, bool force) {
            Logger.Msg("OnStop");
            return true;
        }

        public override void OnPause() {
            Logger.Msg("OnPause");
        }

        public override void OnReset() {
            Logger.Msg("OnReset");
        }

        public override void OnResume() {
            Logger.Msg("OnResume");
        }

        public override void OnConnecting() {
            Logger.Msg("OnConnecting");
        }

        public override void OnConnectionError(SocketError socketError) {
            Logger.Msg("OnConnectionError");
        }

        public override void OnConnected() {
            Logger.Msg("OnConnected");
        }

        public override void OnAuthenticated() {
            Logger.Msg("OnAuthenticated");

            // Use base.Wrapper to access the Internal MLCrowdControl Object
            CrowdControl.instance.TestEffect(Wrapper);
        }

        public override void OnAuthenticationFailed() {
            Logger.Msg("OnAuthenticationFailed");
        }

        public override void OnDisconnected() {
            Logger.Msg("OnDisconnected");
        }

        public override void OnMessage(string msg) {
            Logger.Msg("OnMessage: " + msg);
        }
    }

    /// <summary>
    /// BidEntries is a single comma-separated string, which here gives three entries: Red, Green
    /// and Blue.
    /// </summary>
    [MLCC_BidWarEffectData(ID = 3, Name = "Test Effect C", Description = "Runs Test Effect C", BidEntries = "Red,Green,Blue")] //Parameters for Bidwars
    public class TestEffectC : MLCC_BidWarEffect {
        public override void OnLoad() {
            Logger.Msg("OnLoad");
        }

        public override void OnUpdate() {

        }

        /// <summary>
        /// Does not read which bid entry won, so each outcome is handled the same way.
        /// </summary>
        public override EffectResult OnTriggerEffect(CCEffectInstance effectInstance) {
            Logger.Msg("OnTrigger");

            return EffectResult.Success;
        }

        public override void OnConnecting() {
            Logger.Msg("OnConnecting");
        }

        public override void OnConnectionError(SocketError socketError) {
            Logger.Msg("OnConnectionError");
        }

        public override void OnConnected() {
            Logger.Msg("OnConnected");
        }

        public override void OnAuthenticated() {
            Logger.Msg("OnAuthenticated");

            // Use base.Wrapper to access the Internal MLCrowdControl Object
            CrowdControl.instance.TestEffect(Wrapper);
        }

        public override void OnAuthenticationFailed() {
            Logger.Msg("OnAuthenticationFailed");
        }

        public override void OnDisconnected() {
            Logger.Msg("OnDisconnected");
        }

        public override void OnMessage(string msg) {
            Logger.Msg("OnMessage: " + msg);
        }
    }

    [MLCC_ParamEffectData(ID = 4, Name = "Test Effect D", Description = "Runs Test Effect D")] // Parameters for Effects
    public class TestEffectD : MLCC_ParamEffect {
        public override void OnLoad() {
            Logger.Msg("OnLoad");

            // Registers a choice parameter named "Options" with three string values.
            AddParameter("Options", new string[] { "Option A", "Option B", "Option C" });
            // Both bounds are cast to uint so that the uint overload is chosen, because the plain
            // literals 1 and 99 would be int. Quantity ranges from 1 to 99.
            AddParameter("Quantity", (uint)1, (uint)99);
        }

        public override void OnUpdate() {

        }

        /// <summary>
        /// Receives a CCEffectInstanceParameters, not the CCEffectInstance used by TestEffectA and
        /// TestEffectC.
        /// </summary>
        public override EffectResult OnTriggerEffect(CCEffectInstanceParameters effectInstance) {
            Logger.Msg("OnTrigger");
            return EffectResult.Success;
        }

        /// <summary>
        /// Joins the values with ", ". For example, {"Option B", "5"} logs "OnAssignParameters
        /// Option B, 5", and an empty array logs the text followed by a trailing space. A null
        /// array makes string.Join throw ArgumentNullException.
        /// </summary>
        public override void OnAssignParameters(string[] prms) {
            Logger.Msg($"OnAssignParameters {string.Join(", ", prms)}");
        }

        public override void OnConnecting() {
            Logger.Msg("OnConnecting");
        }

        public override void OnConnectionError(SocketError socketError) {
            Logger.Msg("OnConnectionError");
        }

        public override void OnConnected() {
            Logger.Msg("OnConnected");
        }

        public override void OnAuthenticated() {
            Logger.Msg("OnAuthenticated");

            // Use base.Wrapper to access the Internal MLCrowdControl Object
            CrowdControl.instance.TestEffect(Wrapper);
        }

        public override void OnAuthenticationFailed() {
            Logger.Msg("OnAuthenticationFailed");
        }

        public override void OnMessage(string msg) {
            Logger.Msg("OnMessage: " + msg);
        }
    }
}
