/*
 * Tracks the current certificate both by thumbprint and as an X509Certificate2, looks certificates
 * up by thumbprint and checks expiry; it does not extend IManageable.
 */
using System.Security.Cryptography.X509Certificates;

namespace Framework
{
    using ClientCertificateManager;

    public interface ICertificateManager
    {
        string CurrentCertThumbprint { get; set; }
        X509Certificate2 SelectedCertificate { get; set; } 
        void UpdateCertInfo(CertificateManager.CertInfo certInfo, X509Certificate2 cert);
        X509Certificate2 GetCertificateByThumbprint(string thumbprint);
        string GetPersonalCertStoreName();
        void CheckCertificateExpiryDate();
    }
}
