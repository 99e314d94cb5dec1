/*
 * Exercises the add-in core over a registry-backed TestBootstrapper. It covers which platform
 * service (aura, ipo or cs1k) the configured supported and active providers select, and how
 * AuraService maps device types. It also covers how the automation controller answers in its log,
 * how call events reach a conversation through the call event handler, and a contact's phone
 * types. Each test gets its own locator and a bootstrapper configured with supported cm323,cm323sc
 * and active cm323sc; tests that need other settings build their own in using blocks. The
 * automation controller is a process-wide singleton, so Dispose disables it before removing the
 * registry key and the log directory.
 */
using System;
using System.IO;
using System.Linq;
using CommonServiceLocator;
using Framework;
using Galdevia.Tests;
using OneXSparkXMLProvider;
using Xunit;

namespace LyncAddin.Tests
{
    /// <summary>
    /// The add-in's core (LyncAddin) as its bootstrapper joins it, over the stand-ins of the lower parts.
    /// </summary>
    public class LyncAddinTests : IDisposable
    {
        // the automation log goes under the user's application data: here, a directory of the tests
        private static readonly string ConfigHome = Path.Combine(Path.GetTempPath(), "LyncAddinTests-" + Guid.NewGuid().ToString("N"));

        private readonly TestLocator locator = new TestLocator();
        private readonly TestBootstrapper bootstrapper;

        static LyncAddinTests()
        {
            // The static constructor runs once, before any test. It points the user's
            // application-data folder, where the automation log goes, into ConfigHome.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
        }

        public LyncAddinTests()
        {
            ServiceLocator.SetLocatorProvider(() => locator);
            // Settings come as name/value pairs and are written to the test's own registry key
            // before the configuration reads them.
            bootstrapper = new TestBootstrapper(Constants.SUPPORTED_PROVIDERS, "cm323,cm323sc", Constants.ACTIVE_PROVIDER, "cm323sc");
        }

        public void Dispose()
        {
            // Controller.Instance outlives each test, so it is reset here and the next test starts
            // with it disabled.
            Controller.Instance.IsEnabled = false;
            bootstrapper.Dispose();
            if (Directory.Exists(ConfigHome))
            {
                Directory.Delete(ConfigHome, true);
            }
        }

        /// <summary>
        /// Each row gives the supported and active providers, the platform type expected to claim
        /// them, the ActiveProvider class it then creates, and the provider type it reports. For
        /// example, ipocm,iporest with active cm323 picks ipo, with a OneXProvider of type cm323.
        /// </summary>
        [Theory]
        [InlineData("cm323,cm323sc", "cm323sc", "aura", typeof(OneXProvider), "cm323sc")]
        [InlineData("ipocm,iporest", "cm323", "ipo", typeof(OneXProvider), "cm323")]
        [InlineData("ipocm,iporest", "iporest", "ipo", typeof(IPORestProvider.IPORestProvider), "iporest")]
        [InlineData("rest", "rest", "cs1k", typeof(RestProvider.RestProvider), "rest")]
        public void Configuration_ChoosesThePlatform_AndItsActiveProvider(string supported, string active, string platform, Type providerClass, string providerType)
        {
            using (TestBootstrapper b = new TestBootstrapper(Constants.SUPPORTED_PROVIDERS, supported, Constants.ACTIVE_PROVIDER, active))
            {
                // the services as LyncBootstrapper.SetConfig creates and tries them
                OneXProcessManager oneXProcessManager = new OneXProcessManager(b);
                IPlatformService[] services =
                {
                    new AuraService(b, oneXProcessManager, new AuraFeaturePolicy(b.ConfigurationDataManager, b.PreferredDeviceManager)),
                    new IPOService(b, oneXProcessManager, new IPOFeaturePolicy(b.ConfigurationDataManager, b.PreferredDeviceManager)),
                    new ACEService(b, oneXProcessManager, new ACEFeaturePolicy(b.ConfigurationDataManager, b.PreferredDeviceManager)),
                };
                // Assert.Single with a predicate fails unless exactly one service claims the
                // configuration, so both overlapping and missing claims show.
                IPlatformService chosen = Assert.Single(services, s => s.IsActiveConfig);
                Assert.Equal(platform, chosen.Type);

                // ActiveProvider is checked only after Initialize, which creates the providers.
                chosen.Initialize();
                Assert.IsType(providerClass, chosen.ActiveProvider);
                Assert.Equal(ProviderType.GetProviderType(providerType), chosen.ActiveProvider.GetProviderType());
                // Only the cm323 row expects computer mode; every other active provider must serve
                // the phone device type.
                Assert.True(chosen.SupportsDeviceType(active == "cm323" ? "computer" : "phone"));
            }
        }

