/*
 * Adapts Lync client contacts to the add-in's ILContact abstraction. GetContacts flattens the
 * contact manager's groups into one list of LNContact wrappers, and the subscribe and unsubscribe
 * methods attach or detach one handler on a native contact's ContactInformationChanged event. That
 * handler wraps the changed contact, forwards the user's own availability changes to the
 * bootstrapper's presence manager, passes every change to the contact manager's phone handling,
 * and then checks for dropped IM sessions. The handler reads the bootstrapper given to the
 * constructor before testing it for null, so it must be set before any subscribed event fires.
 */
using System;
using System.Collections.Generic;
using LyncAddin.NativeAPI;
using LyncAddin.LyncNativeInterfaces;
using Framework;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    public class LNContactUtils : ILContactUtils
    {
        private const string LOGTAG = "LNContactUtils: ";

        /// <summary>
        /// Shared with the event handler, which reaches the contact manager, presence handler and
        /// conversation manager through it.
        /// </summary>
        private LyncBootstrapper myBootstrapper;

        /// <summary>
        /// The argument must be a Lync ContactManager or the cast throws. Duplicates are dropped
        /// only as far as LNContact equality treats two wrappers as equal; for example, one contact
        /// in two groups yields one entry when its two wrappers compare equal.
        /// </summary>
        public List<ILContact> GetContacts(object cm)
        {
            Microsoft.Lync.Model.ContactManager contactManager = (Microsoft.Lync.Model.ContactManager)cm;

            List<ILContact> contacts = new List<ILContact>();
            foreach (Microsoft.Lync.Model.Group.Group grp in contactManager.Groups)
            {
                // Group members come back as plain objects and are each cast to Contact, so a
                // member of any other type would throw.
                foreach (Object obj in grp)
                {
                    Microsoft.Lync.Model.Contact t = (Microsoft.Lync.Model.Contact)obj;
                    LNContact contact = new LNContact(t);
                    if (!contacts.Contains(contact))
                    {
                        contacts.Add(contact);
                    }
                }
            }

            return contacts;
        }

        /// <summary>
        /// Each call adds another delegate, so subscribing the same contact twice makes the handler
        /// run twice per change. A null contact or native object is only logged at Verbose.
        /// </summary>
        public void SubscribeToContactChangeEvents(ILContact contact)
        {
            if ((contact != null) && (contact.NativeObject != null))
            {
                ((Microsoft.Lync.Model.Contact)contact.NativeObject).ContactInformationChanged += new EventHandler<Microsoft.Lync.Model.ContactInformationChangedEventArgs>(this.contact_ContactInformationChanged);
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "SubscribeToContactChangeEvents: contact or Native object is null; contact=" + contact);
            }
        }

        /// <summary>
        /// The source is the native contact that raised the event, and a fresh wrapper is built for
        /// each event.
        /// </summary>
        private void contact_ContactInformationChanged(object source, Microsoft.Lync.Model.ContactInformationChangedEventArgs e)
        {
            LNContact myContact = new LNContact((Microsoft.Lync.Model.Contact)source);

            // The self check runs only when Availability is among the changed fields.
            if (e.ChangedContactInformation.Contains(Microsoft.Lync.Model.ContactInformationType.Availability))
            {

                if (((LyncAddin.LyncAddinContactManager)myBootstrapper.ContactManager).IsSelf(myContact) == true)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "contact_ContactInformationChanged: Presence changed for self.");
                    // The presence manager is told only when a presence handler exists.
                    if ((myBootstrapper != null) && (myBootstrapper.PresenceEventHandler != null))
                    {
                        ((LyncAddin.LyncPresenceManager)myBootstrapper.PresenceEventHandler).SelfContact_ContactInformationChanged();
                    }
                }
            }

            ((LyncAddin.LyncAddinContactManager)myBootstrapper.ContactManager).HandleContactPhoneChangedEvent(myContact);
            // Runs for every event, after the phone-change handling.
            CheckForDroppedIMSessions(myContact, e);
        }

        /// <summary>
        /// Removal works with a new delegate because delegates compare by target and method. A null
        /// contact makes the log line throw, and that exception is caught and logged below.
        /// </summary>
        public void UnSubscribeToContactChangeEvents(ILContact myContact)
        {
            try
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "UnSubscribeToContactChangeEvents invoked for contact: " + myContact.Uri);
                if ((myContact != null) && (myContact.NativeObject != null))
                {
                    ((Microsoft.Lync.Model.Contact)myContact.NativeObject).ContactInformationChanged -= new EventHandler<Microsoft.Lync.Model.ContactInformationChangedEventArgs>(this.contact_ContactInformationChanged);
                }
                else
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "UnSubscribeToContactChangeEvents: contact or Native object is null; contact=" + myContact);
                }
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown. Every other exception is logged at Verbose and
                // swallowed.
                throw;
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, e, LOGTAG + "Error unsubscribing to Lync contact change events: ");
            }
        }

        /// <summary>
        /// Returns false for every URI.
        /// </summary>
        public bool HasContactDuplicate(string contactURI)
        {
            return false;
        }

        /// <summary>
        /// Method returns custom activity list from the contact event args
        /// </summary>
        /// <returns>IList<object></returns>
        public System.Collections.Generic.IList<object> GetCustomActivityList(ILContact contact)
        {
            // Stays null when there is no contact or native object.
            System.Collections.Generic.IList<object> retObj = null;

            if ((contact != null) && (contact.NativeObject != null))
            {
                Microsoft.Lync.Model.Contact nativeContact = (Microsoft.Lync.Model.Contact)contact.NativeObject;
                // Both Availability and CustomActivity are requested, but only CustomActivity is
                // read.
                System.Collections.Generic.IDictionary<Microsoft.Lync.Model.ContactInformationType, object> nativeContactInfo = nativeContact.GetContactInformation(
                                                                                                       new System.Collections.Generic.List<Microsoft.Lync.Model.ContactInformationType>() {

                                                                                                                                 Microsoft.Lync.Model.ContactInformationType.Availability,

                                                                                                                                 Microsoft.Lync.Model.ContactInformationType.CustomActivity
                                                                                                                             }
                                                                                              );
                // The value is cast to IList<object>, so a non-null value of any other type
                // throws.
                retObj = (System.Collections.Generic.IList<object>)nativeContactInfo[Microsoft.Lync.Model.ContactInformationType.CustomActivity];


            }

            return retObj;
        }
        /// <summary>
        /// Method returns contact availability from the native contact
        /// </summary>
        /// <returns>int</returns>
        public int GetContactActivity(ILContact contact)
        {
            if ((contact != null) && (contact.NativeObject != null))
            {
                Microsoft.Lync.Model.Contact nativeContact = (Microsoft.Lync.Model.Contact)contact.NativeObject;
                // ActivityId is requested too, but the value returned is Availability, unboxed to
                // int.
                System.Collections.Generic.IDictionary<Microsoft.Lync.Model.ContactInformationType, object> nativeContactInfo = nativeContact.GetContactInformation(
                                                                                                       new System.Collections.Generic.List<Microsoft.Lync.Model.ContactInformationType>() {

                                                                                                                                 Microsoft.Lync.Model.ContactInformationType.Availability,

                                                                                                                                 Microsoft.Lync.Model.ContactInformationType.ActivityId
                                                                                                                             }
                                                                                              );
                //return contact activity from lync api                
                return (int )nativeContactInfo[Microsoft.Lync.Model.ContactInformationType.Availability];

            }

            // A missing contact or native object yields 0.
            return 0;
        }


        /// <summary>
        /// Marks a contact's IM session as dropped after a conference change.
        /// </summary>
        private void CheckForDroppedIMSessions(ILContact myContact, Microsoft.Lync.Model.ContactInformationChangedEventArgs e)
        {
            // All three conditions must hold: ConferenceIds changed, a conversation is active, and
            // that conversation has an IM session.
            if (e.ChangedContactInformation.Contains(Microsoft.Lync.Model.ContactInformationType.ConferenceIds) && myBootstrapper.ConversationManager.ActiveConversation != null && myBootstrapper.ConversationManager.ActiveConversation.CheckIMSession())
            {
                // Only a contact whose availability equals the Away value is added to the dropped
                // list. The contact is added by a URI built from its Uri string.
                if ((int)(myContact.GetContactInformation(Framework.ContactInformationType.AVAILABILITY)) == LyncAddin.NativeAPI.ContactAvailability.Away)
                {
                    myBootstrapper.ConversationManager.AddtoDroppedIMsessionsList(AddinURI.Create(myContact.Uri));
                }
            }
        }

        /// <summary>
        /// The bootstrapper is kept so that event callbacks can reach the add-in's managers.
        /// </summary>
        public LNContactUtils(LyncBootstrapper bootstrapper)
        {
            myBootstrapper = bootstrapper;
        }

    }

}
