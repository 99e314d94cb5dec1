using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using Galdevia.UCA.Logger;
using Framework;
using LyncAddin.LyncNativeInterfaces;
using Microsoft.Practices.ServiceLocation;
using static LyncAddin.NativeAPI;


/**************************************
* @file: LyncAddinConversationManager.cs
* @Name: LyncAddinConversationManager <br><br>
* @brief: Conversation manages the conversations associated with the addin.  <br><br>
*
*
***************************************/
namespace LyncAddin
{
    public class LyncAddinConversationManager : AddinConversationManager
    {
        private const string LOGTAG = "LyncAddinConversationManager: ";

        # region Constructors

        /// <summary>
        /// Constructor.  Assigns the bootstrapper and its presence event handler.
        /// </summary>
        /// <param name="bootstrapper">IBootstrapper: bootstrapper object.</param>
        public LyncAddinConversationManager(IBootstrapper bootstrapper)
        {
            myBootstrapper = bootstrapper;
            myPresenceEventHandler = bootstrapper.PresenceEventHandler;
        }
        private object myNativeConversationManager = null;

        private object rightClickConversationLock = new object();
        private bool rightClickConversationCreated = false;
        private string RightClickedPhoneType;
        private ContactDictionary RightClickParticipants;

        private object participantRemovaWaitTimerLock = new object();
        private System.Timers.Timer participantRemovalWaitTimer;
        private int numberOfParticipantsBeingRemoved = 0;

        # endregion
        public object NativeConversationManager
        {
            get { return myNativeConversationManager; }
            set { myNativeConversationManager = value; }
        }

        public virtual ICallControlBar CreateCallControlBar(IConversation con)
        {

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: CreateCallControlBar");
            
            
            return new LyncCallControlBar(con, myBootstrapper);
        }
        # region RightClick Methods

