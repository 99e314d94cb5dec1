/*
 * Wraps Lync client contacts in the add-in's ILContact interface and passes their change events to
 * other add-in managers, which it reaches through the bootstrapper. GetContacts flattens the
 * contact manager's groups into a single list. SubscribeToContactChangeEvents attaches one
 * handler, which does three things for every change: it may tell the presence manager about the
 * user's own availability, it always passes phone handling to the add-in contact manager, and it
 * then checks for IM sessions dropped because a contact went away.
 * UnSubscribeToContactChangeEvents detaches that same handler, so callers should pair the two
 * calls per contact. The read helpers ask the native contact for Availability and ActivityId.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Diagnostics;

using Galdevia.UCA.Logger;
using Microsoft.Lync.Model;

using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    public class LNContactUtils : LyncAddin.LyncNativeInterfaces.ILContactUtils
    {
        // use log tag with format "<classname>:" to
        // easily filter logs
        private const string LOGTAG = "LNContactUtils: ";

        /// <summary>
        /// Supplies the contact, presence and conversation managers that the change handler
        /// dispatches to; only the constructor sets it.
        /// </summary>
        private LyncBootstrapper myBootstrapper;

        public LNContactUtils(LyncBootstrapper bootstrapper)
        {
            myBootstrapper = bootstrapper;
        }

        /// <summary>
        /// Returns all contacts from lync contact manager
        /// </summary>
        /// <param name="cm">Lync ContactManager instance</param>
        /// <returns>List of ILContacts</returns>
        public List<LyncAddin.LyncNativeInterfaces.ILContact> GetContacts(object cm)
        {
            // The argument must be a Lync ContactManager; any other type throws
            // InvalidCastException here.
            ContactManager mcm = (ContactManager)cm;
            List<LyncAddin.LyncNativeInterfaces.ILContact> mylist = new List<LyncAddin.LyncNativeInterfaces.ILContact>();
            foreach (Microsoft.Lync.Model.Group.Group group in mcm.Groups)
            {
                // A contact that belongs to several groups is wrapped once per group, so the
                // Contains check below relies on LNContact's equality to keep only the first
                // wrapper; Contains is a linear scan, which makes the loop quadratic in the number
                // of contacts.
                foreach (Microsoft.Lync.Model.Contact contact in group)
                {
                    LNContact curContact = new LNContact(contact);
                    //if contact already exists in the list - skip duplicate contacts
                    if (!mylist.Contains(curContact))
                        mylist.Add(curContact);
                }
            }
            // Contacts appear in group order, then in their order within each group; an empty
            // contact manager yields an empty list, not null.
            return mylist;

        }

        /// <summary>
        /// Subscribes for contact change events
        /// </summary>
        /// <param name="contact">ILContact instance</param>
        public void SubscribeToContactChangeEvents(LyncAddin.LyncNativeInterfaces.ILContact contact)
        {
            // A null contact, or a contact without a native object, is only logged and no handler
            // is attached.
            if (contact != null && contact.NativeObject != null)
            {
                // Each call adds another handler, so subscribing the same contact twice makes
                // every change of that contact run the handler twice.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG+"Subscribe for Contact Change Events " + contact.Uri);
                ((Contact)contact.NativeObject).ContactInformationChanged += new EventHandler<ContactInformationChangedEventArgs>(contact_ContactInformationChanged);
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG+"SubscribeToContactChangeEvents: contact or Native object is null; contact=" + contact);
            }
        }
        /// <summary>
        /// Lync contact event handler for contact property changed status
        /// </summary>
        /// <param name="source">Event Source</param>
        /// <param name="e">Event Parameters with list of changed contact attribute types</param>
        void contact_ContactInformationChanged(object source, ContactInformationChangedEventArgs e)
        {
            
            // The source is the native Lync Contact that raised the event; it is wrapped in a new
            // LNContact so the add-in managers receive an ILContact.
            LyncAddin.LyncNativeInterfaces.ILContact tempContact = new LNContact((Contact)source);

            // Only an Availability change on the signed-in user's own contact reaches the presence
            // manager; other contacts and other change types skip this branch.
            if (e.ChangedContactInformation.Contains(ContactInformationType.Availability) && //Check for Availibility change event
                ((LyncAddin.LyncAddinContactManager)myBootstrapper.ContactManager).IsSelf(tempContact))//check for self
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG+"contact_ContactInformationChanged: Presence changed for self.");
                if (myBootstrapper != null && myBootstrapper.PresenceEventHandler != null)
                {
                    ((LyncAddin.LyncPresenceManager)myBootstrapper.PresenceEventHandler).SelfContact_ContactInformationChanged();
                }
            }

            ((LyncAddin.LyncAddinContactManager)myBootstrapper.ContactManager).HandleContactPhoneChangedEvent(tempContact);
            // Runs after the phone handling on every change, whatever types changed; the called
            // method does its own filtering on IMAddress.
            CheckForDroppedIMSessions(tempContact, e);
        }
        /// <summary>
        /// Unsubscribes for contact property changed event
        /// </summary>
        /// <param name="myContact">ILContact Instance</param>
        public void UnSubscribeToContactChangeEvents(LyncAddin.LyncNativeInterfaces.ILContact myContact)
        {

            try
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG+"UnSubscribeToContactChangeEvents invoked for contact: " + myContact.Uri);
                // Removing a newly created delegate works because C# delegates compare equal when
                // they wrap the same method on the same instance.
                if (myContact != null && myContact.NativeObject != null)
                {
                    ((Contact)myContact.NativeObject).ContactInformationChanged -= new EventHandler<ContactInformationChangedEventArgs>(contact_ContactInformationChanged);
                }
                else
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG+"UnSubscribeToContactChangeEvents: contact or Native object is null; contact=" + myContact);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex,LOGTAG+"Error unsubscribing to Lync contact change events: ");
            }
        }

        /// <summary>
        /// Checks if the contact has duplicate contacts in the contact list
        /// </summary>
        /// <param name="contactURI">Contact URI</param>
        /// <returns></returns>

        public bool HasContactDuplicate(string contactURI)
        {
            return false;
        }

        /// <summary>
        /// Returns current custom activity list
        /// </summary>
        /// <param name="contact">ILContact instance</param>
        /// <returns>Contact Activity List</returns>

        public IList<object> GetCustomActivityList(LyncAddin.LyncNativeInterfaces.ILContact contact)
        {
            // Returns a one-item list holding the raw ActivityId value, or null when there is no
            // native contact.
            if (contact != null && contact.NativeObject != null)
            {
                Contact mylyncContact = ((Contact)contact.NativeObject);

                IDictionary<ContactInformationType, object> activitydic =

                mylyncContact.GetContactInformation(new List<ContactInformationType> {ContactInformationType.Availability,
                                                                        ContactInformationType.ActivityId});

                // the activity token (a string: "on-the-phone" while the user is in a call), as the one activity of the list
                return new List<object> { activitydic[ContactInformationType.ActivityId] };
            }
            return null;
        }

        /// <summary>
        /// Returns the contact's current availability
        /// </summary>
        /// <param name="contact">ILContact instance</param>
        /// <returns>int: current availability</returns>

        public int GetContactActivity(LyncAddin.LyncNativeInterfaces.ILContact contact)
        {
            try
            {
                if (contact != null && contact.NativeObject != null)
                {
                    Contact mylyncContact = ((Contact)contact.NativeObject);

                    IDictionary<ContactInformationType, object> activitydic =

                    mylyncContact.GetContactInformation(new List<ContactInformationType> {ContactInformationType.Availability,
                                                                        ContactInformationType.ActivityId});

                    // The Availability value comes back boxed and is unboxed to int; a value of
                    // any other type throws and falls to the catch.
                    return (int)activitydic[ContactInformationType.Availability];
                }
            }
            catch (Exception)
            {
            }
            // Zero is returned both for a missing contact and for any failed query, so callers
            // cannot tell either case apart from a real availability of zero.
            return 0;
        }


        /// <summary>
        /// Records the contact's URI in the conversation manager's dropped-IM list when three
        /// things hold: its IM address changed, an active conversation still has an IM session, and
        /// the contact is now Away.
        /// </summary>
        void CheckForDroppedIMSessions(LyncAddin.LyncNativeInterfaces.ILContact myContact, ContactInformationChangedEventArgs e)
        {
            try
            {
                // The conditions short-circuit left to right, so the active conversation is
                // queried only when an IM address change is present and a conversation exists.
                if (e.ChangedContactInformation.Contains(ContactInformationType.IMAddress) &&
                    myBootstrapper.ConversationManager.ActiveConversation != null &&
                    myBootstrapper.ConversationManager.ActiveConversation.CheckIMSession() &&
                    (int)myContact.GetContactInformation(LyncAddin.NativeAPI.ContactInformationType.Availability) ==
                    LyncAddin.NativeAPI.ContactAvailability.Away
                    )
                {
                    // A null reference anywhere in this chain, such as a missing conversation
                    // manager, is swallowed and nothing is recorded.
                    myBootstrapper.ConversationManager.AddtoDroppedIMsessionsList(Framework.AddinURI.Create(myContact.Uri));
                }
            }
            catch (System.NullReferenceException) { }
        }
    }
}
