using Framework;
using Xunit;

namespace OneXSparkXMLProvider.Tests
{
    /// <summary>
    /// The one-X provider's call services beyond a plain call, reaching the engine stand-in: redirect.
    /// (The conference: ConferenceTests.)
    /// </summary>
    public class CallServicesTests : ProviderTestBase
    {
        [Fact]
        public void AlertingCall_RedirectedToVoiceMail_LeavesTheUserAndReachesTheVoiceMailNumber()
        {
            Assert.True(provider.Enable());
            // The engine's connection id, as a string, is the provider's session id.
            int connectionId = Engine.ReceiveCall("+16135550123", "Bob");
            string id = connectionId.ToString();
            Assert.NotNull(calls.WaitFor(id, "alerting"));
            Tel voiceMail = new TelString("+16135556000");

            provider.RedirectCall(id, voiceMail);

            Assert.NotNull(calls.WaitFor(id, "disconnected"));
            // The engine keeps the redirect target in its dialled form.
            Assert.Equal(voiceMail.DiallableNumber, Engine.RedirectedTo(connectionId));
        }
    }
}