        [Fact]
        public void AuraService_MapsDeviceTypes_AndFallsBackWhenTheActiveTypeIsNotConfigured()
        {
            // telecommuter is set as the active provider even though it is not in the supported
            // list.
            using (TestBootstrapper b = new TestBootstrapper(Constants.SUPPORTED_PROVIDERS, "cm323,cm323sc", Constants.ACTIVE_PROVIDER, "telecommuter"))
            {
                // The feature policy gets no preferred-device manager here.
                AuraService aura = new AuraService(b, new OneXProcessManager(b), new AuraFeaturePolicy(b.ConfigurationDataManager, null));
                aura.Initialize();

                Assert.Equal(ProviderType.GetProviderType("cm323"), aura.GetProviderType("computer"));
                Assert.Equal(ProviderType.GetProviderType("cm323sc"), aura.GetProviderType("phone"));
                // A type name maps to itself even when it is not supported, while
                // SupportsDeviceType still reports it as unavailable.
                Assert.Equal(ProviderType.GetProviderType("telecommuter"), aura.GetProviderType("telecommuter"));
                Assert.True(aura.SupportsMultipleModes);
                Assert.False(aura.SupportsDeviceType("telecommuter"));
                // telecommuter is not configured: the configuration's active type goes back to a configured one
                Assert.NotEqual(ProviderType.GetProviderType("telecommuter"), b.ConfigurationDataManager.ActiveProviderType);
                // Even after the fallback, Initialize still produced a provider.
                Assert.NotNull(aura.ActiveProvider);
            }
        }

        private string AutomationLog(string name)
        {
            // Searches ConfigHome recursively for a file ending in the log name plus .log. It
            // returns the first match's text, or an empty string when the directory or file is
            // absent, so a test can tell that nothing was logged.
            string[] files = Directory.Exists(ConfigHome) ? Directory.GetFiles(ConfigHome, "*" + name + ".log", SearchOption.AllDirectories) : new string[0];
            return files.Length == 0 ? string.Empty : File.ReadAllText(files[0]);
        }

        [Fact]
        public void AutomationCommands_AreRunOnlyWhenEnabled_AndAnswerInTheAutomationLog()
        {
            // The GUID in the log name keeps this test's file apart from any other.
            string log = "automation-" + Guid.NewGuid().ToString("N");
            Controller.Instance.CurrentBootstrapper = bootstrapper;

            Controller.Instance.IsEnabled = false;
            // While the controller is disabled, both the logfile and echo settings are ignored, so
            // no log file is created at all.
            Controller.Instance.SettingAutomation(new[] { "setting", "logfile", log });
            Controller.Instance.SettingAutomation(new[] { "setting", "echo", "ignored" });
            Assert.Equal(string.Empty, AutomationLog(log));

            Controller.Instance.IsEnabled = true;
            // The logfile setting is sent again once enabled, because the one sent while disabled
            // had no effect.
            Controller.Instance.SettingAutomation(new[] { "setting", "logfile", log });
            // IsInACall and isalerting both answer, whatever their case.
            Controller.Instance.Automation(new[] { "auto", "IsInACall" });
            Controller.Instance.Automation(new[] { "auto", "isalerting" });
            // no call: the call commands have nothing to act on
            Controller.Instance.Automation(new[] { "auto", "endcall" });
            Controller.Instance.Automation(new[] { "auto", "answercall" });
            Controller.Instance.SettingAutomation(new[] { "setting", "activeprovider", "cm323" });

            // Splitting on both CR and LF and dropping empty entries makes the check independent
            // of the platform's newline.
            string[] lines = AutomationLog(log).Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            // Exactly three lines are expected: endcall and answercall log nothing without a call,
            // and of the setting commands only activeprovider writes a line.
            Assert.Equal(new[] { "AutomationManager.InACall False", "AutomationManager.IsAlerting False", "AutomationManager.SetActiveProvider cm323" }, lines);
            // The activeprovider setting changes the configuration's active provider type as well
            // as writing to the log.
            Assert.Equal(ProviderType.GetProviderType("cm323"), bootstrapper.ConfigurationDataManager.ActiveProviderType);
        }

