/*
 * Turns call events into call-history records written through an ICallHistoryService, which by
 * default is an Exchange Web Services client. Initialize builds the localized label set. Enable
 * starts the service with the user's address and creates a CallHistoryWriter only when the service
 * is in service and configuration turns call history on. CreateConversationItem builds a subject
 * from the call direction and remote users, fills each remote user's contact fields, and queues
 * the item on the writer under an id; RemoveConversationItem withdraws that id. Initialize must
 * run before Enable, because Enable passes the labels built there to the service's Start.
 */
namespace LyncAddin
{
    using System;
    using System.Text;
    using Framework;
    using Galdevia.UCA.Logger;
    using Microsoft.Practices.ServiceLocation;
    using Galdevia.UCA.ExchangeWebServices;

    public class CallHistoryManager : ICallHistoryManager, IManageable
    {
        /// <summary>
        /// Prefix put in front of every log message this class writes.
        /// </summary>
        private const string LOGTAG = "CallHistoryManager: ";

        //dependency injection 
        private IContactManager contactManager;
        private IConfigurationDataManager configurationDataManager;
        private ILanguageManager languageManager;
		
		//variables and properties
		private CallHistoryWriter callHistoryWriter;
        /// <summary>
        /// Built once in Initialize and handed to the service in Enable; it is null until
        /// Initialize has run.
        /// </summary>
        private ICallHistoryLocalizedText callHistoryText; 

        private string emailAddress;

        /// <summary>
        /// Gate for CreateConversationItem, set true only inside Enable when the service is in
        /// service and call history is enabled in configuration.
        /// </summary>
        public bool IsCreateCallRecords { get; set; }
        public string DefaultCallHistoryFolder { get; private set; }
        /// <summary>
        /// Localized message describing why Enable failed; empty after a successful Enable or after
        /// Disable.
        /// </summary>
        public string CallHistoryErrorString { get; private set; }

        private ICallHistoryService webServices;

        /// <summary>
        /// Only takes the managers from the bootstrapper; no service is contacted until Enable.
        /// </summary>
        public CallHistoryManager(IBootstrapper bootstrapper)
        {
            contactManager = bootstrapper.ContactManager;
            configurationDataManager = bootstrapper.ConfigurationDataManager;
            languageManager = bootstrapper.LanguageManager;
        }

        public void Initialize()
        {
            // Create the logger
            ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
            logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Initialized");
            callHistoryText = CallHistoryText;
        }

        /// <summary>
        /// Resets the folder, error string and flag first, so a repeated call does not keep results
        /// from a previous one. A null or empty email falls back to the user's own contact address,
        /// and a null service to a new ExchangeWebServices, so tests can inject both. Returns the
        /// final value of IsCreateCallRecords.
        /// </summary>
        public bool Enable(string email, ICallHistoryService service)
        {
            DefaultCallHistoryFolder = string.Empty;
            CallHistoryErrorString = string.Empty;

            IsCreateCallRecords = false;

            try
            {
                //if not unit testing, use email address from contact manager.
                emailAddress = string.IsNullOrEmpty(email) ? contactManager.MyContact.Email : email;
                webServices = service == null ? new ExchangeWebServices(ServiceLocator.Current.GetInstance<ILogger>()) : service;
                webServices.Start(emailAddress, callHistoryText, configurationDataManager.IsWriteMissedCallsToInbox);
                DefaultCallHistoryFolder = webServices.DefaultCallHistoryFolderName;

                // Example: the service is in service but CallHistoryEnabled is false, so Enable
                // returns false with an empty error string and no writer is created.
                if (webServices.InService)
                {
                    IsCreateCallRecords = configurationDataManager.CallHistoryEnabled;
                    if (IsCreateCallRecords)
                    {
                        callHistoryWriter = new CallHistoryWriter(webServices, configurationDataManager.CallHistoryMaxQTime);
                    }
                }
                else
                {
                    CallHistoryErrorString = languageManager.GetDisplayText("String_CallHistoryGenericError");
                }

            }
            catch (ArgumentException)
            {
                CallHistoryErrorString = languageManager.GetDisplayText("String_CallHistoryGenericError");
            }
            catch (NoDefaultCallHistoryFolderException)
            {
                CallHistoryErrorString = languageManager.GetDisplayText("String_CallHistoryFolderNotFound");
            }
            catch (TemplateErrorException)
            {
                CallHistoryErrorString = languageManager.GetDisplayText("String_CallHistoryGenericError");
            }
            catch (ExchangeWebServicesException)
            {
                CallHistoryErrorString = languageManager.GetDisplayText("String_CallHistoryConnectionError");
            }

            // One log line covers both cases, a failure and call history being switched off.
            if (!IsCreateCallRecords)
            {
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Enable() Failed or Call History is not enabled in registry");
            }

            return IsCreateCallRecords;
        }

        public bool Enable()
        {
            // Production entry point: the contact manager's address and the default Exchange
            // service.
            return Enable(null, null);
        }

        public void CreateConversationItem(int id, ICallHistoryData ewsData)
        {
            // Get the logger
            ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
            logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "CreateConversationItem");

