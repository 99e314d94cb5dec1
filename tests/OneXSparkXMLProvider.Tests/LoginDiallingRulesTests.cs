using System;
using System.Collections.Generic;
using System.Threading;
using CommonServiceLocator;
using Framework;
using Galdevia.UCA.SparkManager;
using Xunit;

namespace OneXSparkXMLProvider.Tests
{
    /// <summary>
    /// The user's dialling rules on the numbers the one-X provider dials after a normal login (without a failed one before it).
    /// </summary>
    public class LoginDiallingRulesTests : IDisposable
    {
        private readonly TestLocator locator = new TestLocator();
        private readonly IProvider provider;
        private readonly List<string> dialled = new List<string>();

        public LoginDiallingRulesTests()
        {
            ServiceLocator.SetLocatorProvider(() => locator);
            Tel.MyDiallingRules = null;
            Tel.MyNumber = new TelString("4000");
            AccountManager.Instance.SetUserAccount("4000", false);
            AccountManager.Instance.SetUserPassword("secret", false);
            TestBootstrapper bootstrapper = new TestBootstrapper { CallEventHandler = new CallEventRecorder() };
            SparkPlatform platform = new SparkPlatform(bootstrapper, new OneXProcessManager(bootstrapper));
            platform.Initialize();
            provider = platform.ActiveProvider;
            provider.SetCallEventHandler(bootstrapper.CallEventHandler);
            locator.Engine.MessageReceived += (s, e) =>
            {
                if (e.Message is SessionCreatedEvent) lock (dialled) dialled.Add(((SessionCreatedEvent)e.Message).remoteAddress);
            };
        }

        public void Dispose()
        {
            provider.Disable();
            Tel.MyDiallingRules = null;
        }

        private string Dial(string number)
        {
            int before = dialled.Count;
            provider.MakeCall(Tel.MyNumber, new TelString(number));
            for (int i = 0; i < 100 && dialled.Count == before; i++) Thread.Sleep(50);
            lock (dialled) return dialled.Count > before ? dialled[before] : null;
        }

        [Fact]
        public void DialledNumbers_FollowTheDiallingRules_AfterANormalLogin()
        {
            Assert.True(provider.Enable());
            // the configured plan's international prefix is 011
            Assert.Equal("011441234567890", Dial("+441234567890"));
        }
    }
}
