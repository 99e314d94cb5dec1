namespace ClientCertificateManager
{
    using System;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// The client's certificates: finds them in the user's personal store and describes one for display
    /// (the security settings page shows a CertInfo).
    /// </summary>
    public class CertificateManager
    {
        /// <summary>
        /// What the security settings page shows of a certificate.
        /// </summary>
        public class CertInfo
        {
            public string SerialNumber { get; set; }
            public string Subject { get; set; }
            public string Issuer { get; set; }
            public string ValidFrom { get; set; }
            public string ValidTo { get; set; }
            public string Thumbprint { get; set; }
            public int DaysLeft { get; set; }
        }

        /// <summary>
        /// Name of the store that holds the user's identity certificates.
        /// </summary>
        public string GetPersonalCertStoreName()
        {
            return StoreName.My.ToString();
        }

        /// <summary>
        /// The certificate with this thumbprint in the user's personal store, or null.
        /// </summary>
        public X509Certificate2 GetCertificateByThumbprint(string thumbprint)
        {
            if (String.IsNullOrEmpty(thumbprint))
            {
                return null;
            }
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            try
            {
                store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                X509Certificate2Collection found = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint.Replace(" ", String.Empty), false);
                return found.Count > 0 ? found[0] : null;
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                return null;
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Fills certInfo from cert (empty when cert is null).
        /// </summary>
        public void UpdateCertInfo(CertInfo certInfo, X509Certificate2 cert)
        {
            certInfo.SerialNumber = cert == null ? String.Empty : cert.SerialNumber;
            certInfo.Subject = cert == null ? String.Empty : cert.Subject;
            certInfo.Issuer = cert == null ? String.Empty : cert.Issuer;
            certInfo.ValidFrom = cert == null ? String.Empty : cert.NotBefore.ToString();
            certInfo.ValidTo = cert == null ? String.Empty : cert.NotAfter.ToString();
            certInfo.Thumbprint = cert == null ? String.Empty : cert.Thumbprint;
            certInfo.DaysLeft = cert == null ? 0 : (int)(cert.NotAfter - DateTime.Now).TotalDays;
        }
    }
}
