// The add-in's service locator for the tests that join the one-X provider: its logger and the engine (the engine stand-in).
using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Galdevia.UCA.Logger;
using Galdevia.UCA.SparkManager;

namespace Galdevia.Tests
{
    internal class TestLocator : ServiceLocatorImplBase
    {
        private readonly ILogger logger = new Logger();
        public readonly APIInterface Engine = new APIInterface();

        protected override object DoGetInstance(Type serviceType, string key)
        {
            if (serviceType == typeof(ILogger)) return logger;
            if (serviceType == typeof(IEngine)) return Engine;
            throw new ActivationException("not registered: " + serviceType);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return new[] { DoGetInstance(serviceType, null) };
        }
    }
}
