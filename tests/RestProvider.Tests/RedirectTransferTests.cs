using System;
using System.Linq;
using Framework;
using Xunit;

namespace RestProvider.Tests
{
    /// <summary>
    /// The call actions that go through the call's links: redirect (both REST providers) and transfer (IP Office);
    /// and a provider enabled twice, whose polling must end with Disable.
    /// </summary>
    public partial class RestProvidersTests
    {
        [Theory]
        [InlineData("rest")]
        [InlineData("iporest")]
        public void Redirect_OfTheSession_GoesToTheCallsRedirectAction(string type)
        {
            IProvider provider = CreateProvider(type);
            Assert.True(provider.Enable());
            string session = server.Ring("tel:+15550001111");
            Assert.Equal("alerting", recorder.Next().State);

            // as the incoming toast does through AddinConversationManager.RedirectCall: the session id and the voicemail number
            provider.RedirectCall(session, new TelString("+15550009999"));
            CallEventArgs e = recorder.Next();
            Assert.Equal("redirected", e.State);
            Assert.Equal(session, e.SessionID);
        }

        [Fact]
        public void IPOfficeTransfer_JoinsTheHeldCallToTheActiveOne()
        {
            IProvider provider = CreateProvider("iporest");
            Assert.True(provider.Enable());
            provider.MakeCall(new TelString("+15551230001"), new TelString("+15559870002"));
            // The first event of a MakeCall carries the new session id and is followed by
            // connected.
            string held = recorder.Next().SessionID;
            Assert.Equal("connected", recorder.Next().State);
            provider.HoldCall(held);
            Assert.Equal("held", recorder.Next().State);
            provider.MakeCall(new TelString("+15551230001"), new TelString("+15559870003"));
            string active = recorder.Next().SessionID;
            Assert.Equal("connected", recorder.Next().State);

            // as the call control bar does: the active conversation to the chosen one
            provider.TransferCall(active, held);
            // The two disconnects may arrive in either order, so the session ids are compared
            // sorted.
            CallEventArgs[] ended = { recorder.Next(), recorder.Next() };
            Assert.All(ended, e => Assert.Equal("disconnected", e.State));
            Assert.Equal(new[] { active, held }.OrderBy(s => s), ended.Select(e => e.SessionID).OrderBy(s => s));
        }

        [Fact]
        public void EnabledTwice_ThenDisabled_PollsNoMore()
        {
            IProvider provider = CreateProvider("rest");
            Assert.True(provider.Enable());
            // The second Enable must not leave a second poll running that Disable would miss.
            Assert.True(provider.Enable());
            provider.Disable();

            server.Ring("tel:+15550001111");
            // Next throws TimeoutException when no event arrives within 2500 ms; a ring that was
            // still polled would produce an alerting event.
            Assert.Throws<TimeoutException>(() => recorder.Next(2500));
        }
    }
}