        public ContactDictionary GetContactInfo(List<AddinURI> calleeList)
        {
           try
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: GetContactInfo - " + AddinURI.getStringAddinURIList(calleeList));


                RightClickParticipants = new ContactDictionary();
                AddCalleeToRightClickParticipants(calleeList);
                
                int participantCount = RightClickParticipants.Count;
                if (participantCount > 1)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: GetContactInfo - Lync-Addin is in the conference call.");
                }  
            }
            //No harm in doing this. System will tear city anyway.
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, "LyncAddinConversationManager: Exception: ");
            }
            return RightClickParticipants;
        }


        private void AddCalleeToRightClickParticipants(List<AddinURI> calleeList)
        {
            IContact contact;
            foreach (AddinURI incomingContactInfo in calleeList)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: AddCalleeToRightClickParticipants - fetch contact for: " + incomingContactInfo.Debug);
                contact = myContactManager.GetContact(incomingContactInfo);

                if (contact != null)
                {
                    //Get the device type corresponding to the number being called (HERE, REMOTE, or NONE)
                    if (!incomingContactInfo.IsTel)
                    {
                        // call initiated with click-to-call
                        //true indication that a phone could not be matched with lyncs heritage call numbers
                        RightClickedPhoneType = contact.GetDeviceTypeByHierarchy();  

                    }
                    else
                    {
                        // call initiated with OI Addin 
                        RightClickedPhoneType = contact.GetDeviceTypeByNumber(incomingContactInfo);
                    }

                    //Add the contact into the participant list

                    RightClickParticipants.Add(contact.SipUri, contact);
                }
                else
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: AddCalleeToRightClickParticipants - ObtainNativeContact for user: " + incomingContactInfo.Debug + " failed.");

                }
            }
        }




        //Scenario: Right Clicked on a contact
        public IConversation GetConversationFromContactInfo()
        {
            IConversation con;
            con = findAssociatedConversation(RightClickParticipants);

            //check to see if existing conversation contains contacts from the right click request
            if (con != null)  
            {
                //Conversation exists - but contains other contacts than ones from the right click that need to be called

                if (con.Participants.Count == 1)
                {
                    //Since same contact - Conversation Found - re-set the phone type
                    con.CalledPhoneType = RightClickedPhoneType;
                    return con;
                }
                else
                {
                    //Received a request to call an individual, but that individual already exists in 
                    //conversation with multiple participants.  New conversation will be created.
                    return null;
                }
            } 
            
            return con;     
        }


        public bool IsRightClickConversationCreated()
        {

            lock (rightClickConversationLock)
            {
                if (rightClickConversationCreated == true)
                {
                    rightClickConversationCreated = false;
                    return true;
                }
            }
            return false;
        }

        # endregion


        //Scenario: Incoming call 
        public override void CreateIncomingConversation(CallEventArgs e, ContactDictionary contacts)
        {

            


            if (rejectNewConversations)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Received incoming conversation while Disabling - the call will not be presented");
                
                //Do not create a conversation
                return;
            }

            LyncAddinConversation con = CreateLyncAddinConversation(contacts);
            con.HandleCallEvent(e);

            AddConversation(con);

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Incoming Conversation created " + contacts.ToString());


            con.CallDirection = AddinConversation.CallingDirection.Incoming;

        }

        //Scenario: Placing a call or right-click call
        public override IConversation createConversation(ContactDictionary contacts, string state, string destinationPhoneType, string contextData)
        {
            LyncAddinConversation con = CreateLyncAddinConversation(contacts, state, destinationPhoneType, contextData);

            AddConversation(con);

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Conversation created " + contacts.ToString());

            return con;
        }

        protected virtual void createConversation(ILConversationWindow window, ContactDictionary participants, ILConversation con)
        {

            if (window == null || ConversationUtils.GetConversation(window) == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: createConversation: native  window or converation null");
                return;
            }

            LyncAddinConversation conCreated = CreateLyncAddinConversation(window, participants);

            AddConversation(conCreated);

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Conversation created " + ConversationUtils.GetStringParticipantList(ConversationUtils.GetConversation(window)));

            //xml - manual signalling
            lock (rightClickConversationLock)
            {
                rightClickConversationCreated = true;
            }

        }

        protected virtual LyncAddinConversation CreateLyncAddinConversation(ContactDictionary contacts)
        {
            return new LyncAddinConversation(contacts, myBootstrapper);
        }

        protected virtual LyncAddinConversation CreateLyncAddinConversation(ContactDictionary contacts, string state, string destinationPhoneType, string contextData)
        {
            return new LyncAddinConversation(contacts, state, destinationPhoneType, myBootstrapper, contextData);
        }

        protected virtual LyncAddinConversation CreateLyncAddinConversation(ILConversationWindow window, ContactDictionary participants)
        {
            return new LyncAddinConversation(window, participants, myBootstrapper);
        }


        //This finds a conversation that has the originally associated native conversation
        //There can be many conversations that share the same NativeConversation.  This 
        //shouldn't always be able to pin-point a conversation
        private LyncAddinConversation findAssociatedConversation(ILConversation conToFind)
        {
            lock (conversations.SyncRoot)
            {
                foreach (LyncAddinConversation con in conversations)
                {
                    if (con != null && con.NativeConversation != null && con.NativeConversation.Equals(conToFind))
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: findAssociatedConversation: Associated conversation found: " + con.Participants.ToString());
                        return con;
                    }
                }
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: findAssoiciatedConversation: Associated conversation not found: " + ConversationUtils.GetStringParticipantList(conToFind));
            return null;
        }
        private LyncAddinConversation findConversationWaitingForWindowCreation(ILConversation conToFind)
        {
            lock (conversationsWaitingForNativeWindowCreation.SyncRoot)
            {
                foreach (LyncAddinConversation con in conversationsWaitingForNativeWindowCreation.Keys)
                {
                    if (con != null && con.NativeConversation != null && con.NativeConversation.Equals(conToFind))
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: findConversationWaitingForWindowCreation: Associated conversation found: " + con.Participants.ToString());
                        return con;
                    }
                }
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: findConversationWaitingForWindowCreation: Associated conversation not found in waiting list - searching list of conversations.");
            return findAssociatedConversation(conToFind);
        }
        public void ParticipantAdded(ILParticipant participant)
        {
            try
            {
                ILConversation conversation = ConversationUtils.GetConversation(participant);
                LyncAddinConversation altCon = null;

                altCon = findAssociatedConversation(conversation);                  

                if (altCon != null)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Conversation_ParticipantAdded, associated conversation found.");

                    string participantURI = ConversationUtils.GetContactURI(participant);

                    // This is a special case where the participant that has been added to the 
                    // conversation is actually the "Chat Room" constructed
                    // within the Lync client. Ignoring these additions will 
                    // prevent app from causing a conference conversation when placing a Click-to-Call 
                    // and the Lync client default behavior kicks in to create a chat room on our behalf.
                    if (!participantURI.Contains("@" + myBootstrapper.LanguageManager.GetDisplayText("String_AudioConference", "en").ToLower()))
                    {
                        AddinURI participantAddin = AddinURI.Create(participantURI);
                        IContact contact = myContactManager.GetContact(participantAddin);
                        altCon.AddParticipant(contact);

                        //get participant count of native conversation
                        int participantCountFromNativeConversation = ConversationUtils.GetParticipantCount(ConversationUtils.GetConversation(participant));

                        // Workaround to remove huddle conversations
                        // Huddle conversations will never appear on OC 2007 R2. It is an OC 2010 feature. Thus this logic has only been tested for OC 2010.
                        if (!this.IsConferenceConversation(altCon.SessionID) && participantCountFromNativeConversation == 2 && (altCon.Participants.Count + 1 > participantCountFromNativeConversation))
                        {
                            List<IContact> contactsToRemove = new List<IContact>();

                            // Select contacts for removal.
                            foreach (IContact contactToCheck in new List<IContact>(altCon.Participants.Values))
                            {
                                if (!contactToCheck.IsSelf && !ConversationUtils.IsContactInParticipantConversation(contactToCheck, participant))
                                {
                                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Lookup Contact: not found " + contactToCheck.Name + " in Lync conversation");
                                    contactsToRemove.Add(contactToCheck);
                                }
                            }

                            // Look if there would be a user left in the conversation
                            // This happens when calling from OC2010 contact list.
                            // Then OC caches the caller in the list of participants as well.
                            // Remove the first one in the list then.
                            if (altCon.Participants.Count == contactsToRemove.Count)
                            {
                                contactsToRemove.RemoveAt(0);
                            }

                            // Remove selected contacts
                            foreach (IContact contactToRemove in contactsToRemove)
                            {
                                altCon.RemoveParticipant(contactToRemove);
                            }
                        }
                    }


                    lock (rightClickConversationLock)
                    {
                        this.rightClickConversationCreated = true;
                    }
                    return;
                }

                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Conversation_ParticipantAdded, no associated conversation found.");

            }
            //No harm in doing this. System will tear city anyway.
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "LyncAddinConversationManager: Exception when handling add participant " + ex);

            }
        }

        public void ParticipantRemoved(ILParticipant participant)
        {

            try
            {
                ILConversation conversation = ConversationUtils.GetConversation(participant);

                LyncAddinConversation altCon;

                altCon = findAssociatedConversation(conversation);

                if (altCon != null)
                {

                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Conversation_ParticipantRemoved, associated conversation found.");

                    IContact contactUser = myContactManager.GetContact(AddinURI.Create(ConversationUtils.GetContactURI(participant)));

                    lock (((System.Collections.ICollection)altCon.Participants).SyncRoot)
                    {
                        if (altCon.IsClientConversationWindowStillExist())
                        {

                            //If we were not able to put the call on hold
                            if (altCon.State != null && !AddinConversationState.isInACall(altCon.State) && 
                                !contactUser.IsSelf)
                            {
                                altCon.RemoveParticipant(contactUser);                           
                            }

                            if (altCon.SessionID != null)
                            {
                                if (IsConferenceConversation(altCon.SessionID) && !altCon.CheckIMSession())
                                {
                                    // if partipant is null (he left the Conservation we re-add him
                                    string remoteArtificialConferenceParticipant = myBootstrapper.LanguageManager.GetDisplayText("String_Unknown");

                                    if (contactUser.Name != null)
                                    {
                                        remoteArtificialConferenceParticipant = contactUser.SipUri.FriendlyName;
                                        int removedParticipant = remoteArtificialConferenceParticipant.IndexOf("@");
                                        if (removedParticipant > 0)
                                        {
                                            remoteArtificialConferenceParticipant = remoteArtificialConferenceParticipant.Substring(0, removedParticipant);
                                        }
                                    }

                                    remoteArtificialConferenceParticipant = remoteArtificialConferenceParticipant + "@" + myBootstrapper.LanguageManager.GetDisplayText("String_AudioConference", "en");

                                    remoteArtificialConferenceParticipant = remoteArtificialConferenceParticipant.ToLower();

                                    SipURI incomingContactInfo = new SipURI(remoteArtificialConferenceParticipant);
                                    IContact remoteContact = myContactManager.BuildContactFromSip(incomingContactInfo);
                                    ILContact participantToBeReadded = ((LyncAddinContact)remoteContact).NativeContact;

                                    if (participantToBeReadded == null)
                                    {
                                        /* This is an artifical contact we have created in this case we firslty need to create 
                                         * A native contact before re-adding it to the conversation
                                         */


                                        participantToBeReadded = ((LyncClientManager)myCommunicator).ObtainNativeContact(remoteContact.SipUri);
                                    }

                                    if (participantToBeReadded != null)
                                    {
                                        if (!altCon.HasParticipantAlreadyBeenReadded(remoteArtificialConferenceParticipant))
                                        {
                                            // Re-add Participant to the conversation first.
                                            ConversationUtils.AddParticipant(altCon.NativeConversation, participantToBeReadded);
                                            // Add him to the internal participant Hashtable so that we don't readd him
                                            // on next removal and are able to initialize a HasContactLeftConversation event 
                                            // For the right contact
                                            altCon.AddParticipantToReaddedList(remoteArtificialConferenceParticipant);

                                            //Show a popup informing that the participant cannot be removed and is been readded.
                                            Dispatcher disp = Application.Current.Dispatcher;
                                            disp.BeginInvoke(new Action(() => myPopupManager.ShowWarningMsg(null, contactUser.Name + myBootstrapper.LanguageManager.GetDisplayText("String_NamedParticipantRemoval"))), DispatcherPriority.Send, null);
                                        }
                                        else
                                        {
                                            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Participant " + remoteArtificialConferenceParticipant + " has already been removed from this conversation before, this will no longer be re-added to the participant list.");
                                        }
                                    }
                                }
                                else if (IsConferenceConversation(altCon.SessionID) && altCon.CheckIMSession())
                                {
                                    numberOfParticipantsBeingRemoved++;

                                    //Start the Timer
                                    StartParticipantRemovalWaitTimer();
                                }
                            }
                        }
                    }     
                    lock (rightClickConversationLock)
                    {
                        rightClickConversationCreated = true;
                    }
                    
                    return;
                    
                }

                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Conversation_ParticipantRemoved, no associated conversation found.");
            }
            //No harm in doing this. System will tear city anyway.
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "LyncAddinConversationManager: Exception when handling remove participant " + ex);

            }
        }



        public void StartParticipantRemovalWaitTimer()
        {
            lock (participantRemovaWaitTimerLock)
            {
                if (participantRemovalWaitTimer == null)
                {
                    participantRemovalWaitTimer = new System.Timers.Timer(3000);
                    if (participantRemovalWaitTimer != null)
                    {
                        participantRemovalWaitTimer.AutoReset = false;
                        participantRemovalWaitTimer.Elapsed += new ElapsedEventHandler(ParticipantRemovalWarningEvent);
                        participantRemovalWaitTimer.Start();
                    }
                }
            }
        }

        private void ParticipantRemovalWarningEvent(object source, ElapsedEventArgs e)
        {
            lock (participantRemovaWaitTimerLock)
            {
                //Show a popup informing that the participant cannot be removed.
                if (numberOfParticipantsBeingRemoved > 1)
                {
                    Dispatcher dispMultiple = Application.Current.Dispatcher;
                    dispMultiple.BeginInvoke(new Action(() => myPopupManager.ShowWarningMsg(null, myBootstrapper.LanguageManager.GetDisplayText("String_MultipleParticipantRemoval"))), DispatcherPriority.Send, null);
                }
                else
                {
                    Dispatcher dispSingle = Application.Current.Dispatcher;
                    dispSingle.BeginInvoke(new Action(() => myPopupManager.ShowWarningMsg(null, myBootstrapper.LanguageManager.GetDisplayText("String_SingleParticipantRemoval"))), DispatcherPriority.Send, null);
                }

                //Clear number of participants being removed and Clear the timer
                numberOfParticipantsBeingRemoved = 0;
                participantRemovalWaitTimer.Stop();
                participantRemovalWaitTimer.Elapsed -= new ElapsedEventHandler(ParticipantRemovalWarningEvent);
                participantRemovalWaitTimer = null;
            }
        }


        //Check existance of the native conversation
        public bool IsAssociatedNativeConversationExisting(ILyncAddinConversation con)
        {
            if (con.NativeConversation == null)
            {
                return false;
            }

            return ConversationUtils.IsConversationInConversationManager(myNativeConversationManager, (con.NativeConversation));

        }



        //Conversation comes in as an argument because in conversationAdded - native conversation isn't associated with the window yet
        public void ConversationAdded(ILConversation con)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: myConversationManager_ConversationAdded - Submit OnConversationAddedTask to Main Queue.");

            //Do not use a dispatcher here since it slows down bell peformance.
            OnConversationAddedTask(con);
        }

        private void OnConversationAddedTask(ILConversation con)
        {
            try
            {
                Action act = null;

                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: OnConversationAddedTask - fetch associated conversation for list of contacts.");


                //Check to see if this particular native conversation exists in the list of conversation handles being waited on
                LyncAddinConversation foundCon = findConversationWaitingForWindowCreation(con);

                ILConversationWindow win = ConversationUtils.GetConversationWindow(con);

                //We found a conversation in our list of active conversation that already has a native conversation handle on its property list
                if (foundCon != null)
                {
                    //Set the Conversation window light up the actions
                    foundCon.AddLyncWindow(win);



                    if (foundCon.NeedToMakeVideoCall)
                    {
                        // Move CCM 3.2 & SIPEPT to MOC when call is incoming video call
                        if (foundCon.CallControlBar != null)
                        {
                            if (!myConfigurationDataManager.IsSIPEndPoint ||
                                myConfigurationDataManager.ActiveProviderType != ProviderType.GetProviderType("cm323sc"))
                            {
                                foundCon.CallControlBar.NeedToMinimizeIMPane = true;
                                foundCon.CallControlBar.ShowCallControlBarWindow();
                            }
                        }
                        foundCon.NeedToMakeVideoCall = false;
                        Dispatcher disp = Application.Current.Dispatcher;
                        act = () => { this.MakeVideoCall(foundCon); };
                        disp.BeginInvoke(act, DispatcherPriority.Send, null);
                    }

                    return;
                }


                ContactDictionary participants = GetParticipants(con);
                foundCon = (LyncAddinConversation)this.findAssociatedConversation(participants);
                if (foundCon != null)
                {
                    //Handle Conversation Window stacking (Conversation Window already exists) - Close created window and use already existing
                    if (foundCon.NativeConversationWindow != null && foundCon.NativeConversationWindow != win)
                    {
                        //We have a problem: There are some situations where we receive two conversations with two different native conversation
                        //handles and also with two different windows. 

                        //Associate the found conversation with the already existing native conversation.
                        foundCon.AddLyncWindow(foundCon.NativeConversationWindow);

                        //Close the window of the current conversation, on this two calls are stacked over each other (they have two different Conversation Windows)
                        CloseCreatedConversationWindow(win, con);
                    }
                    //Handle Conversation Window X-Clicking (-> Close window and as well kill conversation). 
                    //This occurs when a call of a participant will be put on hold because a more important call is requested.
                    else if (!foundCon.XClickClosing)
                    {
                        foundCon.AddLyncWindow(win);
                    }
                    else if (foundCon.XClickClosing == true)
                    {
                        CloseCreatedConversationWindow(win, con);
                    }
                }
                //Check if the conversation object being created has an artifical ID in, this would mean that multiple conversation objects would be created when the users 
                //existing conversation was artificial
                else if (participants.ToString().Contains("@" + myBootstrapper.LanguageManager.GetDisplayText("String_AudioConference", "en").ToLower()))
                {
                    // So we are in the situation that try to Launch an MOWC through one of our conversation objects
                    // however the peer that we are trying to connect to does not exist in the contacts list
                    win.Close();

                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Can't use fake contacts with @" + myBootstrapper.LanguageManager.GetDisplayText("String_AudioConference", "en").ToLower() + " for IM sessions");

                    Dispatcher disp = Application.Current.Dispatcher;
                    act = () => { myPopupManager.ShowWarningMsg(null, myLanguageManager.GetDisplayText("String_OpenNativeWindowMismatch")); };
                    disp.BeginInvoke(act, DispatcherPriority.Send, null);
                }
                //This is the flow of reaching this statement - Conversation was not found - anywhere (not in normal queue array, nor in the right-click queue array)
                else
                {
                    rightClickConversationCreated = false;
                    //Conversation is created - it does not exist yet, conversation include the Participant list and also the sip URI accompanying each participant
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: OnConversationAddedTask - creating conversation object.");
                    createConversation(win, participants, con);

                }
            }
            //No harm in doing this. System will tear city anyway.
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "LyncAddinConversationManager: Exception when window created " + ex);
            }
        }


        //Used for stacking conversation windows - close the window currently created so that 
        //a re-presentation will take place of an already existing native conversation window
        protected virtual void CloseCreatedConversationWindow(ILConversationWindow conversationWindow, ILConversation con)
        {
            conversationWindow.Close();

        }


        public ContactDictionary GetParticipants(ILConversation con)
        {
            return ConversationUtils.GetParticipants(con);
        }

        // This event will be fired after all participants have left a conversation.
        public void ConversationRemoved(ILConversation conversation)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "LyncAddinConversationManager: myConversationManager_ConversationRemoved: Handle conversation window destroyed event");
                        
            //Find conversation
            LyncAddinConversation con = findAssociatedConversation(conversation);

            Application.Current.Dispatcher.BeginInvoke(new Action(() => HandleWindowCloseEvent(con)), System.Windows.Threading.DispatcherPriority.Send, null);
        }

        private void HandleWindowCloseEvent(LyncAddinConversation con)
        {
            if (con != null && !con.ClientConversationWindowIsNull && !con.RespondToMOCWindowDestroiedInProcess)
            {
                con.RespondToMOCWindowDestroiedInProcess = true;

                //Window has been destroyed. Cannot send data anymore. Session is destroyed.
                //For instance: CCM client with HUD. HUD session is destroyed but HUD window has not been destroyed yet.
                //If a message is sent now a NullPointerException is created.
                con.UnsubscribeForInstantMessageEvents();

                //Set the ClientConversationWindow to null so that we know it isn't valid to forward
                //Instant messages to it even if it hasn't been disposed yet
                con.SetClientConversationWindowToNull();

                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "LyncAddinConversationManager: HandleWindowCloseEvent: Associated conversation found. Start cleaning up conversation");
                con.HandleWindowCloseEvent();
            }
        }



        public override bool Enable()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Enable");
            Application.Current.Dispatcher.BeginInvoke(new Action(() => CreateConversationsForExistingWindows()), System.Windows.Threading.DispatcherPriority.Send, null);

            ConversationUtils.SubscribeToConversationEvents(myNativeConversationManager);

            return base.Enable();
        }

        public override bool DisableForNetworkOutage()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Disable");

            return base.DisableForNetworkOutage();
        }

        public override void RestoreConversations()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Restore Conversations on Network Up");
            CreateConversationsForExistingWindows();
            // Restore existing ccbars
            RestoreCCBars();

        }


        public override bool Disable()
        {
            try
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: Disable");

                ConversationUtils.UnSubscribeToConversationEvents(myNativeConversationManager);


                return base.Disable();
            }
            finally
            {
                //Tear down the Presence event handler and the bootstrapper instance
                myBootstrapper = null;
                myPresenceEventHandler = null;
            }
        }

        private void CreateConversationsForExistingWindows()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "LyncAddinConversationManager: CreateConversationsForExistingWindows");

            if (myNativeConversationManager != null)
            {
                foreach (ILConversation conversation in ConversationUtils.GetNativeConversations)
                {
                    OnConversationAddedTask(conversation);                    
                }

                SetIMSessionOnAllSessions();
            }
        }



        /// <summary>
        /// The Lync addin does nothing on restart.
        /// </summary>
        public override void HandleActiveCallsOnRestart()
        {
            //Lync addin does not need to do anything on restart.
        }
    }
}
