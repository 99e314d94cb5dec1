using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Galdevia.UCA.Logger;

// one test at a time: Mono's class loader has crashed the test host when several test classes load the add-in's types at once
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Framework.Tests
{
    /// <summary>
    /// Resolves the add-in's logger for the code under test, as the bootstrapper's container does.
    /// </summary>
    internal static class TestLog
    {
        /// <summary>
        /// One instance answers every request, whichever test class registered the locator.
        /// </summary>
        private static readonly ILogger logger = new Logger();

        public static void Register()
        {
            ServiceLocator.SetLocatorProvider(() => new Locator());
        }

        private class Locator : ServiceLocatorImplBase
        {
            /// <summary>
            /// Any type and any key get the logger.
            /// </summary>
            protected override object DoGetInstance(Type serviceType, string key)
            {
                return logger;
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                return new object[] { logger };
            }
        }
    }
}
