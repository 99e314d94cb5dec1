using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Threading;
using CommonServiceLocator;
using Framework;
using Galdevia.Tests;
using Galdevia.UCA.Logger;
using Galdevia.UCA.SparkManager;
using LyncAddin;
using Microsoft.Lync.Model;
using Microsoft.Win32;
using OneXSparkXMLProvider;
using RestServer;
using Xunit;

namespace Lync2013Addin.Tests
{
    /// <summary>
    /// The call control bar's requests on a call (hold, retrieve, end) and its function lookup, and the option pane's mode
    /// switch (the connect request's SwitchPreferredDevice, which switches through the active platform service), through LyncAddin's
    /// conversation and conversation manager as the program joins them: PreferredDeviceManager → the platform service → its
    /// provider, over the one-X engine stand-in or the REST server stand-in, whose events come back through CallEventHandler.
    /// The bar itself is WPF (Mono has none): its clicks are made here as the bar makes them, and each conversation's bar
    /// state handler, which builds the bar, is left out.
    /// </summary>
    public class CallControlBarTests : IDisposable
    {
        private readonly TestLocator locator = new TestLocator();
        private readonly CallHost host;
        private RestTelephonyServer server;

        public CallControlBarTests()
        {
            // This must come before anything loads PreferredDeviceManager, which is when Mono
            // resolves its WPF reference.
            WpfTypeNames.Register();
            ServiceLocator.SetLocatorProvider(() => locator);
            LyncClient.Start("sip:me@galdevia.test");
            // The number and account the providers log in with. The REST server in the IP Office
            // test expects the same 4000/secret.
            Tel.MyNumber = new TelString("4000");
            AccountManager.Instance.SetUserAccount("4000", false);
            AccountManager.Instance.SetUserPassword("secret", false);
            // The host comes last, after the locator, the Lync client and the account.
            host = new CallHost();
        }

        public void Dispose()
        {
            // Order: the host first, so the active provider is disabled while the server still
            // answers; then the server; then the Lync client.
            host.Dispose();
            if (server != null)
            {
                server.Dispose();
            }
            LyncClient.Exit();
        }

        /// <summary>
        /// A call to Ann placed as the bar's call button places it, once it is connected
        /// </summary>
        private IConversation ConnectedCall(string annsNumber)
        {
            IConversationManager conversations = host.ConversationManager;
            LyncAddinContact ann = new LyncAddinContact("Ann", new TelString(annsNumber), new SipURI("sip:ann@galdevia.test"));
            ContactDictionary contacts = new ContactDictionary();
            contacts.Add(ann.SipUri, ann);
            // the conversation as the Lync 2013 manager creates it (CreateLyncAddinConversation)
            LyncAddinConversation call = new LyncAddinConversation(contacts, AddinConversationState.Idle, "Other", host, string.Empty);
            // The bar's state handler would build the WPF bar.
            call.CcbarSystemStateChangeHandler = null;
            ((AddinConversationManager)conversations).AddConversation(call);
            // MakeCall returns before the call connects, so wait for it.
            conversations.MakeCall(call);
            Reaches(call, AddinConversationState.Connected);
            return call;
        }

        private static void Reaches(IConversation call, string state)
        {
            // Polls up to 200 × 50 ms = 10 s, because the events arrive on other threads.
            for (int i = 0; i < 200 && call.State != state; i++) Thread.Sleep(50);
            Assert.Equal(state, call.State);
        }

