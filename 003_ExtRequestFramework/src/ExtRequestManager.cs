/*
 * Turns external launch requests raised by the URI handler into audio calls, video calls and
 * instant-message conversations. Initialize registers the install path with the handler and
 * subscribes three event handlers. Enable then starts the handler for the NONE, CALL and MESSAGE
 * verbs, unless the active provider is of type iporest. Disable unsubscribes, shuts the handler
 * down and drops the manager references taken from the bootstrapper. Call requests are checked for
 * a tel: or sip: scheme, split at the first comma into a number and a DTMF string, resolved to a
 * contact and passed to the conversation manager. Message requests resolve each participant to a
 * contact and start one IM conversation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using URIHandler = Galdevia.UCA.URIHandler.URIHandler;

using Galdevia.UCA.Logger;
using Framework;

using Microsoft.Practices.ServiceLocation;

namespace ExtRequestFramework
{
    public class ExtRequestManager : IExtRequestManager, IManageable
    {
        #region Properties
        /// <summary>
        /// Prefix for log messages; several messages write the same text inline instead of using
        /// this field.
        /// </summary>
        private static string LOGTAG = "ExtRequestManager: ";
        private IConversationManager myConversationManager;
        private IContactManager myContactManager;
        private PreferredDeviceManager myPreferredDeviceManager;

        /// <summary>
        /// Created with each instance; Initialize, Enable, HandleURL and Shutdown all work on this
        /// single handler.
        /// </summary>
        Galdevia.UCA.URIHandler.URIHandler uriHandler = new Galdevia.UCA.URIHandler.URIHandler();
        IConfigurationDataManager myConfigurationDataManager = null;
        #endregion
        /// <summary>
        /// Takes the managers from the bootstrapper. They stay in use until Disable sets them to
        /// null, so requests must not be handled after Disable.
        /// </summary>
        public ExtRequestManager(IBootstrapper bootstrapper)
        {
            myConversationManager = bootstrapper.ConversationManager;
            myContactManager = bootstrapper.ContactManager;
            myConfigurationDataManager = bootstrapper.ConfigurationDataManager;
            myPreferredDeviceManager = bootstrapper.PreferredDeviceManager;
        }

        #region IManageable implementation
        public bool Enable()
        {
            // When the active provider is iporest, the handler is never started, yet true is
            // returned, so the caller treats the manager as enabled.
            if (IPOREST_DisableExtRequest())
            {
                return true;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "ExtRequestManager: Enabling");
            // Start the URI handler
            if (null != uriHandler)
            {
                Galdevia.UCA.URIHandler.URIHandlerVerbType[] verbs = { Galdevia.UCA.URIHandler.URIHandlerVerbType.NONE, Galdevia.UCA.URIHandler.URIHandlerVerbType.CALL, Galdevia.UCA.URIHandler.URIHandlerVerbType.MESSAGE };
                bool pop = false;
                // Events raised after Start reach this class only if Initialize has already
                // subscribed the handlers.
                uriHandler.Start(verbs, pop);
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "ExtRequestManager: URIHandler started");
                return true;
            }
            return false;
        }

        public bool Disable()
        {
            // The finally block clears the manager references even if logging or Shutdown throws.
            // Disable reports true in every case.
            try
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "ExtRequestManager: Disabling");
                if (null != uriHandler)
                {
                    Shutdown();
                }
            }
            finally
            {
                myConversationManager = null;
                myContactManager = null;
                myConfigurationDataManager = null;
                myPreferredDeviceManager = null;
            }

            return true;
        }

        public void Initialize()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "ExtRequestManager: Initializing");
            // Without an install path, the handler is neither registered nor subscribed, so call
            // and message events are not received here. Initialize still logs that it initialized.
            string installationPath = Utilities.GetInstallationPath();
            if(installationPath != null)
            {
                // The registration is written only when the handler reports that this install path
                // is not already current.
                if (!uriHandler.IsCurrentGaldeviaFlareURIHandler(installationPath))
                {
                    uriHandler.SetCurrentGaldeviaFlareURIHandler(installationPath, Utilities.GetProcName());
                }
                // These subscriptions are the only route from the handler's events into the
                // private request methods; Shutdown removes the same three.
                uriHandler.LogRequestFromURIHandler += new EventHandler<Galdevia.UCA.URIHandler.URIHandlerLogEventArgs>(uriHandler_LogRequestFromURIHandler);
                uriHandler.CallRequestFromURI += new EventHandler<Galdevia.UCA.URIHandler.URIHandlerCallEventArgs>(uriHandler_CallRequestFromURI);
                uriHandler.MessageRequestFromURI += new EventHandler<Galdevia.UCA.URIHandler.URIHandlerMessageEventArgs>(uriHandller_MessageRequestFromURI);
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Error, "ExtRequestManager: Application install path not found");
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "ExtRequestManager: Initialized");
        }
        #endregion IManageable implementation

        #region Private Functions
        /// <summary>
        /// This event is triggered when app is launched with a voice call LaunchURI.
        /// This function processes the called party number from the request string. 
        /// The function also checks for any attached context information and initiates the call.
        /// </summary>
        /// <param name="sender">Sender of the event </param>
        /// <param name="e">URIHandlerCallEventArgs containing called party and any attached contextData </param>
        void uriHandler_CallRequestFromURI(object sender, Galdevia.UCA.URIHandler.URIHandlerCallEventArgs e)
        {
            // A missing URI ends the request with an Information log. Any other scheme is rejected
            // with an Error log. StartsWith is case-sensitive, so TEL:123 is refused.
            if (string.IsNullOrEmpty(e.Uri))
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "ExtRequestManager: No number in url ");
                return;
            }

            if (!e.Uri.StartsWith("tel:") && !e.Uri.StartsWith("sip:"))
            {
              ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Error, "ExtRequestManager: Uri scheme not supported");
              return;
            }
            // Context is forwarded only when non-empty; otherwise the empty string is passed on.
            string contextData = string.Empty;

            if (!string.IsNullOrEmpty(e.Context))
            {
                contextData = e.Context;
            }

            // HideDtmf masks everything after the first comma, so conference digits never reach
            // the log.
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "ExtRequestManager: Calling Mode:" + e.CallingMode + " Called party:" + HideDtmf(e.Uri) + " Context Data:" + contextData);
            // Only audio and video modes act. Any other calling mode logs and returns without
            // placing a call.
            if (e.CallingMode == Galdevia.UCA.URIHandler.URIHandlerCallingModeType.CALLING_MODE_AUDIO_CALL)
            {
             string callUri = e.Uri;
             if (callUri.StartsWith("tel:"))
             {
               // Example: for tel:5551234,9876, the comma is at index 11. callNumber becomes
               // tel:5551234, keeping its scheme, and password becomes 9876.
               int commaIndex = callUri.IndexOf(',');
               if(commaIndex == -1)
               {
                 if (string.IsNullOrEmpty(callUri))
                 {
                   ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "ExtRequestManager: no number in url ");
                   return;
                 }
                 MakeCall(callUri, null, contextData);
                 ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "ExtRequestManager: callAttempt with: " + callUri);
               }
               else
               {
                 string callNumber = callUri.Substring(0,commaIndex);
                 if (string.IsNullOrEmpty(callNumber))
                 {
                   ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "ExtRequestManager: no number in url ");
                   return;
                 }
                 string password = callUri.Substring(commaIndex + 1);
                 // A trailing comma with nothing after it, as in tel:5551234, places a plain call
                 // with no DTMF string.
                 if (string.IsNullOrEmpty(password))
                 {
                   MakeCall(callNumber, null,contextData);
                   ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "ExtRequestManager: callAttempt with:" + callNumber);
                 }
                 else
                 {
                   MakeCall(callNumber, password,contextData);
                   // The digits are kept out of the log even though they are passed to MakeCall.
                   ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, "ExtRequestManager: conferenceCallAttempt with:" + callNumber + " dtmf:<hidden>");
                 }
               }
             }
             else
             {
               // A sip: URI is passed whole, commas included, with no DTMF string.
               MakeCall(e.Uri, null, contextData);
             }
            }
            else if (e.CallingMode == Galdevia.UCA.URIHandler.URIHandlerCallingModeType.CALLING_MODE_VIDEO_CALL)
            {
                // Video calls skip the comma split, so the whole URI, scheme included, is resolved
                // as one contact.
                AddinURI uri = AddinURI.Create(e.Uri);
                HandleVideoCall(uri, contextData);
            }

        }

        /// <summary>
        /// This event is triggered when app is launched with a IM LaunchURI.
        /// This function processes list of attendee ids which are to be included in the conference that gets started. 
        /// The function also checks for any attached context information and initiates the IM conversation.
        /// </summary>
        /// <param name="sender">Sender of the event </param>
        /// <param name="e">URIHandlerMessageEventArgs containing participants and any attached contextData </param>
        void uriHandller_MessageRequestFromURI(object sender, Galdevia.UCA.URIHandler.URIHandlerMessageEventArgs e)
        {
            // The IM modality marker always comes first, and the caller's context is appended with
            // no separator. For example, context X=1 gives AutomationModalities=InstantMessageX=1.
            string contextData = "AutomationModalities=InstantMessage";
            if (!string.IsNullOrEmpty(e.Context))
            {
                contextData += e.Context;
            }

            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "ExtRequestManager: Context Data:" + contextData);
            
            IList<string> imContacts = e.Participants;
            ContactDictionary contactList = new ContactDictionary();
            IContact contact = null;
            int numberOfContacts = 0;
            // Participants that resolve to no contact, or to a SipUri already collected, are
            // skipped. Keying by SipUri stops two URIs for the same contact from adding it twice.
            foreach (var imAttendee in imContacts)
            {
                contact = myContactManager.GetContact(AddinURI.Create(imAttendee));
                if (null != contact && !contactList.ContainsKey(contact.SipUri))
                {
                    contactList.Add(contact.SipUri, contact);
                    numberOfContacts++;
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + imAttendee + " Added for IM conversation");
                }
                else
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "ExtRequestManager: Contact details not found or contact already added for: " + imAttendee);
                }
            }
            // If no participant resolves, no conversation is started and only the Verbose logs
            // record it.
            if (numberOfContacts > 0)
            {
                myConversationManager.StartIMConversation(contactList, contextData);
            }
        }


        /// <summary>
        /// This event is triggered when the URI handler logs any message.
        /// This function forwards the message to the application logger with the matching severity. 
        /// </summary>
        /// <param name="sender">Sender of the event </param>
        /// <param name="e">URIHandlerLogEventArgs containing the log type and message </param>
        void uriHandler_LogRequestFromURIHandler(object sender, Galdevia.UCA.URIHandler.URIHandlerLogEventArgs e)
        {
            // LOG_WARN maps to Warning, LOG_ERROR to Error and LOG_INFO to Information; any other
            // type is dropped silently.
            switch (e.LogType)
            {
                case Galdevia.UCA.URIHandler.URIHandlerLogMessageType.LOG_WARN:
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Warning, LOGTAG + e.Message);
                    break;
                case Galdevia.UCA.URIHandler.URIHandlerLogMessageType.LOG_ERROR:
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Error, LOGTAG + e.Message);
                    break;
                case Galdevia.UCA.URIHandler.URIHandlerLogMessageType.LOG_INFO:
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + e.Message);
                    break;
                default:
                    break;
            }
        }

        #endregion Private Functions

        #region IExtRequestManager Members
        public void NotifyConnect(string sessionId, Tel called)
        {
            return;
        }

        public void NotifyDisconnect(string sessionId, Tel called)
        {
            return;
        }

        /// <summary>
        /// This function looks up the contact for the call number, attaches the optional DTMF string
        /// (for example a conference password) and initiates an audio call.
        /// </summary>
        /// <param name="callNum">Number to call</param>
        /// <param name="password">Optional DTMF string sent after the call is connected</param>
        /// <param name="contextData">contextData for the call </param>
        public void MakeCall(string callNum, string password, string contextData = "")
        {
            // The number keeps its tel: or sip: prefix. The same AddinURI is used both for the
            // contact lookup and for GetDeviceTypeByNumber, which picks the device type to dial.
            AddinURI uri = AddinURI.Create(callNum);

            ContactDictionary contactList = new ContactDictionary();
            IContact contact = null;

            contact = myContactManager.GetContact(uri);
            if (null != contact)
            {
                // The DTMF string is stored on the contact object before dialing; password may be
                // null and is assigned as is.
                contact.DTMFString = password;
                contactList.Add(contact.SipUri, contact);
                // The third argument is false here and true in HandleVideoCall; apart from the
                // DTMF string, this is the only difference between the audio and video paths.
                myConversationManager.MakeCallFromContactCard(contactList, contact.GetDeviceTypeByNumber(uri),false, contextData);
            }
            else
            {
                // An unknown number only logs at Verbose level; the calling code still logs a call
                // attempt afterwards.
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "ExtRequestManager: Cannot initiate call");
            }
        }

        private void HandleVideoCall(AddinURI uri, string contextData)
        {
            ContactDictionary contactList = new ContactDictionary();
            IContact contact = null;
            contact = myContactManager.GetContact(uri);
            if (null != contact)
            {
                contactList.Add(contact.SipUri, contact);
                myConversationManager.MakeCallFromContactCard(contactList, contact.GetDeviceTypeByNumber(uri), true, contextData);
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "ExtRequestManager: Cannot initiate call");
            }
        }

        public static bool IsSupportedURL(string url)
        {
            return Galdevia.UCA.URIHandler.URIHandler.IsHandledURI(url);
        }

        /// <summary>
        /// The array is copied into a list for ProcessURIArgs; a null array makes the List
        /// constructor throw ArgumentNullException.
        /// </summary>
        public void HandleURL(string[] url)
        {
            uriHandler.ProcessURIArgs(new List<string>(url));
        }

        /// <summary>
        /// This function handles a call request for a participant URI from within the addin
        /// (a conversation that had to be ended is placed again as an audio call).
        /// The URI is processed the same way as the called party of a voice call LaunchURI.
        /// </summary>
        /// <param name="callData">tel: or sip: URI of the party to call; a tel: URI may carry ",digits" sent once connected</param>
        public void HandleTelURIRequest(string callData)
        {
            // The request is logged with digits after the first comma masked.
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "HandleTelURIRequest: " + HideDtmf(callData));
            // Reuses the launch path with audio mode and empty context, so the scheme check and
            // comma split apply here too. Because the method is called directly, this works even
            // when Initialize did not subscribe the events.
            uriHandler_CallRequestFromURI(this, new Galdevia.UCA.URIHandler.URIHandlerCallEventArgs(callData, Galdevia.UCA.URIHandler.URIHandlerCallingModeType.CALLING_MODE_AUDIO_CALL, string.Empty));
        }

        /// <summary>
        /// Example: tel:5551234,9876 becomes tel:5551234,&lt;hidden&gt;. A URI without a comma, or
        /// null, comes back unchanged.
        /// </summary>
        private static string HideDtmf(string uri)
        {
            if (uri == null)
            {
                return uri;
            }
            int commaIndex = uri.IndexOf(',');
            return commaIndex == -1 ? uri : uri.Substring(0, commaIndex) + ",<hidden>";
        }

        public void Shutdown()
        {
            if (null != uriHandler)
            {
                // Removing a new delegate works because delegates compare equal by target and
                // method, so these lines undo the subscriptions from Initialize. Removing a
                // delegate that was never added has no effect.
                uriHandler.LogRequestFromURIHandler -= new EventHandler<Galdevia.UCA.URIHandler.URIHandlerLogEventArgs>(uriHandler_LogRequestFromURIHandler);
                uriHandler.CallRequestFromURI -= new EventHandler<Galdevia.UCA.URIHandler.URIHandlerCallEventArgs>(uriHandler_CallRequestFromURI);
                uriHandler.MessageRequestFromURI -= new EventHandler<Galdevia.UCA.URIHandler.URIHandlerMessageEventArgs>(uriHandller_MessageRequestFromURI);
                uriHandler.ShutDown();
            }
        }
        #endregion IExtRequestManager Members

        /// <summary>
        /// This function checks if iporest extrequest should be enabled
        /// </summary>
        /// <returns>returns value indicating whether to disable or enable extrequest</returns>
        private bool IPOREST_DisableExtRequest()
        {
        // Compares the active provider's type with the type registered under iporest; a true
        // result makes Enable skip starting the handler.
        if (myPreferredDeviceManager.ActiveProvider.GetProviderType().Equals(ProviderType.GetProviderType("iporest")))
        {
          return true;
        }
        return false;
      }
    }

}
