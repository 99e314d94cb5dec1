using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// The contacts the add-in knows: the list of contacts by SIP address and, for the calls that come and go by number,
    /// the list of every phone number of those contacts (the "duplicate phone numbers"). The client-specific manager
    /// (LyncAddinContactManager) fills them from the client and resolves what they do not hold.
    /// </summary>
    public abstract class AddinContactManager : IContactManager
    {
        private const string LOGTAG = "AddinContactManager: ";

        /// <summary>
        /// Looks a contact up by a value of one of its fields (run asynchronously by BeginGetContact).
        /// </summary>
        public delegate IContact AsyncGetContact(object searchValue, string searchField);

        /// <summary>
        /// A list of contacts by URI; lock its SyncRoot to go through it.
        /// </summary>
        public class ContactTable : Dictionary<AddinURI, IContact>
        {
            public object SyncRoot
            {
                get { return ((System.Collections.ICollection)this).SyncRoot; }
            }
        }

        protected ContactTable myContacts = new ContactTable();
        protected ContactTable duplicatePhoneNumbers = new ContactTable();

        public IBootstrapper MyBootstrapper { get; set; }
        public IClientManager MyCommunicator { get; set; }
        public ILanguageManager MyLanguageManager { get; set; }
        public ITaskManager MyTaskManager { get; set; }

        public IContact MyContact { get; set; }

        #region IManageable

        public virtual void Initialize()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Initialize");
            MyLanguageManager = MyBootstrapper.LanguageManager;
            MyTaskManager = MyBootstrapper.TaskManager;
            InitializeMyContacts();
            InitializeDuplicatePhoneNumbers();
        }

        public abstract bool Enable();
        public abstract bool Disable();
        public abstract void Suspend();

        #endregion

        #region Lookups

        public abstract IContact GetContact(AddinURI uri);
        public abstract IContact BuildContactFromTel(Tel number);
        public abstract IContact BuildContactFromSip(SipURI uri);
        public abstract void BeginGetContact(object searchValue, string searchField, AsyncCallback callBack, object state);
        public abstract bool HasContactDuplicate(string contactUri);

        /// <summary>
        /// The known contact with this SIP address (or one of this number, for a tel URI)
        /// </summary>
        public IContact TryGetContactFromMyContacts(AddinURI uri)
        {
            if (AddinURI.IsNullOrEmpty(uri))
            {
                return null;
            }
            lock (myContacts.SyncRoot)
            {
                IContact contact;
                if (myContacts.TryGetValue(uri, out contact))
                {
                    return contact;
                }
                if (uri.IsTel)
                {
                    return myContacts.Values.FirstOrDefault(c => c != null && HasNumber(c, uri));
                }
            }
            return null;
        }

        /// <summary>
        /// The known contact who has this phone number
        /// </summary>
        public IContact TryGetContactFromDuplicatePhoneNumbers(AddinURI uri)
        {
            if (AddinURI.IsNullOrEmpty(uri) || !uri.IsTel)
            {
                return null;
            }
            lock (duplicatePhoneNumbers.SyncRoot)
            {
                IContact contact;
                if (duplicatePhoneNumbers.TryGetValue(uri, out contact))
                {
                    return contact;
                }
                foreach (KeyValuePair<AddinURI, IContact> entry in duplicatePhoneNumbers)
                {
                    if (entry.Key.IntelligentEquals(uri))
                    {
                        return entry.Value;
                    }
                }
            }
            return null;
        }

        public bool InDuplicatePhoneNumbers(AddinURI uri)
        {
            return TryGetContactFromDuplicatePhoneNumbers(uri) != null;
        }

        private static bool HasNumber(IContact contact, AddinURI number)
        {
            return Numbers(contact).Any(n => n.IntelligentEquals(number));
        }

        private static IEnumerable<Tel> Numbers(IContact contact)
        {
            return new[] { contact.WorkTelUri, contact.MobileTelUri, contact.HomeTelUri, contact.OtherTelUri }.Where(n => !AddinURI.IsNullOrEmpty(n));
        }

        #endregion

        #region Lists

        protected void InitializeMyContacts()
        {
            lock (myContacts.SyncRoot)
            {
                foreach (IContact contact in myContacts.Values.ToList())
                {
                    UnSubscribeToContactChangeEvents(contact);
                }
                myContacts.Clear();
            }
        }

        protected void InitializeDuplicatePhoneNumbers()
        {
            lock (duplicatePhoneNumbers.SyncRoot)
            {
                duplicatePhoneNumbers.Clear();
            }
        }

        /// <summary>
        /// Adds the contact to the list by its SIP address and each of its numbers to the list of numbers.
        /// </summary>
        /// <param name="contact">The contact</param>
        /// <param name="subscribe">Watch the contact's changes in the client</param>
        /// <param name="rebuilding">The contact is put back while the lists are rebuilt</param>
        protected void AddContactToListAndDuplicateList(IContact contact, bool subscribe, bool rebuilding)
        {
            if (contact == null || AddinURI.IsNullOrEmpty(contact.SipUri))
            {
                return;
            }
            lock (myContacts.SyncRoot)
            {
                myContacts[contact.SipUri] = contact;
            }
            lock (duplicatePhoneNumbers.SyncRoot)
            {
                foreach (Tel number in Numbers(contact))
                {
                    duplicatePhoneNumbers[number] = contact;
                }
            }
            if (subscribe && !rebuilding)
            {
                SubscribeToContactChangeEvents(contact);
            }
        }

        /// <summary>
        /// Removes the contact and its numbers from the lists.
        /// </summary>
        protected void RemoveContactFromMyContacts(IContact contact)
        {
            if (contact == null)
            {
                return;
            }
            lock (myContacts.SyncRoot)
            {
                if (!AddinURI.IsNullOrEmpty(contact.SipUri))
                {
                    myContacts.Remove(contact.SipUri);
                }
            }
            lock (duplicatePhoneNumbers.SyncRoot)
            {
                foreach (AddinURI number in duplicatePhoneNumbers.Where(e => ReferenceEquals(e.Value, contact)).Select(e => e.Key).ToList())
                {
                    duplicatePhoneNumbers.Remove(number);
                }
            }
            UnSubscribeToContactChangeEvents(contact);
        }

        /// <summary>
        /// Builds the lists again (the numbers are keyed as the dialling rules now normalize them).
        /// </summary>
        protected void RebuildContacts()
        {
            List<IContact> contacts;
            lock (myContacts.SyncRoot)
            {
                contacts = myContacts.Values.ToList();
                myContacts.Clear();
            }
            InitializeDuplicatePhoneNumbers();
            foreach (IContact contact in contacts)
            {
                AddContactToListAndDuplicateList(contact, false, true);
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Rebuilt " + contacts.Count + " contacts");
        }

        protected abstract void SubscribeToContactChangeEvents(IContact contact);
        protected abstract void UnSubscribeToContactChangeEvents(IContact contact);

        #endregion
    }
}
