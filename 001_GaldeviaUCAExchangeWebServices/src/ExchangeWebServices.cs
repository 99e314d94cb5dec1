/*
 * Connects to an Exchange mailbox through Exchange Web Services and hands call history items to
 * CallHistoryOperations. Start picks an Exchange version with an Autodiscover settings query, then
 * builds an ExchangeService with the user's default credentials and locates its endpoint through
 * Autodiscover. It then creates the CallHistoryOperations object and loads its templates. The
 * InService flag and the chOperations reference together gate CreateCallHistoryItem, so Start must
 * succeed before items are written. Stop only clears the flag, and a later Start builds new
 * service and operations objects.
 */
using System;
using System.Diagnostics;
using Galdevia.UCA.Logger;
using Microsoft.Exchange.WebServices.Autodiscover;
using Microsoft.Exchange.WebServices.Data;

namespace Galdevia.UCA.ExchangeWebServices
{
    /// <summary>
    /// Exposes the ICallHistoryService members and keeps the connection state between Start and
    /// CreateCallHistoryItem.
    /// </summary>
    public class ExchangeWebServices : ICallHistoryService
    {
        private const string LOGTAG = "ExchangeWebServices: ";

        /// <summary>
        /// Built in each successful Start for the detected version; also passed to
        /// CallHistoryOperations.
        /// </summary>
        private ExchangeService exchService;
        /// <summary>
        /// Stays null until Start gets through template initialization;
        /// DefaultCallHistoryFolderName and CreateCallHistoryItem check it before use.
        /// </summary>
        private CallHistoryOperations chOperations;

        private ILogger logger;

        #region constructors

        /// <summary>
        /// Method with logger defined
        /// </summary>
        /// <param name="logger"></param>
        public ExchangeWebServices(ILogger logger)
        {
            this.logger = logger;
        }

        #endregion


        #region public parameters

        /// <summary>
        /// Backing field for InService; it is true only after every step of Start has completed
        /// without an exception.
        /// </summary>
        private bool inService;

        /// <summary>
        /// If connection has been established.
        /// </summary>
        public bool InService
        {
            get { return this.inService; }
            private set { this.inService = value; }
        }
        #endregion

        #region ICallHistoryService implementation

        /// <summary>
        /// default start method. starting without moving calls from call history to exchange inbox
        /// </summary>
        /// <param name="emailAddress"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public bool Start(string emailAddress, ICallHistoryLocalizedText text)
        {
            // Delegates with missedCallsToInbox set to false.
            return this.Start(emailAddress, text, false);
        }

