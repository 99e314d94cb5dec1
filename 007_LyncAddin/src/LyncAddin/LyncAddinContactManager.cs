/*
 * Keeps the add-in's in-memory contact lists in step with the Lync client. Enable resets the
 * lists, builds the self contact, fills in its missing numbers and then loads every native contact
 * on a background task. Disable and Suspend clear the lists again. A lookup by URI tries the
 * duplicate-phone-number table, then myContacts, then the native client, and finally builds a
 * contact from a bare tel number. AddContact replaces any existing entry for the same URI under a
 * lock. Change events re-add a contact when a number changed; otherwise they only update its
 * display name. A small helper at the end maps availability strings to native codes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using System.Diagnostics;
using Microsoft.Practices.ServiceLocation;

using static LyncAddin.NativeAPI;
using Galdevia.UCA.Logger;
using Framework;
using LyncAddin.LyncNativeInterfaces;
using LyncContactCard = LyncAutomation.LyncContactCard;

namespace LyncAddin
{
    public class LyncAddinContactManager : AddinContactManager
    {
        private const string LOGTAG = "LyncAddinContactManager: ";
        /// <summary>
        /// Native contact manager object supplied from outside through NativeContactManager. The
        /// background load passes it to ContactUtils.GetContacts to enumerate every native contact.
        /// </summary>
        private object myNativeContactManager;
        /// <summary>
        /// Held by AddContact and RemoveContact, so the remove-then-insert replacement of one
        /// contact is not interleaved with another add or remove. Monitor locks are re-entrant,
        /// which lets AddContact call RemoveContact while already holding this lock.
        /// </summary>
        private readonly object ContactListAddRemove = new object();
        /// <summary>
        /// The card currently shown, or null. showContactCard replaces it and CloseContactCard
        /// clears it.
        /// </summary>
        private LyncContactCard myLyncContactCard;
        /// <summary>
        /// Set only at the end of a successful Enable and cleared by CleanupContacts. It makes a
        /// repeated Enable return at once, and makes change events, Suspend and Disable cleanup do
        /// nothing while the manager is off.
        /// </summary>
        private bool enabled;

        /// <summary>
        /// The signed-in user's own object. Enable returns false until both it and its Contact are
        /// set, and IsSelf compares other contacts against it.
        /// </summary>
        public ILSelf Myself
        {
            get;
            set;
        }

        public LyncAddinContactManager(IBootstrapper bootstrapper)
        {
            MyBootstrapper = bootstrapper;
            // The bootstrapper's client manager. Native lookups later cast it to
            // LyncClientManager, so it must be that type for them to work.
            MyCommunicator = bootstrapper.ClientManager;
            myLyncContactCard = null;
        }

        /// <summary>
        /// The background load in Enable reads the backing field when it runs, so the value present
        /// at that moment is what gets enumerated.
        /// </summary>
        public object NativeContactManager
        {
            get
            {
                return myNativeContactManager;
            }
            set
            {
                myNativeContactManager = value;
            }
        }

        /// <summary>
        /// Tries object equality first, then falls back to comparing URIs. It returns false when
        /// the contact, Myself or Myself.Contact is null, and also when the contact's own Uri is
        /// null.
        /// </summary>
        public bool IsSelf(ILContact contact)
        {
            if (contact != null && Myself != null && Myself.Contact != null)
            {
                if (contact.Equals(Myself.Contact))
                {
                    return true;
                }
                else if (contact.Uri != null)
                {
                    return contact.Uri.Equals(Myself.Contact.Uri);
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the entry rather than adding beside it. Any existing entry for the same URI is
        /// found, first among duplicate phone numbers and then in myContacts, and removed before a
        /// fresh wrapper is built and inserted. A null contact gives null. Example: the old entry
        /// had work number X and the refreshed native contact reports none, so the new wrapper is
        /// given X.
        /// </summary>
        public IContact AddContact(ILContact contact, bool subscribe=true)
        {
            lock (ContactListAddRemove)
            {
                IContact oldContact = null;
                if (contact != null)
                {
                    AddinURI uri = AddinURI.Create(contact.Uri);
                    // Looked up with the same two-table order as GetContact, so the entry removed
                    // here is the one a lookup for this URI would have returned.
                    oldContact = TryGetContactFromDuplicatePhoneNumbers(uri);

                    if (oldContact == null)
                    {
                        oldContact = TryGetContactFromMyContacts(uri);
                    }

                    Tel prevWorkTel = null;
                    if (oldContact != null)
                    {
                        // Saved before the old entry is removed, because the old entry is gone
                        // after RemoveContact and its work number could not be recovered later.
                        prevWorkTel = oldContact.WorkTelUri;
                        RemoveContact(oldContact);
                    }
                    IContact addinContact = new LyncAddinContact(contact, this);

                    if (addinContact.WorkTelUri == null)
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "AddContact: contact workUri is null, prevWorkTel is: " + prevWorkTel);
                        if (prevWorkTel != null)
                        {
                            addinContact.WorkTelUri = prevWorkTel;
                        }
                    }

                    // Runs before insertion, so the self contact goes into the lists with whatever
                    // extra numbers GetSelfNumbers could obtain from the communicator.
                    if (addinContact.IsSelf)
                        GetSelfNumbers(addinContact);

                    // Pass subscribe as false during the background bulk load, because that load
                    // subscribes every native contact itself in a second pass.
                    AddContactToListAndDuplicateList(addinContact, subscribe, false);

                    if (addinContact.IsSelf)
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "AddContact: Updating self contact, work number is: " + addinContact.WorkTelUri);
                        // The freshly built wrapper becomes MyContact, so the self contact used
                        // elsewhere always matches what was just inserted.
                        this.MyContact = addinContact;
                    }
                    return addinContact;
                }
                return null;
            }
        }

        public void RemoveContact(IContact contact)
        {
            lock (ContactListAddRemove)
            {
                // Takes the same lock as AddContact, so an outside removal cannot interleave with
                // an AddContact replacement.
                RemoveContactFromMyContacts(contact);
            }
        }

        /// <summary>
        /// Returns true at once if already enabled. Otherwise it resets the lists, rebuilds the
        /// self contact and its numbers, queues the full contact load and marks the manager
        /// enabled. It returns false when Myself is not known yet or a failure shows the client is
        /// signed out. A COM or Lync client error while the client still counts as signed in is
        /// logged, and enabling carries on.
        /// </summary>
        public override bool Enable()
        {
            if (enabled)
                return true;
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Enabling");
            try
            {
                // Detached only in CleanupContacts. Each Enable that reaches this point attaches
                // the handler once more.
                Tel.DiallingRulesChanged += OnDiallingRulesChanged;
                // Starts from empty tables, so entries from an earlier session do not survive a
                // re-enable.
                RemoveAllContacts();
                if (Myself == null || Myself.Contact == null)
                {
                    return false;
                }
                MyContact = new LyncAddinContact(Myself.Contact, this);

                // Keeps the self contact and the global Tel.MyNumber in step. A known work number
                // becomes the global own number. Otherwise the global number, whatever it
                // currently holds, is copied into the self contact's work number.
                if (!AddinURI.IsNullOrEmpty(MyContact.WorkTelUri))
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Set MyNumber to " + MyContact.WorkTelUri);
                    Tel.MyNumber = MyContact.WorkTelUri;
                }
                else
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "MySelf.Contact.WorkTelUri is null, set to " + Tel.MyNumber);
                    MyContact.WorkTelUri = Tel.MyNumber;
                }

                GetSelfNumbers(MyContact);

                // Pass subscribe as true: the self contact gets change events right away, unlike
                // the contacts loaded in the background.
                AddContactToListAndDuplicateList(MyContact, true, false);
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, e,
                        LOGTAG + "COMException: getAllContacts() failed due to ComException! " + e.Message);

                // A COM failure aborts Enable only when the client is already flagged as signed
                // out. Otherwise execution goes on to queue the background load.
                if (MyCommunicator.IsCommunicatorSignedOut)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                if (CheckException.IsNotSignedInException(e))
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, e,
                        LOGTAG + "NotSignedInException: getAllContacts() failed due to Lync signed out! " + e.Message, e);

                    // The flag is set and the handler called only on the first such failure. Later
                    // failed attempts return false without repeating the signed-out handling.
                    if (!MyCommunicator.IsCommunicatorSignedOut)
                    {
                        MyCommunicator.IsCommunicatorSignedOut = true;
                        MyCommunicator.HandleClientSignedOut();
                    }
                    return false;
                }
                else if (CheckException.IsLyncClientException(e))
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, e,
                        LOGTAG + "LyncClientException/OperationException: getAllContacts() failed due to Lync exception. " + e.Message, e);

                    if (MyCommunicator.IsCommunicatorSignedOut)
                    {
                        return false;
                    }
                }
                else
                {
                    // Exceptions not recognised as sign-out or Lync client errors propagate,
                    // leaving enabled false.
                    throw;
                }
            }
            // Fetching all contacts runs off the calling thread. enabled is set as soon as the
            // task is queued, before any contact has been loaded.
            MyTaskManager.SubmitTaskToBackground(new BackgroundTask(getAllContactsBackgroundTask, "getAllContacts", Priority.None, null));
            enabled = true;
            return true;
        }

        /// <summary>
        /// Clears the lists like Disable but keeps the bootstrapper, communicator and language
        /// manager, so a later Enable can run again. Every exception raised during cleanup is
        /// swallowed.
        /// </summary>
        public override void Suspend()
        {
            try
            {
                if (enabled)
                    CleanupContacts();
            }
            catch (System.OutOfMemoryException)
            {
            }
            catch (System.Exception)
            {
            }
        }

        private void CleanupContacts()
        {
            RemoveAllContacts();
            // Detaching here pairs with the attach in Enable, so a disabled manager no longer
            // rebuilds contacts when dialling rules change.
            Tel.DiallingRulesChanged -= OnDiallingRulesChanged;

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Lync Contact Manager disabled!");
            enabled = false;
        }

        /// <summary>
        /// Always returns true. The finally block nulls the bootstrapper, communicator and language
        /// manager even if cleanup throws. After that, any member that reads these references sees
        /// null.
        /// </summary>
        public override bool Disable()
        {
            try
            {
                if (enabled)
                    CleanupContacts();
            }
            finally
            {
                MyBootstrapper = null;
                MyCommunicator = null;
                MyLanguageManager = null;
            }

            return true;
        }

        /// <summary>
        /// This method starts an asynchronous search for a contact
        /// </summary>
        public override void BeginGetContact(object searchValue, string searchField, AsyncCallback callBack, object state)
        {
            // Runs the private GetContact(object, string) through the delegate's BeginInvoke on a
            // thread-pool thread. The caller gets the outcome through callBack and the delegate's
            // EndInvoke.
            AsyncGetContact asyncDispatch = new AsyncGetContact(GetContact);
            asyncDispatch.BeginInvoke(searchValue, searchField, callBack, state);
        }

        /// <summary>
        /// Chooses a path by the runtime type of searchValue. An AddinURI gets the exact lookup and
        /// then a substring match. A string goes to a native search on searchField. Null or any
        /// other type gives null.
        /// </summary>
        private IContact GetContact(object searchValue, string searchField)
        {
            IContact contactToReturn = null;
            if (searchValue != null)
            {
                if (searchValue is AddinURI)
                {
                    contactToReturn = GetContact(searchValue as AddinURI);

                    if (contactToReturn == null)
                        contactToReturn = TryLooseMatch(searchValue as AddinURI);
                }
                else if (searchValue is string)
                {
                    contactToReturn = GetContact(searchValue as string, searchField);
                }
            }

            return contactToReturn;
        }

        // Part of duplicate phone numbers fix
        private IContact TryLooseMatch(AddinURI uri)
        {
            IContact ret = null;
            if (!AddinURI.IsNullOrEmpty(uri))
            {
                // Each table is locked on its own SyncRoot while its keys are enumerated. The two
                // locks are taken one after the other, never together.
                lock (duplicatePhoneNumbers.SyncRoot)
                {
                    var list = duplicatePhoneNumbers.Keys;
                    foreach (var n in list)
                    {
                        if (uri.Uri.Contains(n.Uri))
                        {
                            //user passed in a phone number in E164 format
                            duplicatePhoneNumbers.TryGetValue(n, out ret);
                            break;
                        }
                    }
                }

                if (ret == null)
                {
                    lock (myContacts.SyncRoot)
                    {
                        var list = myContacts.Keys;
                        foreach (var n in list)
                        {
                            if (uri.Uri.Contains(n.Uri))
                            {
                                //user passed in a phone number in E164 format
                                myContacts.TryGetValue(n, out ret);
                                break;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Asks the native client to find a contact by searchValue in searchField. A hit that is
        /// the user's own contact is not added, and the method returns null for it.
        /// </summary>
        private IContact GetContact(string searchValue, string searchField)
        {
            IContact contact = null;
            ILContact newcontact = ((LyncClientManager)MyCommunicator).ObtainNativeContact(searchValue, searchField);
            if (newcontact != null && !IsSelf(newcontact))
            {
                contact = AddContact(newcontact);
            }
            return contact;
        }

        /// <summary>
        /// This method will return the contact corresponding to the uri passed in.
        /// </summary>
        public override IContact GetContact(AddinURI uri)
        {
            IContact contact = null;
            // && binds tighter than ||, so the test reads as: not empty, and either not a tel or a
            // tel other than the unknown-number constant.
            if (!AddinURI.IsNullOrEmpty(uri) && (uri.IsTel && !Tel.UNKNOWNNUMBERTEL.Equals(uri) || !uri.IsTel))
            {
                contact = TryGetContactFromDuplicatePhoneNumbers(uri);
                if (contact == null)
                {
                    contact = TryGetContactFromMyContacts(uri);
                    if (contact == null)
                    {
                        string sipUri = uri.ToString();
                        // A URI whose text the language manager recognises as the user's own label
                        // returns the self contact without asking Lync.
                        if (MyLanguageManager.MatchesMyselfString(sipUri))
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Uri is myself: " + sipUri + "Myself is " + MyContact);
                            return MyContact;
                        }
                        ILContact native_contact = null;
                        try
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Contact not loaded; attempting to get from lync: " + uri.ToString());
                            native_contact = ((LyncClientManager)MyCommunicator).ObtainNativeContact(uri);
                        }
                        catch (System.OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "ERROR: Fatal exception while attempting to get Contact from Communicator Mgr");
                            // Any failure other than out-of-memory goes to the bootstrapper's
                            // fatal-error handler and leaves native_contact null. The method then
                            // falls through to the tel fallback below.
                            MyBootstrapper.HandleFatalMSClientError(ex);
                        }
                        // Addcontact to manager's list
                        if (native_contact != null && !IsSelf(native_contact))
                        {
                            contact = AddContact(native_contact);
                        }
                    }
                    else if (contact.WorkTelUri == null)
                    {
                        ILContact native_contact = null;
                        try
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Contact work number null; attempting to get from lync:" + uri.ToString());
                            native_contact = ((LyncClientManager)MyCommunicator).ObtainNativeContact(uri);
                        }
                        catch (System.OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "ERROR: Fatal exception while attempting to get Contact from Communicator Mgr");
                            MyBootstrapper.HandleFatalMSClientError(ex);
                        }
                        // Addcontact to manager's list
                        if (native_contact != null && !IsSelf(native_contact))
                        {
                            contact = AddContact(native_contact);
                        }
                    }
                }

                // Reached only when every step above produced nothing. A non-tel URI then gives
                // null.
                if (contact == null && uri.IsTel)
                {
                    contact = BuildContactFromTel(uri as Tel);
                }
            }
            return contact;
        }


        /// <summary>
        /// Returns the contact's SIP URI if the contact has any phone number, otherwise null.
        /// </summary>
        /// <param name="selectedContact"></param>
        /// <returns></returns>
        public AddinURI GetContactURI(IContact selectedContact)
        {
            // Example: a contact with only a mobile number returns its SipUri, and a contact whose
            // four numbers are all null or empty returns null.
            if (!(AddinURI.IsNullOrEmpty((selectedContact).WorkTelUri) &&
                    AddinURI.IsNullOrEmpty((selectedContact).HomeTelUri) &&
                    AddinURI.IsNullOrEmpty((selectedContact).OtherTelUri) &&
                    AddinURI.IsNullOrEmpty((selectedContact).MobileTelUri)))
                return selectedContact.SipUri;
            return null;
        }

        public bool IsContactCardVisible(IContact con)
        {
            // False when no card has been created yet or CloseContactCard has dropped it.
            // Otherwise the current card decides.
            return myLyncContactCard != null ? myLyncContactCard.IsShowing(con) : false;
        }

        /// <summary>
        /// Does nothing while provider enablement is running. Otherwise it closes any open card and
        /// builds a new one at pos, showing the contact's entries followed by bridged-line entries.
        /// The contact dictionary holds the contact only when GetContactURI finds a phone number
        /// for it. Errors other than out-of-memory are only logged. If an error occurs after the
        /// old card was closed, no card is left.
        /// </summary>
        public void showContactCard(LyncContactCard.Win32Point pos, IContact selectedContact)
        {
            if (!MyBootstrapper.IsProviderEnablementRunning)
            {
                try
                {
                    CloseContactCard();

                    ContactDictionary contactDictionaryRecord = new ContactDictionary();
                    AddinURI contactURI = GetContactURI(selectedContact);
                    if (contactURI != null)
                        contactDictionaryRecord.Add(contactURI, selectedContact);
                    // the card shows what the contact card handler builds: the contact's numbers, then the bridged lines
                    IContactCardHandler cardHandler = ((LyncBootstrapper)MyBootstrapper).ContactCardHandler;
                    List<FrameworkElement> entries = cardHandler.BuildContactList(selectedContact, LyncContactCard.CreateMenuItemTemplate());
                    List<Line> bridgeLines = MyBootstrapper.LineManager.GetBridgeLineSet();
                    // Bridge entries are appended after the contact's own entries, and only when
                    // the line manager reports at least one bridge line.
                    if (bridgeLines.Count > 0)
                    {
                        entries.AddRange(cardHandler.BuildBridgeContactList(bridgeLines));
                    }
                    myLyncContactCard = new LyncContactCard(contactDictionaryRecord, MyCommunicator, MyBootstrapper, pos, entries);
                }
                catch (System.OutOfMemoryException)
                {
                    throw;
                }
                catch (System.Exception ex)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex,
                        "LyncAddinContactManager: DataManager.showContactCard exception caught as " + ex.Message);
                }
            }
        }

        public void CloseContactCard()
        {
            //If Contact Card's Visibility is Property.Visible, we close Contact Card
            if (myLyncContactCard != null && (myLyncContactCard.Visibility == Visibility.Visible))
            {
                myLyncContactCard.CloseWindow();
            }
            // The reference is dropped even when the card was not visible, so IsContactCardVisible
            // reports false afterwards.
            myLyncContactCard = null;
        }

        //----------------------------------- Private -------------------------------------//

        /// <summary>
        /// This method will build an contact based on only a phone number
        /// </summary>
        /// <param name="number">number to create contact from</param>
        /// <returns>the new contact</returns>
        public override IContact BuildContactFromTel(Tel number)
        {
            // check if the duplicates contain this number
            IContact contact = TryGetContactFromDuplicatePhoneNumbers(number);
            // A number already held in the duplicate-number table returns that stored contact.
            // Otherwise a new contact is built, named by the number's FriendlyName with the number
            // passed for both remaining arguments, and is not added to any list.
            if (contact == null)
            {
                contact = new LyncAddinContact(number.FriendlyName, number, number);
            }
            return contact;
        }

        /// <summary>
        /// This mehtod will build a contact based on the Sip.
        /// </summary>
        /// <param name="uri">Sip to create contact from</param>
        /// <returns></returns>
        public override IContact BuildContactFromSip(SipURI uri)
        {
            // No lookup is done. The argument that BuildContactFromTel fills with the number is
            // null here, and the SIP URI fills the last one.
            IContact contact = new LyncAddinContact(uri.FriendlyName, null, uri);
            return contact;
        }

        /// <summary>
        /// Works in two passes. Every contact is inserted unsubscribed first, and only then is each
        /// native contact subscribed to change events. This way a change event raised after
        /// subscription finds its contact already listed instead of being logged as unknown.
        /// </summary>
        private void getAllContactsBackgroundTask(ITaskResult param)
        {
            List<ILContact> contacts = ContactUtils.GetContacts(myNativeContactManager);
            foreach (ILContact contact in contacts)
            {
                AddContact(contact, false);
            }
            foreach (ILContact contact in contacts)
            {
                ContactUtils.SubscribeToContactChangeEvents(contact);
            }
        }

        private void RemoveAllContacts()
        {
            // Resets both the contact table and the duplicate-number table, which every lookup
            // above reads.
            InitializeMyContacts();

            InitializeDuplicatePhoneNumbers();
        }

        protected override void SubscribeToContactChangeEvents(IContact contact)
        {
            // Only contacts marked IsNativeContact have native change events. Contacts built from
            // a bare tel or SIP URI are skipped.
            if (contact != null && contact.IsNativeContact)
            {
                ContactUtils.SubscribeToContactChangeEvents(((LyncAddinContact)contact).NativeContact);
            }
        }

        protected override void UnSubscribeToContactChangeEvents(IContact contact)
        {
            if (contact != null && contact.IsNativeContact)
            {
                ContactUtils.UnSubscribeToContactChangeEvents(((LyncAddinContact)contact).NativeContact);
                // After detaching, the native reference is cleared as well.
                contact.ClearNativeContact();
            }
        }

        /// <summary>
        /// The work number counts as changed only when the new contact has one that differs, so a
        /// refresh that loses the work number is not a change. Mobile, home and other numbers count
        /// both ways. Example: old work X and new work null is no change, while old mobile null and
        /// new mobile Y is a change.
        /// </summary>
        private bool AnyNumberChangedInContact(IContact newContact, IContact oldContact)
        {
            bool result = false;
            if (newContact.WorkTelUri != null && !object.Equals(newContact.WorkTelUri, oldContact.WorkTelUri))
            {
                result = true;
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                    LOGTAG + "New Contact has work number " + newContact.WorkTelUri
                + " Old Contact has mobile number " + oldContact.WorkTelUri);

            }

            if (!object.Equals(newContact.MobileTelUri, oldContact.MobileTelUri))
            {
                result = true;
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                    LOGTAG + "New Contact has mobile number " + newContact.MobileTelUri
                + " Old Contact has mobile number " + oldContact.MobileTelUri);

            }

            if (!object.Equals(newContact.HomeTelUri, oldContact.HomeTelUri))
            {
                result = true;
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                    LOGTAG + "New Contact has home number " + newContact.HomeTelUri
                + " Old Contact has home number " + oldContact.HomeTelUri);

            }

            if (!object.Equals(newContact.OtherTelUri, oldContact.OtherTelUri))
            {
                result = true;
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                    LOGTAG + "New Contact has other number " + newContact.OtherTelUri
                + " Old Contact has other number " + oldContact.OtherTelUri);

            }

            return result;
        }

        /// <summary>
        /// Ignored while the manager is disabled or the client is signed out. For a contact already
        /// listed, a number change re-adds it through AddContact, which replaces the entry.
        /// Otherwise only the display name of the existing object may be updated. Events for
        /// unlisted contacts are only logged.
        /// </summary>
        public void HandleContactPhoneChangedEvent(ILContact contact)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Handle Contact changed event for:" + (contact != null ? contact.Uri : null));
            if (enabled == false)
                return;

            if (contact != null && !(MyBootstrapper.ClientManager.IsClientSignedOut))
            {
                IContact oldContact = null;
                AddinURI key = AddinURI.Create(contact.Uri);

                oldContact = TryGetContactFromDuplicatePhoneNumbers(key);

                if (oldContact == null)
                {
                    oldContact = TryGetContactFromMyContacts(key);
                }

                if (oldContact != null)
                {
                    IContact changedContact = new LyncAddinContact(contact, this);
                    if (AnyNumberChangedInContact(changedContact, oldContact))
                    {
                        AddContact(contact);
                    }
                    else
                    {
                        UpdateContactIfDisplayNameChanged(oldContact, changedContact);
                    }
                }
                else
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Contact change for unknown contact: " + myContacts);
                }
            }
        }

        /// <summary>
        /// A null old name is always filled in. A different new name is taken unless the old name
        /// fails IsPhonePattern and the new one passes it. Example: an old name that IsPhonePattern
        /// rejects paired with a new name it accepts keeps the old name. The reverse pairing, or
        /// two names that both pass, takes the new name.
        /// </summary>
        private void UpdateContactIfDisplayNameChanged(IContact oldContact, IContact newContact)
        {
            if (oldContact.Name == null)
            {
                oldContact.Name = newContact.Name;
            }
            else
            {
                if (!oldContact.Name.Equals(newContact.Name))
                {
                    if (Utilities.IsPhonePattern(oldContact.Name) ||
                        !Utilities.IsPhonePattern(newContact.Name))
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Contact name changed: " + oldContact.Name + " - updating to " + newContact.Name);
                        oldContact.Name = newContact.Name;
                    }
                    else
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Contact name changed: " + oldContact.Name + " - diallable number: " + newContact.Name + " not updating");
                    }
                }
            }

        }

        public void OnDiallingRulesChanged(EventArgs args)
        {
            // Queues the rebuild on the WPF application dispatcher at Normal priority and returns
            // at once. The rebuild then runs on the UI thread, whichever thread raised the event.
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                HandleDiallingRulesChange();
            }), DispatcherPriority.Normal);
        }

        private void HandleDiallingRulesChange()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleDiallingRulesChange - get all the contacts' information from Lync");

            RebuildContacts();
        }

        public override bool HasContactDuplicate(string contactUri)
        {
            return ContactUtils.HasContactDuplicate(contactUri);
        }

        /// <summary>
        /// A special function to try and get self tels if they aren't available otherwise
        /// </summary>
        private void GetSelfNumbers(IContact me)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "GetSelfNumbers");
            try
            {
                Tel tel;
                if (AddinURI.IsNullOrEmpty(me.WorkTelUri))
                {
                    tel = MyCommunicator.ObtainMyPhoneNumber(PhoneNumberType.GetType("work"));
                    if (!AddinURI.IsNullOrEmpty(tel))
                    {
                        me.WorkTelUri = tel;
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "MyWorkTel set from null to " + me.WorkTelUri);
                    }
                }
                if (AddinURI.IsNullOrEmpty(me.HomeTelUri))
                {
                    tel = MyCommunicator.ObtainMyPhoneNumber(PhoneNumberType.GetType("home"));
                    if (!AddinURI.IsNullOrEmpty(tel))
                    {
                        me.HomeTelUri = tel;
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "MyHomeTel set from null to " + me.HomeTelUri);
                    }
                }
                if (AddinURI.IsNullOrEmpty(me.MobileTelUri))
                {
                    tel = MyCommunicator.ObtainMyPhoneNumber(PhoneNumberType.GetType("mobile"));
                    if (!AddinURI.IsNullOrEmpty(tel))
                    {
                        me.MobileTelUri = tel;
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "MyMobileTel set from null to " + me.MobileTelUri);
                    }
                }
                if (AddinURI.IsNullOrEmpty(me.OtherTelUri))
                {
                    tel = MyCommunicator.ObtainMyPhoneNumber(PhoneNumberType.GetType("other"));
                    if (!AddinURI.IsNullOrEmpty(tel))
                    {
                        me.OtherTelUri = tel;
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "MyOtherTel set from null to " + me.OtherTelUri);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex,
                        LOGTAG + "Exception Getting Self Tel: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Maps a status string to a native availability code by exact, case-sensitive comparison. Both
    /// "busy" and "In A Call" give Busy, and any other string, including null, gives Free.
    /// </summary>
    public static class ContactAvailabilityHelper
    {
        public static int GetContactAvailabity(string contactAvailabilityValue)
        {
            if ("unknown".Equals(contactAvailabilityValue))
            {
                return NativeAPI.ContactAvailability.None;
            }
            else if ("away".Equals(contactAvailabilityValue))
            {
                return NativeAPI.ContactAvailability.Away;
            }
            else if ("busy".Equals(contactAvailabilityValue))
            {
                return NativeAPI.ContactAvailability.Busy;
            }
            else if ("be right back".Equals(contactAvailabilityValue))
            {
                return NativeAPI.ContactAvailability.TemporarilyAway;
            }
            else if ("do not disturb".Equals(contactAvailabilityValue))
            {
                return NativeAPI.ContactAvailability.DoNotDisturb;
            }
            else if ("In A Call".Equals(contactAvailabilityValue))
            {
                return NativeAPI.ContactAvailability.Busy;
            }
            else if ("inactive".Equals(contactAvailabilityValue))
            {
                return NativeAPI.ContactAvailability.FreeIdle;
            }
            else
            {
                return NativeAPI.ContactAvailability.Free;
            }
        }
    }
}
