/*
 * Keeps the chosen identity certificate and its thumbprint in step, and warns the user when that
 * certificate is close to expiry. Setting either property updates the other: the thumbprint setter
 * looks the certificate up in the personal store, and the certificate setter copies its
 * thumbprint. CheckCertificateExpiryDate reads the warning window from the configuration. It warns
 * at most once per notification interval, timed from the last warning actually shown.
 */
namespace Framework
{
    using System;
    using System.Diagnostics;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows;
    using Galdevia.UCA.Logger;
    using Microsoft.Practices.ServiceLocation;

    #region CertificateManager

    /// <summary>
    /// The identity certificate the user chose for the provider's secure connection, and the warning
    /// before it expires (CertificateExpiryNotificationDays before, at most once in CertExpiryNotificationIntervalHrs).
    /// </summary>
    public class CertificateManager : ClientCertificateManager.CertificateManager, ICertificateManager
    {
        #region Member Variables

        private const string LOGTAG = "CertificateManager: ";

        private IBootstrapper myBootstrapper;
        private string currentCertThumbprint = String.Empty;
        private X509Certificate2 selectedCertificate;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first expiry check is never held back by the
        /// interval test.
        /// </summary>
        private DateTime lastExpiryNotification = DateTime.MinValue;

        #endregion

        #region Constructor

        public CertificateManager(IBootstrapper bootstrapper)
        {
            this.myBootstrapper = bootstrapper;
        }

        #endregion

        #region ICertificateManager

        public string CurrentCertThumbprint
        {
            get { return currentCertThumbprint; }
            set
            {
                // Null becomes empty, and an empty thumbprint makes the base lookup return null,
                // so clearing the thumbprint also clears the certificate. A thumbprint that
                // matches nothing is kept, but the certificate becomes null.
                currentCertThumbprint = value ?? String.Empty;
                selectedCertificate = GetCertificateByThumbprint(currentCertThumbprint);
            }
        }

        public X509Certificate2 SelectedCertificate
        {
            get { return selectedCertificate; }
            set
            {
                selectedCertificate = value;
                // A null certificate resets the thumbprint to empty, so both fields agree after
                // either setter runs.
                currentCertThumbprint = value == null ? String.Empty : value.Thumbprint;
            }
        }

        /// <summary>
        /// Warns the user when the selected certificate expires within the configured number of days.
        /// </summary>
        public void CheckCertificateExpiryDate()
        {
            // Nothing to check without a certificate. Within the interval since the last warning,
            // the check returns at once.
            if (selectedCertificate == null || DateTime.Now - lastExpiryNotification < TimeSpan.FromHours(Constants.CertExpiryNotificationIntervalHrs))
            {
                return;
            }

            int notificationDays;
            // A missing configuration manager or a non-integer setting both fall back to
            // DefaultDaysToCertExpiration.
            if (myBootstrapper.ConfigurationDataManager == null ||
                !Int32.TryParse(myBootstrapper.ConfigurationDataManager.CertificateExpiryNotificationTime, out notificationDays))
            {
                notificationDays = Constants.DefaultDaysToCertExpiration;
            }
            // The window is raised to at least MinDaysToCertExpiration, so a small or negative
            // setting cannot switch the warning off.
            notificationDays = Math.Max(notificationDays, Constants.MinDaysToCertExpiration);

            // The cast truncates toward zero: 2.9 days left gives 2, and 0.5 days past expiry
            // gives 0. Both fall inside any window of zero days or more.
            int daysLeft = (int)(selectedCertificate.NotAfter - DateTime.Now).TotalDays;
            if (daysLeft <= notificationDays)
            {
                // The timestamp moves only when a warning is due, so a certificate far from expiry
                // is tested again on every call.
                lastExpiryNotification = DateTime.Now;
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Certificate " + selectedCertificate.Thumbprint + " expires in " + daysLeft + " days");
                if (myBootstrapper.PopupManager != null && myBootstrapper.LanguageManager != null)
                {
                    // The main window owns the message when an application is running. Otherwise
                    // null is passed.
                    myBootstrapper.PopupManager.ShowWarningMsg(Application.Current != null ? Application.Current.MainWindow : null,
                        String.Format(myBootstrapper.LanguageManager.GetDisplayText("String_CertificateExpiresInDays"), daysLeft));
                }
            }
        }

        #endregion
    }

    #endregion
}