        [Fact]
        public void ProviderCallEvents_ReachTheirConversation_ThroughTheCallEventHandler()
        {
            IConversationManager conversations = bootstrapper.ConversationManager;
            ICallEventHandler calls = bootstrapper.CallEventHandler;
            // Ann's number is the called number that the handler uses to match the outgoing call's
            // first event to this conversation.
            LyncAddinContact ann = new LyncAddinContact("Ann", new TelString("+16135550199"), new SipURI("sip:ann@example.com"));
            LyncAddinConversation call = new LyncAddinConversation();
            call.Participants = new ContactDictionary();
            call.Participants.Add(ann.SipUri, ann);
            // MakingCall with no session ID marks the conversation as waiting for its first event.
            call.State = AddinConversationState.MakingCall;
            ((LyncAddinConversationManager)conversations).AddConversation(call);
            Tel me = new TelString("4000");

            // disabled: only conversations with a session follow their events
            calls.HandleCallEvent(new CallEventArgs(me, null, ann.OtherTelUri, "Ann", "17", AddinConversationState.Connecting));
            // Before Enable the handler drops the event, so no session ID is assigned.
            Assert.Null(call.SessionID);

            Assert.True(((IManageable)calls).Enable());
            // the outgoing call gets its session with its first event, found by the number it calls
            calls.HandleCallEvent(new CallEventArgs(me, null, ann.OtherTelUri, "Ann", "17", AddinConversationState.Connecting));
            Assert.Equal("17", call.SessionID);
            // (its "connected" handling reads the settings of a conversation joined to the client: the Lync 2013 add-in's tests)
            calls.HandleCallEvent(new CallEventArgs(me, null, ann.OtherTelUri, "Ann", "17", AddinConversationState.Held));
            // Held counts as an active call state, and the conversation becomes the manager's
            // active one.
            Assert.Same(call, conversations.ActiveConversation);
            Assert.True(conversations.IsAnyConversationInActiveCallState());
            Assert.Equal(ann.OtherTelUri, call.Called);

            // an event of another session does not touch it
            calls.HandleCallEvent(new CallEventArgs(me, null, new TelString("+16135550777"), null, "18", AddinConversationState.Disconnected));
            Assert.Equal(AddinConversationState.Held, call.State);

            calls.HandleCallEvent(new CallEventArgs(me, null, ann.OtherTelUri, "Ann", "17", AddinConversationState.Disconnected));
            Assert.False(conversations.IsAnyConversationInaCall());
            // After the disconnect the conversation is found only by its disconnected session ID;
            // the live-session lookup returns null.
            Assert.Same(call, conversations.FindAssociatedConversationbyDisconnectedSessionID("17"));
            Assert.Null(conversations.findAssociatedConversationbySessionID("17"));
        }

        [Fact]
        public void Contact_PhoneTypeOfANumber_AndTheTypeToCall()
        {
            LyncAddinContact contact = new LyncAddinContact("Ann", new TelString("+16135550199"), new SipURI("sip:ann@example.com"));
            // With only the constructor's number, the contact's hierarchy type is Other.
            Assert.Equal("Other", contact.GetDeviceTypeByHierarchy());

            contact.MobileTelUri = new TelString("+16135550100");
            contact.WorkTelUri = new TelString("+16135550123");
            // Once a work number is set, it ranks above both the mobile and the other number in
            // the hierarchy.
            Assert.Equal("Work", contact.GetDeviceTypeByHierarchy());
            Assert.Equal("Mobile", contact.GetDeviceTypeByNumber(new TelString("+16135550100")));
            // A number that matches none of the contact's numbers gives Unknown, and a type with
            // no number set gives null.
            Assert.Equal("Unknown", contact.GetDeviceTypeByNumber(new TelString("+16135550777")));
            Assert.Equal(contact.WorkTelUri, contact.GetPhoneNumberByType(PhoneNumberType.GetType("Work")));
            Assert.Null(contact.GetPhoneNumberByType(PhoneNumberType.GetType("Home")));
        }
    }
}