        [Fact]
        public void HoldThenRetrieve_FromTheBar_ReachTheEngine_AndTheCallFollowsItsEvents()
        {
            host.UsePlatform(new AuraService(host, new OneXProcessManager(host), new AuraFeaturePolicy(host.ConfigurationDataManager, host.PreferredDeviceManager)));
            IConversation call = ConnectedCall("5551234");
            // The engine's answers are recorded only from here on, so the call setup's answers are
            // not counted.
            List<BaseMessage> answers = locator.Engine.Answers();
            // what the bar asks before it offers hold or retrieve
            Assert.True(call.HasConnectionURI("hold"));

            // A Holding event for the call's session, as the bar's hold click hands it. The engine
            // answers and the call goes on to Held.
            call.HandleCallEvent(new CallEventArgs(null, null, null, null, call.SessionID, AddinConversationState.Holding));
            Reaches(call, AddinConversationState.Held);
            Assert.True(call.HasConnectionURI("retrieve") && !call.HasConnectionURI("hold"));

            call.HandleCallEvent(new CallEventArgs(null, null, null, null, call.SessionID, AddinConversationState.Unholding));
            Reaches(call, AddinConversationState.Connected);
            // The engine's event thread adds to the list, so it is read under the same lock.
            lock (answers)
            {
                Assert.Single(answers, m => m is HoldSessionResponse && ((HoldSessionResponse)m).statusCode == 0);
                Assert.Single(answers, m => m is UnholdSessionResponse && ((UnholdSessionResponse)m).statusCode == 0);
            }
        }

        [Fact]
        public void OnIPOffice_TheComputerMode_TakesOverFromTheDeskPhone()
        {
            server = new RestTelephonyServer("4000", "secret", 500, 60000);
            // Name/value pairs; a "subkey\name" setting goes under that subkey of the product key.
            host.Configure(Constants.SUPPORTED_PROVIDERS, "ipocm,iporest", Constants.ACTIVE_PROVIDER, "iporest",
                           Constants.IPOREST_REGISTRY_SUBKEY + "\\" + Constants.IPOREST_REGISTRY_SERVER_IP, "127.0.0.1",
                           Constants.IPOREST_REGISTRY_SUBKEY + "\\" + Constants.IPOREST_REGISTRY_SERVER_PORT, server.Port.ToString(),
                           Constants.IPOREST_REGISTRY_SUBKEY + "\\" + Constants.IPOREST_USER_ACCOUNT, "4000",
                           Constants.IPOREST_REGISTRY_SUBKEY + "\\" + Constants.IPOREST_USER_PASSWORD, "secret");
            IPlatformService ipo = new IPOService(host, new OneXProcessManager(host), new IPOFeaturePolicy(host.ConfigurationDataManager, host.PreferredDeviceManager));
            host.UsePlatform(ipo);
            // Kept to check afterwards that the desk phone was taken out of service.
            IProvider deskPhone = ipo.ActiveProvider;

            // LyncUserOptionsPane.SwitchMode("computer") asks for the provider type of the computer
            Assert.True(host.PreferredDeviceManager.SwitchPreferredDevice(ipo.GetProviderType("computer"), null, false));

            Assert.IsType<OneXProvider>(ipo.ActiveProvider);
            Assert.Equal(ipo.GetProviderType("computer"), ipo.ActiveProvider.GetProviderType());
            Assert.Equal("computer", ipo.ActiveProvider.DeviceType);
            Assert.True(ipo.ActiveProvider.ProviderInService);
            Assert.False(deskPhone.ProviderInService);
        }

        [Fact]
        public void AHeldCall_EndedWhenTheAddinIsDisabled_EndsOnce()
        {
            host.UsePlatform(new AuraService(host, new OneXProcessManager(host), new AuraFeaturePolicy(host.ConfigurationDataManager, host.PreferredDeviceManager)));
            IConversation call = ConnectedCall("5551234");
            string session = call.SessionID;
            List<BaseMessage> answers = locator.Engine.Answers();
            // Hold through the conversation manager this time, not through an event.
            host.ConversationManager.HoldCall(call);
            Reaches(call, AddinConversationState.Held);

            // the computer's calls end with the add-in (AddinConversationManager.EndCall on a held call)
            ((AddinConversationManager)host.ConversationManager).HandleActiveCallsOnDisable();

            Reaches(call, AddinConversationState.Idle);
            // The ended session's id is kept as DisconnectedSessionID.
            Assert.Equal(session, call.DisconnectedSessionID);
            lock (answers)
            {
                // Exactly one end request, even though the call was held.
                Assert.Single(answers, m => m is EndSessionResponse);
            }
        }