            // Returns without queueing when call history is off or there is no data.
            if (ewsData == null || !IsCreateCallRecords)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "data is null or CreateFlag is false");
                return;
            }

            // The subject is the direction text followed by each remote user's name or number, and
            // each of those is followed by a space.
            StringBuilder subject = new StringBuilder(CreateSubject(ewsData)); 
   
            if (ewsData.RemoteUsers != null)
            {
                foreach (ICallHistoryRemoteUser user in ewsData.RemoteUsers)
                {
                    GetRemoteUserContactData(user, subject);
                }
            }

            ewsData.Subject = subject.ToString();
            // The writer keeps the item under this id, so a later RemoveConversationItem with the
            // same id can withdraw it.
            callHistoryWriter.QueueWorkItem(id, ewsData);
        }

        public void RemoveConversationItem(int id)
        {
            ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
            logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "RemoveConversationItem");
            // Does nothing when Enable never created a writer or Disable has already dropped it.
            if (callHistoryWriter != null)
            {
                callHistoryWriter.RemoveWorkItem(id);
            }
        }

        private string CreateSubject(ICallHistoryData data)
        {
            // The direction is worked out even for a missed call, but a missed call returns the
            // missed-call text whatever Incoming says.
            string direction = ( data.Incoming ? languageManager.GetDisplayText("String_IncomingCallFrom") : languageManager.GetDisplayText("String_OutgoingCallTo") );

            if (data.Missed)
            {
                //missed calls are always incoming so leave out direction here
                return languageManager.GetDisplayText("String_MissedCallFrom");
            }
            return direction;
        }

        /// <summary>
        /// Fills the user's fields in place and appends text to the subject, with three outcomes:
        /// no address (nothing changes), an unresolved contact (the raw address is used), or a
        /// resolved contact (its details are used).
        /// </summary>
        private void GetRemoteUserContactData(ICallHistoryRemoteUser user, StringBuilder subject)
        {
            // The user's fields are left as they were and nothing is added to the subject.
            if (string.IsNullOrEmpty(user.FarEndAddress))
            {
                ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Far end address in Call History record is null or empty");
                return;
            }

            AddinURI uri = AddinURI.Create(user.FarEndAddress);
            IContact contact = contactManager.GetContact(uri);

            // When the contact cannot be resolved, the far-end address serves as both the dialable
            // number and the subject text.
            if (contact == null || contact.SipUri == null) 
            {
                user.SipURI = string.Empty;
                user.Email = string.Empty;
                user.CompanyName = string.Empty;
                user.DiallableNumber = user.FarEndAddress;
                //We are making a design decision here to use the phone number
                subject.Append(user.FarEndAddress).Append(" ");
                return;
            }

            user.SipURI = contact.SipUri.Uri;

            // A tel URI whose number begins with the unknown-number prefix is shown as the
            // lowercased localized "unknown" text instead of the contact's name.
            if (contact.SipUri.IsTel && ((Tel)contact.SipUri).DiallableNumber != null
                && ((Tel)contact.SipUri).DiallableNumber.StartsWith(Tel.UNKNOWNNUMBERTEL.DiallableNumber, StringComparison.OrdinalIgnoreCase))
            {
                user.Name = languageManager.GetDisplayText("String_Unknown").ToLower();
            }
            else
            {
                user.Name = contact.Name;
            }

            subject.Append(user.Name).Append(" ");

            if (!string.IsNullOrEmpty(contact.Email))
            {
                user.Email = contact.Email;
            }
            else
            {
                user.Email = string.Empty;
            }

            user.CompanyName = contact.CompanyName;
            
            // The contact's work number is preferred. Otherwise the far-end address is used,
            // unless it starts with "#", in which case the number is left empty.
            if (contact.WorkTelUri != null && contact.WorkTelUri.DiallableNumber != null)
            {
                user.DiallableNumber = contact.WorkTelUri.DiallableNumber;
            }
            else
            {
                user.DiallableNumber = (user.FarEndAddress.StartsWith("#", StringComparison.OrdinalIgnoreCase) ? string.Empty : user.FarEndAddress);
            }
        }

        /// <summary>
        /// The write timer is stopped before cleanup, and the writer reference is then dropped so
        /// later removals do nothing. webServices is used without a null check, so Enable must have
        /// run first. Always returns true.
        /// </summary>
        public bool Disable()
		{
		    ILogger logger = ServiceLocator.Current.GetInstance<ILogger>();
			logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Disable");
		    
		    if (callHistoryWriter != null)
		    {
		        callHistoryWriter.StopWriteTimer();
                callHistoryWriter.CleanUp();
                callHistoryWriter = null;
		    }

		    webServices.Stop();
		    CallHistoryErrorString = string.Empty;
		    IsCreateCallRecords = false;

		    return true;
        }

        /// <summary>
        /// Each read builds a new label object from six localized strings.
        /// </summary>
        private ICallHistoryLocalizedText CallHistoryText
        {
            get 
            {
                ICallHistoryLocalizedText text = new CallHistoryLocalizedText();

                text.NumberLabel = languageManager.GetDisplayText("String_CallHistoryNumberLabel");
                text.EmailLabel = languageManager.GetDisplayText("String_CallHistoryEmailLabel");
                text.ImLabel = languageManager.GetDisplayText("String_CallHistoryIMLabel");
                text.DurationLabel = languageManager.GetDisplayText("String_CallHistoryDurationLabel");
                text.StartTimeLabel = languageManager.GetDisplayText("String_CallHistoryStartTimeLabel");
                text.MissedLabel = languageManager.GetDisplayText("String_CallHistoryMissedLabel");

                return text;
            }
        }

    }
}
