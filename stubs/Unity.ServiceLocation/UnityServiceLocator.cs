// Stand-in for Unity.ServiceLocation's UnityServiceLocator (the package is not served here): an IServiceLocator
// that resolves through a Unity container, as SingleInstanceManager hands it to ServiceLocator.SetLocatorProvider.
using System;
using System.Collections.Generic;

namespace Unity.ServiceLocation
{
    public class UnityServiceLocator : ServiceLocatorImplBase, IDisposable
    {
        private IUnityContainer container;

        public UnityServiceLocator(IUnityContainer container)
        {
            this.container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return container.ResolveAll(serviceType);
        }

        public void Dispose()
        {
            if (container != null)
            {
                container.Dispose();
                container = null;
            }
        }
    }
}
