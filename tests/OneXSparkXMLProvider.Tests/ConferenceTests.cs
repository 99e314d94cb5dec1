using System;
using System.Threading;
using Framework;
using LyncAddin;
using Xunit;

namespace OneXSparkXMLProvider.Tests
{
    /// <summary>
    /// A conference of two one-X calls, reported to the add-in's call event handler and conversation manager. (The
    /// conference button's own path goes through the PreferredDeviceManager, which Mono can't load: the test sends
    /// what AddinConversationManager.JoinConference and AddinConference send.)
    /// </summary>
    public class ConferenceTests : ProviderTestBase
    {
        /// <summary>The host with the add-in's conversation manager and call event handler.</summary>
        private class ConversationHost : TestBootstrapper
        {
            public ConversationHost()
            {
                LyncAddinConversationManager conversations = new LyncAddinConversationManager(this);
                ConversationManager = conversations;
                conversations.Initialize();
                CallEventHandler callEventHandler = new CallEventHandler(this);
                CallEventHandler = callEventHandler;
                callEventHandler.Initialize();
                // The handler follows events only once enabled.
                callEventHandler.Enable();
            }
        }

        /// <summary>
        /// Each test gets the conversation host, and the provider is enabled before it runs.
        /// </summary>
        public ConferenceTests() : base(() => new ConversationHost())
        {
            Assert.True(provider.Enable());
        }

        private static bool WaitUntil(Func<bool> condition)
        {
            // This polls up to 100 × 50 ms = 5 s. The condition is read once more so the final
            // state is what gets returned.
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            return condition();
        }

        /// <summary>A call placed from a conversation that waits for it, as the add-in places one.</summary>
        private IConversation Call(string number)
        {
            // MakingCall lets the handler give this conversation the session of the next outgoing
            // call's first event.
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
            // The first call is held before the second is placed, so only the second is active
            // when the conference is made.
            provider.HoldCall(first.SessionID);
            Assert.True(WaitUntil(() => first.State == AddinConversationState.Held));
            IConversation second = Call("+16135550102");

            provider.CreateConference();

            // the engine reports the conference on the active call: it leads the add-in's conference
            Assert.True(WaitUntil(() => conversations.ActiveConference != null));
            IConference conference = conversations.ActiveConference;
            Assert.True(conference.IsLeaderConversation(second));
            // Joining the held first call brings it back to Connected within the same conference.
            provider.JoinToConference(first.SessionID, conference.ConferenceId);
            Assert.True(WaitUntil(() => first.State == AddinConversationState.Connected));
            Assert.Same(conference, conversations.ActiveConference);

            provider.HoldConference(conference.ConferenceId);
            Assert.True(WaitUntil(() => first.State == AddinConversationState.Held && second.State == AddinConversationState.Held));
            provider.UnholdConference(conference.ConferenceId);
            Assert.True(WaitUntil(() => first.State == AddinConversationState.Connected && second.State == AddinConversationState.Connected));

            // Ending the conference takes the leader conversation's id along with the conference
            // id.
            provider.EndConference(conference.ConferenceId, conference.ConferenceLeaderConversationId);
            // Both conversations fall back to Idle once the conference ends.
            Assert.True(WaitUntil(() => conference.ConferenceEnded && first.State == AddinConversationState.Idle && second.State == AddinConversationState.Idle));
        }
    }
}