        [Fact]
        public void TheFunctionsOfACall_AreTheLinksOfItsLastEvent()
        {
            server = new RestTelephonyServer(null, null, 500, 60000);
            host.Configure(Constants.SUPPORTED_PROVIDERS, "rest", Constants.ACTIVE_PROVIDER, "rest", Constants.REST_REGISTRY_SUBKEY + "\\" + Constants.REST_REGISTRY_SERVER_IP, "127.0.0.1",
                           Constants.REST_REGISTRY_SUBKEY + "\\" + Constants.REST_REGISTRY_SERVER_PORT, server.Port.ToString(), Constants.REST_REGISTRY_SUBKEY + "\\" + Constants.REST_REGISTRY_ENABLED, "true");
            host.UsePlatform(new ACEService(host, new OneXProcessManager(host), new ACEFeaturePolicy(host.ConfigurationDataManager, host.PreferredDeviceManager)));
            // The configured functions are loaded before the call, so isThisFuctionEnabled can
            // answer.
            SupportedFunctionsManager.GetConfiguredFunctions();
            IConversation call = ConnectedCall("+15559870002");

            // what the bar asks before it offers hold, the dial pad or mute
            Assert.True(call.HasConnectionURI("hold") && SupportedFunctionsManager.isThisFuctionEnabled("hold"));
            Assert.True(call.HasConnectionURI("generate_dtmf"));
            Assert.False(call.HasConnectionURI("retrieve"));
            Assert.False(call.HasConnectionURI("Mute"));

            call.HandleCallEvent(new CallEventArgs(null, null, null, null, call.SessionID, AddinConversationState.Holding));
            Reaches(call, AddinConversationState.Held);
            Assert.True(call.HasConnectionURI("retrieve"));
            Assert.False(call.HasConnectionURI("hold"));

            host.ConversationManager.EndCall(call);
            Reaches(call, AddinConversationState.Idle);
            // An ended call keeps none of its links.
            Assert.False(call.HasConnectionURI("disconnect"));
        }
    }

    /// <summary>
    /// The assembly names WPF types that Mono cannot load. PreferredDeviceManager holds one in a property that the call
    /// paths never read (configurationWindow, a SettingsWindow, i.e. a System.Windows.Window), so Mono refuses the whole
    /// class. Naming System.Windows.Window in an empty stand-in of PresentationFramework lets it load; no WPF code runs.
    /// </summary>
    internal static class WpfTypeNames
    {
        private static Assembly presentationFramework;

        public static void Register()
        {
            // Removing first means a registration from each test's constructor leaves one handler,
            // not several.
            AppDomain.CurrentDomain.AssemblyResolve -= Resolve;
            AppDomain.CurrentDomain.AssemblyResolve += Resolve;
        }

