using System;
using System.Threading;
using CommonServiceLocator;
using Framework;
using OneXSparkXMLProvider;
using Xunit;

namespace LyncAddin.Tests
{
    /// <summary>
    /// A conference of two one-X calls: the provider as AuraService creates it, over the engine stand-in, reporting to
    /// the add-in's call event handler and conversation manager. (The conference button's own path goes through the
    /// PreferredDeviceManager, which Mono can't load: the test sends what AddinConversationManager.JoinConference and
    /// AddinConference send.)
    /// </summary>
    public class ConferenceTests : IDisposable
    {
        private readonly TestLocator locator = new TestLocator();
        private readonly TestBootstrapper bootstrapper;
        private readonly IProvider provider;

        public ConferenceTests()
        {
            ServiceLocator.SetLocatorProvider(() => locator);
            Tel.MyNumber = new TelString("4000");
            AccountManager.Instance.SetUserAccount("4000", false);
            AccountManager.Instance.SetUserPassword("secret", false);
            bootstrapper = new TestBootstrapper(Constants.SUPPORTED_PROVIDERS, "cm323,cm323sc", Constants.ACTIVE_PROVIDER, "cm323");
            AuraService aura = new AuraService(bootstrapper, new OneXProcessManager(bootstrapper), new AuraFeaturePolicy(bootstrapper.ConfigurationDataManager, null));
            aura.Initialize();
            provider = aura.ActiveProvider;
            provider.SetCallEventHandler(bootstrapper.CallEventHandler);
            ((IManageable)bootstrapper.CallEventHandler).Enable();
            Assert.True(provider.Enable());
        }

        public void Dispose()
        {
            provider.Disable();
            Tel.MyDiallingRules = null;
            bootstrapper.Dispose();
        }

        private static bool WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            return condition();
        }

        /// <summary>A call placed from a conversation that waits for it, as the add-in places one.</summary>
        private IConversation Call(string number)
        {
            LyncAddinConversation conversation = new LyncAddinConversation { State = AddinConversationState.MakingCall };
            ((LyncAddinConversationManager)bootstrapper.ConversationManager).AddConversation(conversation);
            provider.MakeCall(Tel.MyNumber, new TelString(number));
            Assert.True(WaitUntil(() => conversation.State == AddinConversationState.Connected));
            return conversation;
        }

        [Fact]
        public void TwoCalls_FormAConference_ThatIsHeldAndEndedAsOne()
        {
            IConversationManager conversations = bootstrapper.ConversationManager;
            IConversation first = Call("+16135550101");
            provider.HoldCall(first.SessionID);
            Assert.True(WaitUntil(() => first.State == AddinConversationState.Held));
            IConversation second = Call("+16135550102");

            provider.CreateConference();

            // the engine reports the conference on the active call: it leads the add-in's conference
            Assert.True(WaitUntil(() => conversations.ActiveConference != null));
            IConference conference = conversations.ActiveConference;
            Assert.True(conference.IsLeaderConversation(second));
            provider.JoinToConference(first.SessionID, conference.ConferenceId);
            Assert.True(WaitUntil(() => first.State == AddinConversationState.Connected));
            Assert.Same(conference, conversations.ActiveConference);

            provider.HoldConference(conference.ConferenceId);
            Assert.True(WaitUntil(() => first.State == AddinConversationState.Held && second.State == AddinConversationState.Held));
            provider.UnholdConference(conference.ConferenceId);
            Assert.True(WaitUntil(() => first.State == AddinConversationState.Connected && second.State == AddinConversationState.Connected));

            provider.EndConference(conference.ConferenceId, conference.ConferenceLeaderConversationId);
            Assert.True(WaitUntil(() => conference.ConferenceEnded && first.State == AddinConversationState.Idle && second.State == AddinConversationState.Idle));
        }
    }
}
