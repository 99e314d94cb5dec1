using System.Collections.Generic;
using System.Threading;
using Framework;
using Galdevia.UCA.SparkManager;
using Xunit;

namespace OneXSparkXMLProvider.Tests
{
    /// <summary>
    /// The user's dialling rules on the numbers the one-X provider dials after a normal login (without a failed one before it).
    /// </summary>
    public class LoginDiallingRulesTests : ProviderTestBase
    {
        [Fact]
        public void DialledNumbers_FollowTheDiallingRules_AfterANormalLogin()
        {
            List<string> dialled = new List<string>();
            // The handler runs on the engine's thread, hence the lock. It records the remote
            // address of each session created.
            Engine.MessageReceived += (s, e) => { if (e.Message is SessionCreatedEvent) lock (dialled) dialled.Add(((SessionCreatedEvent)e.Message).remoteAddress); };
            Assert.True(provider.Enable());

            // With the plan's prefix, "+441234567890" is dialled as "011" + "441234567890".
            provider.MakeCall(Tel.MyNumber, new TelString("+441234567890"));

            // This waits up to 5 s for the first session.
            for (int i = 0; i < 100 && dialled.Count == 0; i++) Thread.Sleep(50);
            // the configured plan's international prefix is 011
            Assert.Equal(new[] { "011441234567890" }, dialled);
        }
    }
}