        private static Assembly Resolve(object sender, ResolveEventArgs args)
        {
            // Null lets other assemblies resolve as usual.
            if (!args.Name.StartsWith("PresentationFramework,", StringComparison.Ordinal))
            {
                return null;
            }
            // One dynamic assembly serves every request, so there is only one Window type.
            if (presentationFramework == null)
            {
                // It takes the requested full name so the reference binds to it. It is Run-only
                // and never saved.
                AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(args.Name), AssemblyBuilderAccess.Run);
                assembly.DefineDynamicModule("PresentationFramework").DefineType("System.Windows.Window", TypeAttributes.Public).CreateType();
                presentationFramework = assembly;
            }
            return presentationFramework;
        }
    }

    internal static class EngineAnswers
    {
        /// <summary>
        /// The engine's answers from now on
        /// </summary>
        public static List<BaseMessage> Answers(this APIInterface engine)
        {
            List<BaseMessage> answers = new List<BaseMessage>();
            // Readers must lock on the same list.
            engine.MessageReceived += (s, e) => { lock (answers) answers.Add(e.Message); };
            return answers;
        }
    }

    /// <summary>
    /// The add-in's managers on a call as the Lync 2013 bootstrapper joins them (ConstructAll, InitNativeAPI, SetConfig):
    /// the configuration over a product key of the test's own, the conversation manager, the call event handler, the
    /// native layer over the Lync stand-in, and PreferredDeviceManager with the platform service the test chooses.
    /// </summary>
    internal class CallHost : HostBootstrapper, IBootstrapper, IDisposable
    {
        /// <summary>
        /// A new key for each host, deleted in Dispose, so tests never share settings.
        /// </summary>
        private readonly string productKey = "SOFTWARE\\Galdevia\\CallControlBarTests-" + Guid.NewGuid().ToString("N");
        private IPlatformService activePlatform;

        public CallHost()
        {
            ConfigurationDataManager = new ConfigurationDataManager(this, new RegistryHelper(productKey, productKey + "-x64"));
            ClientManager = new LyncAddin.LyncClientManager(this);
            // (the Lync 2013 manager adds to it the bars' tab state, which Mono cannot load, and its own kind of conversation)
            ConversationManager = new LyncAddin.LyncAddinConversationManager(this);
            CallEventHandler = new CallEventHandler(this);
            PreferredDeviceManager = NewPreferredDeviceManager();
            TestHost.InitNativeAPI(this);
        }

        /// <summary>
        /// Keeps PreferredDeviceManager out of the constructor's own compilation. The class loads
        /// only when this method is compiled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PreferredDeviceManager NewPreferredDeviceManager()
        {
            return new PreferredDeviceManager(this);
        }

        /// <summary>
        /// Hides the inherited member of that name; the assignment in the constructor goes to this
        /// property.
        /// </summary>
        public new PreferredDeviceManager PreferredDeviceManager { get; private set; }

        /// <summary>
        /// Settings of the product key ("subkey\name" for a subkey's)
        /// </summary>
        public void Configure(params string[] settings)
        {
            // Pairs of name and value; an odd count fails on the last name.
            for (int i = 0; i < settings.Length; i += 2)
            {
                // The last backslash splits the subkey path from the value name. Without one, the
                // value goes on the product key itself.
                int slash = settings[i].LastIndexOf('\\');
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(slash < 0 ? productKey : productKey + "\\" + settings[i].Substring(0, slash)))
                {
                    key.SetValue(settings[i].Substring(slash + 1), settings[i + 1]);
                }
            }
        }

        /// <summary>
        /// The platform service is the active one (LyncBootstrapper.SetConfig); the managers start and the provider logs in
        /// </summary>
        public void UsePlatform(IPlatformService platform)
        {
            ((ConfigurationDataManager)ConfigurationDataManager).Initialize();
            // The platform is made active before it and the managers initialize, in the
            // bootstrapper's order.
            PreferredDeviceManager.ActivePlatformConfig = platform;
            platform.Initialize();
            ConversationManager.Initialize();
            ((IManageable)CallEventHandler).Initialize();
            ((IManageable)CallEventHandler).Enable();
            activePlatform = platform;
            // The handler is attached before Enable, so events from the login reach the
            // conversations.
            platform.ActiveProvider.SetCallEventHandler(CallEventHandler);
            Assert.True(platform.ActiveProvider.Enable());
        }

        public void Dispose()
        {
            // Null when UsePlatform never ran.
            if (activePlatform != null)
            {
                // the provider the platform service has active (after a mode switch, the one it switched to)
                activePlatform.ActiveProvider.Disable();
            }
            // the provider's login set the user's dialling rules for all numbers
            Tel.MyDiallingRules = null;
            // With false, nothing is thrown if a key was never created.
            Registry.CurrentUser.DeleteSubKeyTree(productKey, false);
            Registry.CurrentUser.DeleteSubKeyTree(productKey + "-x64", false);
        }
    }
}
