/*
 * Holds an unsaved identity-certificate choice for the settings dialog and exposes its details for
 * binding. UndoChanges loads the choice from the certificate manager, the Browse command replaces
 * it from the user's personal store, and SaveChanges writes it back to the manager and the active
 * provider. The dialog calls ValidateChanges before SaveChanges, so an expired or missing
 * certificate is refused before anything is written. Expiry is counted in whole days by DaysLeft
 * and compared with the configured notification time.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace Framework
{
    /// <summary>
    /// View-model of the Security page (SecuritySetting.xaml): the identity certificate the SIP endpoint presents,
    /// with its details and an expiry warning.
    /// </summary>
    public class SecuritySettingViewModel : SettingBase
    {
        #region Private Members

        /// <summary>
        /// Prefix that Log puts in front of each message from this page.
        /// </summary>
        private const string LOGTAG = "SecuritySettingViewModel: ";

        /// <summary>
        /// Source of the language, configuration, popup, certificate and device managers used by
        /// every method below.
        /// </summary>
        private IBootstrapper myBootstrapper;

        /// <summary>
        /// The pending choice; it is only written to the certificate manager by SaveChanges.
        /// </summary>
        private X509Certificate2 certificate;

        private bool useIdentityCertificate;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the Security setting page
        /// </summary>
        public SecuritySettingViewModel(IBootstrapper bootstrapper)
            : base(bootstrapper.LanguageManager, "String_SecuritySetting")
        {
            myBootstrapper = bootstrapper;
            // UndoChanges runs last, so a new page starts from the saved certificate rather than
            // from an empty one.
            BrowseCertificateCommand = new RelayCommand(param => BrowseCertificate());
            UndoChanges();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether an identity certificate is used
        /// </summary>
        public bool UseIdentityCertificate
        {
            get { return useIdentityCertificate; }
            // NoCertificate is derived from the same field, so both notifications are needed for
            // both bound controls to update.
            set { useIdentityCertificate = value; OnPropertyChanged("UseIdentityCertificate"); OnPropertyChanged("NoCertificate"); }
        }

        /// <summary>
        /// Gets or sets whether no certificate is used
        /// </summary>
        public bool NoCertificate
        {
            get { return !useIdentityCertificate; }
            set { UseIdentityCertificate = !value; }
        }

        /// <summary>
        /// Gets the chosen certificate
        /// </summary>
        public X509Certificate2 Certificate
        {
            get { return certificate; }
            // The empty property name refreshes every binding, which updates all the detail
            // properties below that are derived from the certificate.
            private set { certificate = value; OnPropertyChanged(string.Empty); }
        }

        public string CertificateName
        {
            // false asks for the simple name of the subject rather than the issuer; with no
            // certificate every detail property gives an empty string.
            get { return certificate != null ? certificate.GetNameInfo(X509NameType.SimpleName, false) : string.Empty; }
        }

        public string SerialNumber
        {
            get { return certificate != null ? certificate.SerialNumber : string.Empty; }
        }

        public string Subject
        {
            get { return certificate != null ? certificate.Subject : string.Empty; }
        }

        public string Issuer
        {
            get { return certificate != null ? certificate.Issuer : string.Empty; }
        }

        public string ValidFrom
        {
            // Formatted in the current culture, so the text follows the user's regional settings.
            get { return certificate != null ? certificate.NotBefore.ToString(CultureInfo.CurrentCulture) : string.Empty; }
        }

        public string ValidTo
        {
            get { return certificate != null ? certificate.NotAfter.ToString(CultureInfo.CurrentCulture) : string.Empty; }
        }

        public string Thumbprint
        {
            get { return certificate != null ? certificate.Thumbprint : string.Empty; }
        }

        /// <summary>
        /// Gets the days until the certificate expires
        /// </summary>
        public string ExpirationDaysLeft
        {
            get { return certificate != null ? DaysLeft(certificate.NotAfter, DateTime.Now).ToString(CultureInfo.CurrentCulture) : string.Empty; }
        }

        /// <summary>
        /// Gets the expiry warning, shown when the certificate expires within the notification time
        /// </summary>
        public string CertExpiryAlert
        {
            get
            {
                if (certificate == null)
                {
                    return string.Empty;
                }
                int daysLeft = DaysLeft(certificate.NotAfter, DateTime.Now);
                // A negative count always wins over the "expires soon" text, even when the
                // notification time is larger.
                if (daysLeft < 0)
                {
                    return myLanguageManager.GetDisplayText("String_CertificateExpired");
                }
                int notificationDays;
                // If the configured time does not parse as an integer, no early warning is shown.
                // With "30", 30 days left warns and 31 does not.
                if (int.TryParse(myBootstrapper.ConfigurationDataManager.CertificateExpiryNotificationTime, out notificationDays) && daysLeft <= notificationDays)
                {
                    return myLanguageManager.GetDisplayText("String_CertificateExpiresSoon");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the command of the Browse button
        /// </summary>
        public ICommand BrowseCertificateCommand { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Whole days from now until the expiry date (negative once expired)
        /// </summary>
        public static int DaysLeft(DateTime notAfter, DateTime now)
        {
            // Floor rounds toward the past. For example, 2.5 days left gives 2, and 0.5 days after
            // expiry gives -1, which counts as expired. During the last day before expiry the
            // result is 0, which is not yet expired.
            return (int)Math.Floor((notAfter - now).TotalDays);
        }

        #endregion

        #region ISetting

        public override bool ValidateChanges(SettingsWindow window)
        {
            string error = null;
            // The missing-certificate check comes first, so the expiry branch never reads a null
            // certificate. Only the first error found is reported.
            if (useIdentityCertificate && certificate == null)
            {
                error = "String_NoCertificateSelected";
            }
            else if (useIdentityCertificate && DaysLeft(certificate.NotAfter, DateTime.Now) < 0)
            {
                error = "String_CertificateExpired";
            }

            if (error != null)
            {
                // Shown with the settings window as owner; returning false makes the dialog keep
                // the page open.
                myBootstrapper.PopupManager.ShowErrorMsg(window, myLanguageManager.GetDisplayText(error));
                return false;
            }
            return true;
        }

        public override bool SaveChanges()
        {
            ICertificateManager certificateManager = myBootstrapper.CertificateManager;
            // Turning the certificate off is stored as an empty thumbprint.
            string thumbprint = (useIdentityCertificate && certificate != null) ? certificate.Thumbprint : string.Empty;
            // A null thumbprint in the manager counts as empty, so an unchanged choice returns at
            // once without touching the manager or the provider.
            if (thumbprint == (certificateManager.CurrentCertThumbprint ?? string.Empty))
            {
                return true;
            }

            Log(LOGTAG, "Identity certificate " + thumbprint);
            certificateManager.CurrentCertThumbprint = thumbprint;
            certificateManager.SelectedCertificate = useIdentityCertificate ? certificate : null;

            IProvider provider = myBootstrapper.PreferredDeviceManager.ActiveProvider;
            // With no active provider, the save counts as successful. Otherwise the provider's
            // answer decides.
            return provider == null || provider.SetCertificateSetting(thumbprint);
        }

        public override void UndoChanges()
        {
            ICertificateManager certificateManager = myBootstrapper.CertificateManager;
            string thumbprint = certificateManager.CurrentCertThumbprint;
            // If the saved thumbprint is not found, the certificate is null and the next line
            // switches the option off.
            Certificate = string.IsNullOrEmpty(thumbprint) ? null : certificateManager.GetCertificateByThumbprint(thumbprint);
            // Must follow the previous line because it reads the field just set.
            UseIdentityCertificate = certificate != null;
        }

        protected override object CreateView()
        {
            return new SecuritySetting(this);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Lets the user pick a certificate of the personal store (the Windows certificate chooser)
        /// </summary>
        private void BrowseCertificate()
        {
            X509Store store = new X509Store(myBootstrapper.CertificateManager.GetPersonalCertStoreName(), StoreLocation.CurrentUser);
            try
            {
                // Opened read-only and only if the store already exists; the store name comes from
                // the certificate manager.
                store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                Window owner = myLanguageManager.SettingsWindow;
                // Owning the dialog by the settings window keeps it in front of that window; with
                // no window the dialog has no owner.
                IntPtr hwnd = owner != null ? new WindowInteropHelper(owner).Handle : IntPtr.Zero;
                // The Windows chooser returns a certificate context, or zero if the user cancels;
                // a null title and text, and zero flags, keep its defaults.
                IntPtr context = CryptUIDlgSelectCertificateFromStore(store.StoreHandle, hwnd, null, null, 0, 0, IntPtr.Zero);
                if (context != IntPtr.Zero)
                {
                    Certificate = new X509Certificate2(context);
                    // The native context is released once the managed certificate has been built
                    // from it.
                    CertFreeCertificateContext(context);
                    // Picking a certificate also switches the option on.
                    UseIdentityCertificate = true;
                }
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is passed on. Any other failure is logged and leaves the current
                // choice unchanged.
                throw;
            }
            catch (Exception e)
            {
                Log(LOGTAG, "BrowseCertificate failed: " + e);
            }
            finally
            {
                // Closed on every path, including after a failure.
                store.Close();
            }
        }

        [DllImport("cryptui.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CryptUIDlgSelectCertificateFromStore(IntPtr hCertStore, IntPtr hwnd, string pwszTitle, string pwszDisplayString, uint dwDontUseColumn, uint dwFlags, IntPtr pvReserved);

        [DllImport("crypt32.dll", SetLastError = true)]
        private static extern bool CertFreeCertificateContext(IntPtr pCertContext);

        #endregion
    }
}
