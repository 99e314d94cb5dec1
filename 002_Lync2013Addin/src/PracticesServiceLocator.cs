using CommonServiceLocator;

namespace Microsoft.Practices.ServiceLocation
{
    /// <summary>
    /// The service locator under its old name (Microsoft.Practices.ServiceLocation), which 002's and 006's files also name in
    /// full; it is CommonServiceLocator's.
    /// </summary>
    internal static class ServiceLocator
    {
        public static IServiceLocator Current
        {
            get { return CommonServiceLocator.ServiceLocator.Current; }
        }
    }
}
