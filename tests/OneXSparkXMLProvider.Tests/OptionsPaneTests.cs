using System;
using System.Threading;
using CommonServiceLocator;
using Framework;
using Xunit;

namespace OneXSparkXMLProvider.Tests
{
    /// <summary>
    /// What the option pane's forward button rests on with the one-X provider, to which CallForwardingManager hands its calls:
    /// the forwarded number is empty exactly while no forward is on, and a cancel without a forwards href ends the forward.
    /// </summary>
    public class OptionsPaneTests : IDisposable
    {
        private readonly TestLocator locator = new TestLocator();
        private readonly IProvider provider;

        public OptionsPaneTests()
        {
            // The locator is set before the bootstrapper is built, so the platform and provider
            // resolve their services from this test's locator.
            ServiceLocator.SetLocatorProvider(() => locator);
            Tel.MyNumber = new TelString("4000");
            AccountManager.Instance.SetUserAccount("4000", false);
            AccountManager.Instance.SetUserPassword("secret", false);
            // no call event handler: the provider then reports no forwarding event (CallForwardingManager's needs WPF)
            TestBootstrapper bootstrapper = new TestBootstrapper();
            SparkPlatform platform = new SparkPlatform(bootstrapper, new OneXProcessManager(bootstrapper));
            platform.Initialize();
            provider = platform.ActiveProvider;
        }

        public void Dispose()
        {
            // Disables the provider after each test so that its work ends before the next test
            // builds a new one.
            provider.Disable();
        }

        /// <summary>
        /// Polls while the forwarded number still equals unlike: up to 100 reads 50 ms apart, about
        /// 5 s. It returns the last read, so if the number never changes the assert shows the old
        /// value.
        /// </summary>
        private string ForwardedNumberOnceSettled(string unlike)
        {
            for (int i = 0; i < 100 && provider.GetCallForwarding() == unlike; i++) Thread.Sleep(50);
            return provider.GetCallForwarding();
        }

        [Fact]
        public void ForwardButton_ForwardsToVoicemail_ThenCancelsTheForward()
        {
            Tel voicemail = new TelString("6000");
            Assert.True(provider.Enable());
            Assert.Equal(string.Empty, provider.GetCallForwarding());

            // no forward on: CallForwardingManager.SetCallForward forwards to voicemail
            provider.SetSparkCallForwarding(voicemail);
            // The forward is applied asynchronously, so the number is read only once it has left
            // the empty value.
            Assert.Equal(voicemail.DiallableNumber, ForwardedNumberOnceSettled(string.Empty));

            // a forward on: CallForwardingManager.CancelCallForward(null) cancels it
            provider.CancelCallForwarding(null);
            Assert.Equal(string.Empty, ForwardedNumberOnceSettled(voicemail.DiallableNumber));
            Assert.Equal("off", provider.GetSparkCallForwardingStatus());
        }
    }
}
