/*
 * Creates IProvider instances and reports their ProviderType; it also exposes Initialize.
 */
using System.Security.Cryptography.X509Certificates;
namespace Framework
{
    public interface IProviderFactory
    {
        IProvider CreateProvider();
        ProviderType GetProviderType();
        void Initialize();
    }
}