        /// <summary>
        /// start exchange webservices
        /// </summary>
        /// <param name="emailAddress">email address of user. needed for autodiscover</param>
        /// <param name="text">localized text for call history templates</param>
        /// <param name="missedCallsToInbox">put missed calls from call history to exchange's inbox</param>
        /// <returns></returns>
        public bool Start(string emailAddress, ICallHistoryLocalizedText text, bool missedCallsToInbox)
        {
            // Cleared first, so a Start that throws part way leaves the object out of service even
            // if an earlier Start succeeded.
            InService = false;
            DefaultCallHistoryFolderName = string.Empty;

            try
            {
                // The version must be known before the ExchangeService is constructed, because the
                // constructor takes it and it is also passed on to CallHistoryOperations.
                ExchangeVersion version = GetSuggestedExchangeVersion(emailAddress);

                exchService = new ExchangeService(version);
                exchService.UseDefaultCredentials = true;

                // Autodiscover finds the EWS endpoint from the address; the callback allows only
                // https redirections.
                exchService.AutodiscoverUrl(emailAddress, RedirectionUrlValidationCallback);

                chOperations = new CallHistoryOperations(version, exchService, logger, emailAddress, missedCallsToInbox);
                // Templates are built from the localized labels before InService is set, so no
                // item is created without them.
                chOperations.InitializeTemplates(text);
                DefaultCallHistoryFolderName = chOperations.DefaultCallHistoryFolder;

                InService = true;
            }
            catch (ServiceLocalException sex)
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "Start ServiceLocalException: " + sex.Message));
                // Local and remote EWS failures are logged and rethrown wrapped in
                // ExchangeConnectionException; any other exception type propagates unwrapped.
                throw new ExchangeConnectionException("EWS local exception", sex);
            }
            catch (ServiceRemoteException rex)
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "Start ServiceRemoteException: " + rex.Message));
                throw new ExchangeConnectionException("EWS remote exception", rex);
            }
            // Reaching this line means every step succeeded, so the value returned here is true;
            // failures leave through the catch blocks instead.
            return InService;
        }

        /// <summary>
        /// start exchange webservices
        /// </summary>
        /// <param name="emailAddress">email address of user. needed for autodiscover</param>
        /// <param name="text">localized text for call history templates</param>
        /// <returns></returns>
        public bool Start(string emailAddress, ICallHistoryLocalizedText text, string password, string domain)
        {
            InService = false;
            // This overload never connects, and it leaves InService false before throwing.
            throw new NotSupportedException("Starting with user password is not supported");

        }

        /// <summary>
        /// stop exchange webservices
        /// </summary>
        public void Stop()
        {
            // The service and operations objects are kept, but CreateCallHistoryItem logs and
            // drops items until Start runs again.
            InService = false;
        }

        /// <summary>
        /// return default CH folder used
        /// </summary>
        public string DefaultCallHistoryFolderName
        {
            get
            {
                // Reads the folder name from the current operations object, or gives an empty
                // string before the first successful Start.
                if (chOperations != null)
                {
                    return chOperations.DefaultCallHistoryFolder;
                }
                else return String.Empty;
            }
            private set { }
        }

        /// <summary>
        /// method for creating callhistory item from data
        /// </summary>
        /// <param name="data">Call History data</param>
        public void CreateCallHistoryItem(ICallHistoryData data)
        {
            // When not in service, the item is not written anywhere; only a verbose log line
            // records it.
            if ((!InService) || (chOperations == null))
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "CreateCallHistoryItem Exhange service not running or call history operations no set "));
            }
            else chOperations.CreateCallHistoryItem(data);
        }

        #endregion

        #region private methods

        private ExchangeVersion GetSuggestedExchangeVersion(string emailAddress)
        {
            // Fallback kept whenever Autodiscover fails, reports an error or does not mention
            // Exchange 2013.
            ExchangeVersion version = ExchangeVersion.Exchange2010_SP1;
            try
            {
                AutodiscoverService service = new AutodiscoverService();
                service.RedirectionUrlValidationCallback = RedirectionUrlValidationCallback;
                service.UseDefaultCredentials = true;
                // Asks only for the SupportedExchangeVersions setting, using the same https-only
                // redirection rule and default credentials as the main connection.
                GetUserSettingsResponse response = service.GetUserSettings(emailAddress, UserSettingName.SupportedExchangeVersions);

                object obj = null;
                string version2k10 = string.Empty;
                if (response != null)
                {
                    if (response.ErrorCode == AutodiscoverErrorCode.NoError
                        &&
                         (response.Settings.TryGetValue(UserSettingName.SupportedExchangeVersions, out obj))
                         &&
                         (obj != null))
                    {
                        version2k10 = obj.ToString();
                        logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "SupportedExchangeVersions ", version2k10));
                    }
                }
                if (!String.IsNullOrEmpty(version2k10))
                {
                    // This is a substring test on the returned text against the enum name, so a
                    // setting string containing "Exchange2013" selects Exchange2013, and any other
                    // text keeps Exchange2010_SP1.
                    if (version2k10.Contains(ExchangeVersion.Exchange2013.ToString()) )
                    {
                        version = ExchangeVersion.Exchange2013;
                    }

                }
            }
            catch (ServiceLocalException sex)
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "GetSuggestedExchangeVersion ServiceLocalException: " + sex.Message));
            }
            catch (ServiceRemoteException rex)
            {
                logger.Write(TraceEventType.Verbose, String.Concat(LOGTAG, "GetSuggestedExchangeVersion ServiceRemoteException: " + rex.Message));
            }

            // Local and remote service exceptions are swallowed here, so Start continues with the
            // default version.
            return version;
        }

        private bool RedirectionUrlValidationCallback(string redirectionUrl)
        {
            bool result = false;
            // The Uri constructor throws on a malformed string, and that exception is not caught
            // in this method.
            Uri redirectionUri = new Uri(redirectionUrl);

            // Accepts a redirection only over https; http and every other scheme are refused.
            if (redirectionUri.Scheme == "https")
            {
                result = true;
            }

            return result;
        }

        #endregion
    }
}
