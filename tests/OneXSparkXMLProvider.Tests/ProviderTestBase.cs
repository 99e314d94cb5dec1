using System;
using CommonServiceLocator;
using Framework;
using Galdevia.UCA.SparkManager;

namespace OneXSparkXMLProvider.Tests
{
    /// <summary>
    /// The one-X provider as the Aura platform creates it, over a fresh engine stand-in, with the user's extension 4000.
    /// </summary>
    public abstract class ProviderTestBase : IDisposable
    {
        private readonly TestLocator locator = new TestLocator();
        internal readonly TestBootstrapper bootstrapper;
        internal readonly CallEventRecorder calls = new CallEventRecorder();
        protected readonly IProvider provider;

        protected ProviderTestBase() : this(() => new TestBootstrapper())
        {
        }

        /// <summary>host: the bootstrapper the provider joins, made once the service locator is set</summary>
        internal ProviderTestBase(Func<TestBootstrapper> host)
        {
            ServiceLocator.SetLocatorProvider(() => locator);
            // The dialling rules are static and another test may have set them, so they are
            // cleared here and again in Dispose.
            Tel.MyDiallingRules = null;
            Tel.MyNumber = new TelString("4000");
            AccountManager.Instance.SetUserAccount("4000", false);
            AccountManager.Instance.SetUserPassword("secret", false);
            bootstrapper = host();
            // A host may bring its own handler. Only when it brings none are events recorded in
            // calls, and calls then stays empty.
            bootstrapper.CallEventHandler = bootstrapper.CallEventHandler ?? calls;
            SparkPlatform platform = new SparkPlatform(bootstrapper, new OneXProcessManager(bootstrapper));
            platform.Initialize();
            provider = platform.ActiveProvider;
            // The provider gets the same handler the bootstrapper holds, so both report to one
            // place.
            provider.SetCallEventHandler(bootstrapper.CallEventHandler);
        }

        public virtual void Dispose()
        {
            provider.Disable();
            Tel.MyDiallingRules = null;
        }

        protected APIInterface Engine { get { return locator.Engine; } }
    }
}
