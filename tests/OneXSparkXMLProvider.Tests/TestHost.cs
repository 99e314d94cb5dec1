// Test host for the one-X provider: the service locator (logger + the engine stand-in), and the few parts of the
// add-in that the provider reports to. LyncBootstrapper, AuraService, CallEventHandler and the client/conversation
// managers live in 007 with the Lync client and cannot be built for a library test, so the host below holds the real
// Framework classes where they can run here (ConfigurationDataManager) and records what reaches the rest.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Framework;
using Galdevia.Tests;
using OneXSparkXMLProvider;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace OneXSparkXMLProvider.Tests
{
    /// <summary>
    /// The add-in's service locator (tests/Shared/TestLocator.cs), with the add-in's conversation classes loaded first.
    /// </summary>
    internal class TestLocator : Galdevia.Tests.TestLocator
    {
        /// <summary>
        /// PreferredDeviceManager can't load under Mono (it holds WPF windows). The first one-X session update compiles
        /// the provider's code that names it, and from then on no class holding one loads: the add-in's conversation
        /// classes that the tests join are loaded before the first test runs.
        /// </summary>
        static TestLocator()
        {
            // Running the static constructors now loads both classes before any one-X session
            // update can make them unloadable.
            RuntimeHelpers.RunClassConstructor(typeof(LyncAddin.LyncAddinConversationManager).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(LyncAddin.LyncAddinConversation).TypeHandle);
        }
    }

    internal class CallEventRecorder : ICallEventHandler
    {
        private readonly List<CallEventArgs> events = new List<CallEventArgs>();

        public void HandleCallEvent(AbstractEventArgs e)
        {
            // The cast throws for any event that is not a CallEventArgs. PulseAll wakes every
            // waiting WaitFor so each can recheck its condition.
            lock (events) { events.Add((CallEventArgs)e); Monitor.PulseAll(events); }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while new events
        /// arrive.
        /// </summary>
        public List<CallEventArgs> Events { get { lock (events) return events.ToList(); } }

        /// <summary>Waits (bounded) for an event of the session (any session when null) in that state.</summary>
        public CallEventArgs WaitFor(string sessionId, string state, int timeoutMs = 5000)
        {
            // The deadline is fixed once, so wakes caused by unrelated events do not extend the
            // total wait.
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (events)
            {
                while (true)
                {
                    // Events are never removed, so a second wait for the same state and session
                    // returns the same earlier event.
                    CallEventArgs found = events.FirstOrDefault(e => e.State == state && (sessionId == null || e.SessionID == sessionId));
                    TimeSpan left = end - DateTime.UtcNow;
                    // Returns null on timeout instead of throwing; callers that read SessionID
                    // directly then fail with a NullReferenceException.
                    if (found != null || left <= TimeSpan.Zero) return found;
                    // Wait releases the lock, which lets HandleCallEvent add events, and it wakes
                    // on a pulse or when the remaining time runs out.
                    Monitor.Wait(events, left);
                }
            }
        }

        public bool Enable() { return true; }
        public bool Disable() { return true; }
        public void Initialize() { }
    }

    internal class EC500Recorder : IEC500Manager
    {
        public readonly List<string> EC500Calls = new List<string>();
        /// <summary>
        /// Locked because the provider may report from its own threads.
        /// </summary>
        public void ThisIsAnEC500Call(string connectionId) { lock (EC500Calls) EC500Calls.Add(connectionId); }
        public void HandleEC500Event(EC500EventArgs args) { }
        public void CancelEC500(string ec500sHref) { }
        public string SetEC500(string ec500sHref) { return null; }
        public string SparkEC500Status() { return null; }
        public StringStringDictionary GetEC500(string ec500sHref) { return null; }
        public bool EC500FeatureIsEnabled() { return false; }
        public bool EC500Enabled { get; set; }
        public bool Enable() { return true; }
        public bool Disable() { return true; }
        public void Initialize() { }
    }

    internal class SignedInClient : IClientManager
    {
        public Tel ObtainMyPhoneNumber(PhoneNumberType type) { return Tel.MyNumber; }
        public string ObtainMyAvailability() { return "Available"; }
        public void CreateConversationWindow(AddinURI contactUri, IConversation con) { }
        public void SubscribeToLifeCycleEvents() { }
        public void HandleClientSignedOut() { }
        public int ClientWindowTop { get; set; }
        public int ClientWindowLeft { get; set; }
        public int ClientWindowHeight { get; set; }
        public int ClientWindowWidth { get; set; }
        public int ClientWindowHWND { get { return 0; } }
        public bool ClientWindowIsClosed { get { return false; } }
        public bool IsClientSignedOut { get { return false; } }
        public bool IsClientSignBack() { return true; }
        public bool IsCommunicatorSignedOut { get; set; }
        public void MinimizeAddin() { }
        public bool IsClientForeground(IntPtr mainBarHandle) { return false; }
        public bool IsPointOverClient(System.Windows.Point p) { return false; }
    }

    /// <summary>The Aura platform as AuraService sets it up: the provider from OneXProviderFactory is the active one.</summary>
    internal class SparkPlatform : IPlatformService
    {
        private readonly IProviderFactory provFactory;
        public SparkPlatform(IBootstrapper bootstrapper, OneXProcessManager oneXProcessManager)
        {
            provFactory = new OneXProviderFactory(bootstrapper, oneXProcessManager);
        }
        /// <summary>
        /// The factory is initialized before it creates the provider, in the same order AuraService
        /// uses.
        /// </summary>
        public void Initialize() { provFactory.Initialize(); ActiveProvider = provFactory.CreateProvider(); }
        public IProvider ActiveProvider { get; set; }
        public bool IsActiveConfig { get { return true; } }
        public string Type { get { return "aura"; } }
        /// <summary>
        /// Always answers cm323, whatever device type is asked for.
        /// </summary>
        public ProviderType GetProviderType(string newDeviceType) { return ProviderType.GetProviderType("cm323"); }
        public bool SwitchMode(string newDeviceType, Tel telecommuterNumber) { return false; }
        public bool ChangeProviderTypeOnEnable() { return false; }
        public bool SupportsMultipleModes { get { return false; } }
        public IFeaturePolicy FeaturePolicy { get { return null; } }
        public bool SupportsDeviceType(string deviceType) { return true; }
        public IProvider GetProvider(ProviderType providerType) { return ActiveProvider; }
    }

    internal class TestBootstrapper : HostBootstrapper
    {
        public TestBootstrapper()
        {
            ConfigurationDataManager = new ConfigurationDataManager(this, new RegistryHelper());
            ClientManager = new SignedInClient();
            // the tests hand the provider their own MessageWaitingManager; PreferredDeviceManager holds WPF windows, which Mono cannot load
        }
    }
}
