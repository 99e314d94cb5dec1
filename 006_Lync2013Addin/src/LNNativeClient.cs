using Galdevia.UCA.Logger;
using Framework;
using LyncAddin;
using LyncAddin.LyncNativeInterfaces;
using LyncAddin.NativeAPI;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Extensibility;
using Microsoft.Lync.Model.Group;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace Lync2013Addin
{
    /// <summary>
    /// this class provides native interface . all communication to from 
    /// plugin to Lync client should go through this class. 
    ///  
    /// </summary>
    public class LNNativeClient : ILNativeClient
    {
        private const string LOGTAG = "LNNativeClient: ";
        private const int MaxContactLookupTime = 4;

        IBootstrapper myBootstrapper;

        private bool clientNotFoundExceptionLogged = false; //  2  error messages are logged: once for each type of exception
        private bool ClientNotStartedByUserExceptionLogged = false;
        private long signedOutTicks = DateTime.Now.Ticks;
        private long TickDiffStd = 1000000;

        public LNNativeClient(IBootstrapper bootstrapper)
        {
            this.myBootstrapper = bootstrapper;
        }

        private LyncClient GetClient()
        {
            LyncClient client = null;

            client = Microsoft.Lync.Model.LyncClient.GetClient(false);

            if (client != null)
            {
                return client;
            }
            else
            {
                throw new AddinException("No Client available");
            }
        }

        #region Current client related methods

        public string Uri
        {
            get 
            {
                return this.GetClient().Uri;
            }
        }

        public string GetSelfWorkPhone
        {
            get
            {
                return GetClient().Self.GetPhone(ContactEndpointType.WorkPhone).Endpoint.Uri;
            }
        }

        public string GetSelfURI
        {
            get
            {
                return GetClient().Self.Contact.Uri;
            }
        }

        #endregion Current client related methods

        /// <summary>
        /// Unsubscribe to contact's change events
        /// </summary>
        public void UnSubscribeToContactChangeEvents()
        {
            // loop over all known contacts in the Communicator client, remove eventhandler
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Unsubscribe to contact change events.");
            try
            {
                foreach (Group group in GetClient().ContactManager.Groups)
                {
                    foreach (Contact contact in group)
                    {
                        ContactUtils.UnSubscribeToContactChangeEvents(new LNContact(contact));
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                // if shutting doen client due to sign out - or errors - we may have lost the communicator instance
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Unable to unsubscribe to contact change events - likely because Lync no longer available.");
            }
        }

        public void SubscribeToLifeCycleEvents()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "SubscribeToLifeCycleEvents");
            // Asynchronous operations are considered complete before the 
            // final state transition has finished. States involved in 
            // asynchronous operations include: SigningIn, SigningOut, and ShuttingDown.
            //
            // Register for the client StateChanged event so that you can track 
            // asynchronous state transitions.
            GetClient().StateChanged += new EventHandler<Microsoft.Lync.Model.ClientStateChangedEventArgs>(Client_StateChanged);
        }

        public void UnSubscribeToLifeCycleEvents()
        {
            GetClient().StateChanged -= new EventHandler<Microsoft.Lync.Model.ClientStateChangedEventArgs>(Client_StateChanged);
        }

        
        /// <summary>
        /// Displays Communicator state transitions 
        /// </summary>
        /// <param name="sender">object that raised the event</param>
        /// <param name="e">the event Communicator event</param>
        private void Client_StateChanged(object sender, Microsoft.Lync.Model.ClientStateChangedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "myCommunicator_StateChanged oldState=" + e.OldState + " newState=" + e.NewState);

            switch (e.NewState)
            {
                // since there are some weird transistions - use the approach of waiting for shutdown and then see what next transition is
                case ClientState.Invalid:
                case ClientState.Uninitialized:     // This could also be considered a home state. - this appears to happen for Lync only. Discussed with MS and believed to be OK
                    break;

                case ClientState.ShuttingDown:      // This happens when you use 'end Lync' in right click menu
                case ClientState.SignedOut:       // Stopped the Client (i.e. shut down Lync client)
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleClientSignedOut : new state event = " + e.ToString());
                    ((LyncClientManager)this.myBootstrapper.ClientManager).HandleClientSignedOutEvent();
                    break;

                case ClientState.SignedIn:
                    break;

                case ClientState.SigningOut:        // Signing out (i.e. this happens when user clicks to Sign Out in Lync client)
                    // Just save the ticks when we were told we are going to sign out
                    this.signedOutTicks = DateTime.Now.Ticks;
                    break;

                case ClientState.SigningIn:         // Only after the client is fully signed in will fields be updated.
                    if (e.OldState == ClientState.SigningOut && e.NewState == ClientState.SigningIn)
                    {
                        long diffcount = DateTime.Now.Ticks - this.signedOutTicks;
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleClientSignedOutingErr : diffcount=" + diffcount.ToString() + ", StatusCode=" + e.StatusCode);
                        // Only restart if the signoutinginerr happens after a certain time
                        // -2131885891:  Reason Connection to the Server was lost. Your Lync client will attempt to reconnect and display you as offline meanwhile.
                        if (e.StatusCode == -2131885891)
                        {
                            if (diffcount > TickDiffStd)
                            {
                                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleClientSignedOuting : restarting");
                                ((LyncClientManager)this.myBootstrapper.ClientManager).HandleClientSignedOutEvent();
                            }
                            else
                            {
                                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleClientSignedOuting : skipping restart");

                            }
                        }
                        else
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleClientSignedOuting : new state event = " + e.ToString());
                            ((LyncClientManager)this.myBootstrapper.ClientManager).HandleClientSignedOutEvent();
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// indicate if client is signed in 
        /// </summary>
        public Boolean ClientIsSignedIn
        {
            get
            {
                ClientState clientState = this.GetClient().State;

                if (clientState == ClientState.SignedIn)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// indicate if client is running
        /// </summary>
        public Boolean ClientIsRunning
        {
            get
            {
                try
                {
                    LyncClient.GetClient(false);
                    return true;
                }
                catch (Microsoft.Lync.Model.ClientNotFoundException) 
                {

                    if (!this.clientNotFoundExceptionLogged)
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "IsClientRunning: Client not found!");
                        this.clientNotFoundExceptionLogged = true;
                    }
                    return false;  //  the  real  client instance could not be created
                }
                catch (Microsoft.Lync.Model.NotStartedByUserException ) 
                {
                    if (!this.ClientNotStartedByUserExceptionLogged)
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "IsClientRunning: not started by user!");
                        this.ClientNotStartedByUserExceptionLogged = true;
                    }
                    return false; // the  real  client instance could not be created
                }
                catch (COMException cEx)
                {
                    uint errorcode = (uint)cEx.ErrorCode;
                    //If the client was forced to quit
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "IsClientRunning: got COM Exception !");
                    if (errorcode == 2147500037 //  E_FAIL
                        || errorcode == 2147746065 //  CLASS_E_CLASSNOTAVAILABLE
                        || errorcode == 2148007941) //  CO_E_SERVER_EXEC_FAILURE
                    {
                        ReleaseInstance();
                    }
                    return false;
                }
                catch (LyncClientException) 
                {
                    // Lync Client cannot be detected. Possible reasons might be Lync Client is not running or has corrupt installation.
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "IsClientRunning: Lync Client cannot be detected. Possible reasons might be Lync Client is not running or has corrupt installation.!");
                    throw;
                }
            }
        }

        /// <summary>
        /// release instance of native communicator
        /// </summary>
        public void ReleaseInstance()
        {
            try
            {
                Marshal.ReleaseComObject(GetClient());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "release communicator instance failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Get my phone number
        /// </summary>
        /// <param name="type">logged in user phone type</param>
        /// <returns>Phone number object</returns>
        public Tel GetMyPhoneNumber(PhoneNumberType type)
        {
            if (string.IsNullOrEmpty(type.ToString()))
                return Tel.EMPTY;

            string numberType = type.ToString().ToLower();

            switch (numberType)
            {
                case "work":
                    return new TelURI(this.GetClient().Self.GetPhone(ContactEndpointType.WorkPhone).Endpoint.Uri);
                case "home":
                    return new TelURI(this.GetClient().Self.GetPhone(ContactEndpointType.HomePhone).Endpoint.Uri);
                case "mobile":
                    return new TelURI(this.GetClient().Self.GetPhone(ContactEndpointType.MobilePhone).Endpoint.Uri);
                case "other":
                    return new TelURI(this.GetClient().Self.GetPhone(ContactEndpointType.OtherPhone).Endpoint.Uri);
                case "voicemail":
                    return new TelURI(this.GetClient().Self.GetPhone(ContactEndpointType.VoiceMail).Endpoint.Uri);
            }
            return Tel.EMPTY;
        }

        /// <summary>
        /// Create native conversation window (the window itself) in this method
        /// Actual window creation and handling of incoming call
        /// Also useful for click-to-call scenario
        /// </summary>
        /// <param name="contactUri">addinuri of the contact  </param>
        /// <param name="con">conversation that receives the native window and conversation</param>
        public void CreateConversationWindow(AddinURI contactUri, IConversation con)
        {
            string[] participants = new string[] { contactUri.Uri };
            ConversationWindow convoWindow = LyncClient.GetAutomation().EndStartConversation(LyncClient.GetAutomation().BeginStartConversation(AutomationModalities.FileTransfer, participants, null, null, null));
            if (con != null)
            {
                (con as LyncAddinConversation).NativeConversationWindow = new LNConversationWindow(convoWindow);
                (con as LyncAddinConversation).NativeConversation = new LNConversation(convoWindow.Conversation);
            }
        }

        /// <summary>
        /// Get contact information for the given uri. 
        /// </summary>
        /// <param name="uri">uri of the contact</param>
        /// <returns>ILContact object for the uri</returns>
        public ILContact GetContactByUri(string uri)
        {
            try
            {
                return new LNContact(this.GetClient().ContactManager.GetContactByUri(uri));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, LOGTAG + "ObtainNativeContact ");
                return null;
            }


        }

        public ILContact NativeContactSearch(object searcValue, string searchField)
        {
            if (searcValue is AddinURI)
            {
                AddinURI addinUri = searcValue as AddinURI;
                return GetContactByUri(addinUri.Uri);
            }
            else if (searcValue is string)
            {
                string stringValue = searcValue as string;
                SearchFields searchType = (SearchFields)(-1);
                if (searchField.Equals("DisplayName"))
                    searchType = SearchFields.DisplayName;

                return this.ObtainNativeContactBySearch(stringValue, searchType);
            }
            else
                return null;
        }

        private ILContact ObtainNativeContactBySearch(string searchValue, SearchFields searchField)
        {
            if (this.GetClient().ContactManager.GetSearchProviderStatus(SearchProviders.Expansion) == SearchProviderStatusType.Ready)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "ObtainNativeContactBySearch. Start searching " + searchValue + " through lync in field " + searchField);
                IAsyncResult asynch = this.GetClient().ContactManager.BeginSearch(searchValue, SearchProviders.Expansion, searchField, SearchOptions.PrefixMatch, 10,null, searchValue);

                //wait until search completes or for MaxContactLookupTime seconds
                DateTime start = DateTime.Now;
                while ((DateTime.Now - start).TotalSeconds < MaxContactLookupTime && !asynch.IsCompleted)
                {
                    Thread.Sleep(100);
                }

                if (asynch.IsCompleted)
                {
                    SearchResults searchResults = this.GetClient().ContactManager.EndSearch(asynch);
                    string displayName = asynch.AsyncState as string;
                    if (searchResults != null && searchResults.Contacts != null && searchResults.Contacts.Count > 0)
                    {
                        foreach (var contact in searchResults.Contacts)
                        {
                            var dispName = contact.GetContactInformation(ContactInformationType.DisplayName) as string;
                            if (displayName.Equals(searchValue) && dispName.Equals(displayName))
                                return new LNContact(contact);
                        }
                    }
                }
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "ObtainNativeContactBySearch did not execute due to provider not ready. Provider state: " + this.GetClient().ContactManager.GetSearchProviderStatus(SearchProviders.Expansion));
            }

            return null;
        }

        /// <summary>
        /// This indicates if Native Communicator Client is signing in or signed in.
        /// </summary>
        /// <returns>true if signing in or signed in, otherwise false</returns>
        public Boolean IsClientSignBack
        {
            get
            {
                try
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, string.Concat(LOGTAG, "communicator status ", GetClient().State));
                    switch (GetClient().State)
                    {
                        case ClientState.Uninitialized:
                        case ClientState.Invalid:
                        case ClientState.SigningOut:
                        case ClientState.SignedOut:
                        case ClientState.ShuttingDown:
                            return false;
                        case ClientState.SignedIn:
                        case ClientState.SigningIn:
                            return true;
                        default:
                            return false;
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Check communicator status failed: " + ex.Message);
                    return false;
                }
            }
        }

    }
}
