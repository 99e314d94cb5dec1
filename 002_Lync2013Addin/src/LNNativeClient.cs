/*
 * Wraps the Lync client SDK for the add-in: identity and phone lookups, contact lookup and search,
 * opening IM conversation windows, and tracking the client's sign-in state. Most calls go through
 * GetClient, which turns a null client into an AddinException. The contact, conversation and
 * state-check members catch failures, log them and return null or false. Client_StateChanged runs
 * only after SubscribeToLifeCycleEvents attaches it; it reports sign-in and sign-out to the
 * bootstrapper's LyncClientManager. It also keeps the time of the last SigningOut to decide
 * whether a quick sign-in after it should trigger the sign-out handling.
 */
using System;
using System.Diagnostics;
using Galdevia.UCA.Logger;
using Framework;
using LyncAddin;
using LyncAddin.LyncNativeInterfaces;
// using LyncAddin.NativeAPI; (NativeAPI is a static class; it is named in full where used)
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Extensibility;
using Microsoft.Lync.Model.Group;
using Microsoft.Practices.ServiceLocation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Lync2013Addin
{
    public class LNNativeClient : ILNativeClient
    {
        private const string LOGTAG = "LNNativeClient: ";
        /// <summary>
        /// This is the upper bound for the polling wait in ObtainNativeContactBySearch; the loop
        /// checks every 100 ms, so a search gets about 40 checks at most.
        /// </summary>
        private const int MaxContactLookupTime = 4; // seconds

        private IBootstrapper myBootstrapper;
        /// <summary>
        /// These two flags make ClientIsRunning log each not-running cause only the first time it
        /// occurs for this instance.
        /// </summary>
        private bool clientNotFoundExceptionLogged = false;
        private bool ClientNotStartedByUserExceptionLogged = false;
		/// <summary>
		/// Holds the ticks of the last SigningOut state; until one arrives, it holds the
		/// construction time.
		/// </summary>
		private long signedOutTicks = DateTime.Now.Ticks;
        /// <summary>
        /// This threshold is in DateTime ticks of 100 ns each, so 1,000,000 ticks is 0.1 second
        /// between SigningOut and the SigningIn that follows it.
        /// </summary>
        private long TickDiffStd = 1000000;
       
        public LNNativeClient(IBootstrapper bootstrapper)
        {
            myBootstrapper = bootstrapper;
        }

        #region private methods

        /// <summary>
        /// Any exception from LyncClient.GetClient passes through unchanged, and a null result
        /// becomes AddinException, so callers never receive a null client.
        /// </summary>
        private LyncClient GetClient()
        {
            LyncClient client = LyncClient.GetClient(false);
            if (client != null)
            {
                return client;
            }

            throw new AddinException("No Client available");
        }

        #endregion

        #region protocol methods

        public string Uri
        {
            get { return GetClient().Uri; }
        }

        public String GetSelfWorkPhone
        {
            get
            {
                // There is no catch here: AddinException and SDK errors reach the caller.
                return GetClient().Self.GetPhone(ContactEndpointType.WorkPhone).Endpoint.Uri;
            }
        }

        public String GetSelfURI
        {
            get
            {
                return GetClient().Self.Contact.Uri;
            }
        }

        public void UnSubscribeToContactChangeEvents() {

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Unsubscribe to contact change events.");
            try
            {
                // Walks every contact of every group; the first failure ends the walk and is only
                // logged, so the contacts after it are left as they were.
                foreach (Group group in GetClient().ContactManager.Groups)
                {
                    foreach (Contact contact in group)
                    {
                        NativeAPI.ContactUtils.UnSubscribeToContactChangeEvents(new LNContact(contact));
                    }
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Unable to unsubscribe to contact change events - likely because Lync no longer available.");
            }	       
        }

        public void SubscribeToLifeCycleEvents()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "SubscribeToLifeCycleEvents");
            // GetClient throws if Lync isn't available; attaching twice would make each state
            // change call the handler twice.
            GetClient().StateChanged += Client_StateChanged;
        }

        public void UnSubscribeToLifeCycleEvents()
        {
            // This also throws through GetClient when no client is available.
            GetClient().StateChanged -= Client_StateChanged;
        }

        private void Client_StateChanged(object sender, ClientStateChangedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "myCommunicator_StateChanged oldState=" + e.OldState + " newState=" + e.NewState);

            switch (e.NewState)
            {
                // A completed sign-out and a shutdown both lead to the same manager call.
                case ClientState.SignedOut:
                case ClientState.ShuttingDown:
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleClientSignedOut : new state event = " + e.ToString());
                    ((LyncClientManager)myBootstrapper.ClientManager).HandleClientSignedOutEvent();
                    break;
                
				
				case ClientState.SigningIn:
                    // Only a sign-in that directly follows SigningOut is examined; SigningIn from
                    // any other state falls through to break with no action.
                    if ((e.OldState == ClientState.SigningOut) && (e.NewState == ClientState.SigningIn))
                    {
					DateTime t0 = DateTime.Now;
					long diffcount  = t0.Ticks - signedOutTicks;
					ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleClientSignedOutingErr : diffcount=" + diffcount.ToString() + ", StatusCode=" + e.StatusCode);
                    // Example: SigningOut at tick T and SigningIn at T + 500,000 (0.05 s) give a
                    // diffcount of 500,000, which is not above 1,000,000, so RestartSkipped is
                    // reported; at T + 2,000,000 (0.2 s) the sign-out handling runs instead.
                    if (e.StatusCode == -2131885891) // sessionBeRoamed
                    {
                        if (diffcount > TickDiffStd)
                        {   
							ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleClientSignedOuting : restarting");
                            ((LyncClientManager)myBootstrapper.ClientManager).HandleClientSignedOutEvent();
                        }
                        else
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleClientSignedOuting : skipping restart");
							((LyncClientManager)myBootstrapper.ClientManager).RestartSkipped();
                        }
                    }
                    else if (e.StatusCode == -2134376411) //resumeParticipationFailed
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Lync Client: Recover from suspended mode.");
                        ((LyncClientManager)myBootstrapper.ClientManager).RestartSkipped();
                        // When no preferred device provider is active, only RestartSkipped is
                        // reported.
                        if(myBootstrapper.PreferredDeviceManager.ActiveProvider != null)
                        {
                            myBootstrapper.PreferredDeviceManager.ActiveProvider.handleRecoverFromSuspendMode();
                        }
                        
                    }
                    else 
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleClientSignedOuting : new state event = " + e.ToString());
                        ((LyncClientManager)myBootstrapper.ClientManager).HandleClientSignedOutEvent();
                    }
                    }
                    break;

                case ClientState.SignedIn:
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Lync Client: Signed in.");
                        ((LyncClientManager)myBootstrapper.ClientManager).ClientSignedIn();
                    }
                    break;

                case ClientState.SigningOut:
                    // Only the time is recorded here, for the SigningIn case above.
                    signedOutTicks = DateTime.Now.Ticks;
                    break;
                default:
                    break;

            }
        }

        public bool ClientIsSignedIn
        {
            get
            {
                // Only SignedIn counts here; SigningIn returns false, unlike in IsClientSignBack.
                ClientState currentState = GetClient().State;
                return (currentState == ClientState.SignedIn);
            }
        }
       
        public bool ClientIsRunning
        {
            get
            {
                try
                {
                    // The returned client is not inspected, so any call that doesn't throw counts
                    // as running.
                    LyncClient.GetClient(false);

                    return true;
                }
                catch (ClientNotFoundException)
                {
                    if (!clientNotFoundExceptionLogged)
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "IsClientRunning: Client not found!");
                        clientNotFoundExceptionLogged = true;
                    }

                    return false;
                }
                catch (NotStartedByUserException)
                {
                    if (!ClientNotStartedByUserExceptionLogged)
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "IsClientRunning: not started by user!");
                        ClientNotStartedByUserExceptionLogged = true;
                    }

                    return false;
                }
                catch (COMException cex)
                {
                    // ErrorCode is a signed HRESULT; casting it to uint lets it be compared with
                    // the unsigned values below.
                    uint exceptionCode = (uint)cex.ErrorCode;
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "IsClientRunning: got COM Exception !");
                    /*
                    * CO_S_NOTALLINTERFACES (2147500037)
                    * RPC_E_DISCONNECTED (2147746065)
                    * REGDB_E_READREGDB (2148007941)
                    */
                    if ((exceptionCode == 2147500037) ||
                        (exceptionCode == 2147746065) ||
                        (exceptionCode == 2148007941))
                    {
                        // For these three codes the client's COM object is released; every COM
                        // error still reports not running.
                        ReleaseInstance();
                    }
                    return false;
                }
                catch (LyncClientException)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "IsClientRunning: Lync Client cannot be detected. Possible reasons might be Lync Client is not running or has corrupt installation.!");
                    // Unlike the other cases, this one is logged every time and rethrown to the
                    // caller.
                    throw;
                }
                catch (System.IO.FileNotFoundException)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "IsClientRunning: Lync Client may be too old; some required files may missing !");
                    return false;
                }
            }
        }

        public void ReleaseInstance()
        {
            try
            {
                // GetClient is called again here, so if no client can be obtained, the exception
                // is only logged.
                Marshal.ReleaseComObject(GetClient());
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                    LOGTAG + "release communicator instance failed: " + e.Message);
            }
        }		
        #endregion

        #region phone methods

        public Tel GetMyPhoneNumber(PhoneNumberType type)
        {
            if (string.IsNullOrEmpty(type.ToString()))
            {
                return Tel.EMPTY;
            }
            Tel tel;
            try
            {
                // Matches the lower-cased name of type; each case wraps the self contact's phone
                // endpoint URI in a TelURI, and any other name yields Tel.EMPTY.
                switch (type.ToString().ToLower())
                {
                    case "work":
                        tel = new TelURI(GetClient().Self.GetPhone(ContactEndpointType.WorkPhone).Endpoint.Uri);
                        break;
                    case "home":
                        tel = new TelURI(GetClient().Self.GetPhone(ContactEndpointType.HomePhone).Endpoint.Uri);
                        break;
                    case "mobile":
                        tel = new TelURI(GetClient().Self.GetPhone(ContactEndpointType.MobilePhone).Endpoint.Uri);
                        break;
                    case "other":
                        tel = new TelURI(GetClient().Self.GetPhone(ContactEndpointType.OtherPhone).Endpoint.Uri);
                        break;
                    case "voicemail":
                        tel = new TelURI(GetClient().Self.GetPhone(ContactEndpointType.VoiceMail).Endpoint.Uri);
                        break;
                    default:
                        tel = Tel.EMPTY;
                        break;
                }
            }
            catch (ItemNotFoundException)
            {
                tel = Tel.EMPTY;
            }
            return tel;
        }

        #endregion 

        #region conversation methods

        /// <summary>
        /// Uses LyncClient to instantiate an underlying Conversation.
        /// Instantiating a "native" Conversation.
        /// </summary>
        /// <param name="contactUri"></param>
        /// <param name="con"></param>
        public void CreateConversationWindow(AddinURI contactUri, IConversation con)
        {
            // The conversation is started with exactly one participant, the given URI.
            string[] participantArray = { contactUri.Uri };

            ConversationWindow conversationWindow;
            try
            {
                // Calling EndStartConversation directly on BeginStartConversation's result blocks
                // the calling thread until the SDK finishes starting the IM conversation.
                conversationWindow = LyncClient.GetAutomation().EndStartConversation(
                    LyncClient.GetAutomation().BeginStartConversation(
                        AutomationModalities.InstantMessage, participantArray, null, null, null));

                // When con is null, the window is opened but not linked to any add-in
                // conversation; a non-null con is cast to LyncAddinConversation.
                if (con != null)
                {
                    ((LyncAddinConversation)con).NativeConversationWindow = new LNConversationWindow(conversationWindow);
                    ((LyncAddinConversation)con).NativeConversation = new LNConversation(conversationWindow.Conversation);
                }

            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception e1)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, e1, LOGTAG + "Could not create native conversation window: ");

                if (con != null)
                    ((LyncAddinConversation)con).CreateConversationWindowFailCleanup(false);

                // The popup is posted to the application's UI dispatcher at Send priority, so it
                // runs on the UI thread whatever thread the failure was caught on.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowMakeCallFailedWindow();
                }), DispatcherPriority.Send);
               
            }
        }
        
         private void ShowMakeCallFailedWindow()
        {
            // Does nothing if the bootstrapper, its language manager or its popup manager is
            // missing; the message text is looked up by key.
            if ((null != myBootstrapper) && (null != myBootstrapper.LanguageManager) && (null != myBootstrapper.PopupManager))
            {
                myBootstrapper.PopupManager.ShowErrorMsg(Application.Current.MainWindow, myBootstrapper.LanguageManager.GetDisplayText("String_MakeCallFailed"));
            }
        }

        #endregion

        #region create native Contact object

        public ILContact GetContactByUri(string uri)
        {
            try
            {
                // Any failure, including a missing client, is logged and turned into null, so
                // callers must check for null.
                return new LNContact(GetClient().ContactManager.GetContactByUri(uri));
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, LOGTAG + "ObtainNativeContact ");
                return null;
            }
        }

        public ILContact NativeContactSearch(object searcValue, string searchField)
        {
            // An AddinURI leads to a direct URI lookup and a string to the address-list search;
            // any other type, or null, returns null.
            if (searcValue is AddinURI)
            {
                AddinURI contact = searcValue as AddinURI;
                return GetContactByUri(contact.Uri);
            }
            else if (searcValue is string)
            {
                string name = searcValue as string;

                // A value with every bit set is the default; only the exact text DisplayName,
                // compared case-sensitively by Equals, narrows the search to that one field.
                SearchFields searchFields = unchecked((SearchFields)(-1));

                // since 2014, there are more search field options in Lync sdk.
                // here we use most basic search filed.
                if (searchField.Equals("DisplayName"))
                    searchFields = SearchFields.DisplayName;

                return ObtainNativeContactBySearch(name, searchFields);
            }

            return null;
        }

        private ILContact ObtainNativeContactBySearch(String searchValue, SearchFields searchField)
        {
            // The search runs only after the global address list provider reports SyncSucceeded;
            // otherwise the status is logged and null is returned.
            if (GetClient().ContactManager.GetSearchProviderStatus(SearchProviders.GlobalAddressList) == SearchProviderStatusType.SyncSucceeded)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "ObtainNativeContactBySearch. Start searching " + searchValue + " through lync in field " + searchField);

                // At most 10 results are requested, and the search text itself is passed as the
                // async state, which is read back after completion.
                IAsyncResult asyncResult = GetClient().ContactManager.BeginSearch(
                                searchValue, 
                                SearchProviders.GlobalAddressList, 
                                searchField, 
                                SearchOptions.IncludeContactsWithoutSipOrTelUri, 
                                10, 
                                null, 
                                searchValue);

                DateTime start = DateTime.Now;
                // Waits in 100 ms sleeps on the calling thread for up to MaxContactLookupTime
                // seconds; if the search hasn't finished by then, null is returned and EndSearch
                // is never called.
                while ((DateTime.Now - start).TotalSeconds < MaxContactLookupTime && !asyncResult.IsCompleted)
                {
                    Thread.Sleep(100);
                }
                if (asyncResult.IsCompleted)
                {        
                
                    SearchResults searchResults = GetClient().ContactManager.EndSearch(asyncResult);
                            string originalSearchText = asyncResult.AsyncState as string;

                            if (searchResults != null && searchResults.Contacts != null && searchResults.Contacts.Count > 0)
                            {
                                // The first contact whose display name equals the search text
                                // exactly and case-sensitively is returned; near-matches are
                                // skipped, and with no exact match the method returns null.
                                foreach (Contact contact in searchResults.Contacts)
                                {

                                    // The search may be cut off by the maximum of 10 results.
                                    string contactDisplay = contact.GetContactInformation(ContactInformationType.DisplayName) as string;

                                    // this idea is to get exact match name contact
                                    // from the result of lync sdk fuzzy search.
                                    if (originalSearchText.Equals(searchValue) &&
                                        contactDisplay.Equals(originalSearchText))
                                    {
                                        return new LNContact(contact);
                                    }

                                }
                            }
                    
                }
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "ObtainNativeContactBySearch did not execute due to provider not ready. Provider state: " + GetClient().ContactManager.GetSearchProviderStatus(SearchProviders.GlobalAddressList));
            }
            return null;
        }

        public bool IsClientSignBack
        {
            get
            {
                try
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "communicator status " + GetClient().State);

                    // SigningIn counts as signed back as well as SignedIn; every other state, and
                    // any exception other than OutOfMemoryException, yields false.
                    switch (GetClient().State)
                    {
                        case ClientState.SigningIn:
                        case ClientState.SignedIn:
                            return true;
                        case ClientState.Invalid:
                        case ClientState.Uninitialized:
                        case ClientState.SignedOut:
                        case ClientState.SigningOut:
                        case ClientState.ShuttingDown:
                            return false;
                        default:
                            return false;
                    }
                }    
                catch (OutOfMemoryException) { throw; }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                        LOGTAG + "Check communicator status failed: " + e.Message);
                    return false;
                }
            }
        }
        
        #endregion  
    }
}
