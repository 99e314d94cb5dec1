// Stand-in for the Lync 2013 client SDK (Microsoft.Lync.Model): contacts, the self contact, groups, search and
// subscriptions, held in memory by the stand-in client (see LyncClient.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Lync.Model
{
    #region Enums

    /// <summary>Contact information kinds; the values are the native ones that the add-in's LNContactInformationType names.</summary>
    public enum ContactInformationType
    {
        Invalid = -1,
        Availability = 0,
        ActivityId = 1,
        LocationName = 2,
        TimeZone = 3,
        TimeZoneBias = 4,
        Activity = 7,
        CustomActivity = 8,
        IdleStartTime = 9,
        DisplayName = 10,
        EmailAddresses = 13,
        Title = 14,
        PersonalNote = 22,
        OutOfficeNote = 23,
        ContactEndpoints = 27,
        NextCalendarStateStartTime = 30,
        Capabilities = 33,
        ContactType = 34,
        CurrentCalendarState = 47,
        NextCalendarState = 48,
        IMAddress = 50,
        PresenceCapabilities = 52
    }

    public enum ContactAvailability
    {
        Invalid = -1,
        None = 0,
        Free = 3500,
        FreeIdle = 5000,
        Busy = 6500,
        BusyIdle = 7500,
        DoNotDisturb = 9500,
        TemporarilyAway = 12500,
        Away = 15500,
        Offline = 18500
    }

    public enum ContactEndpointType
    {
        Invalid = -1,
        WorkPhone = 0,
        MobilePhone = 1,
        HomePhone = 2,
        OtherPhone = 3,
        Lync = 4,
        VoiceMail = 5
    }

    public enum ContactCalendarState
    {
        None = 0,
        Free = 1,
        Tentative = 2,
        Busy = 3,
        OutOfOffice = 4,
        WorkingElsewhere = 5,
        BusyIdle = 6,
        Offline = 7,
        NoData = 8
    }

    public enum PublishableContactInformationType
    {
        Availability = 0,
        CustomBusyStatus = 1
    }

    public enum PresenceCapabilityType
    {
        Audio,
        Email,
        IM,
        Voicemail
    }

    [Flags]
    public enum SearchFields
    {
        DisplayName = 1
    }

    public enum SearchProviders
    {
        GlobalAddressList = 1,
        Expansion = 2
    }

    public enum SearchProviderStatusType
    {
        SyncSucceeded = 0,
        SyncFailed = 1
    }

    [Flags]
    public enum SearchOptions
    {
        Default = 0,
        IncludeContactsWithoutSipOrTelUri = 1
    }

    public enum ContactSubscriptionRefreshRate
    {
        Low,
        High
    }

    #endregion

    /// <summary>A phone or Lync endpoint of a contact.</summary>
    public class ContactEndpoint
    {
        public ContactEndpoint(ContactEndpointType type, string uri)
        {
            Type = type;
            Uri = uri;
        }

        public ContactEndpointType Type { get; private set; }
        public string Uri { get; private set; }
    }

    /// <summary>One of the signed-in user's own phones.</summary>
    public class Phone
    {
        internal Phone(ContactEndpoint endpoint)
        {
            Endpoint = endpoint;
        }

        public ContactEndpoint Endpoint { get; private set; }
    }

    /// <summary>A text with its locale, e.g. a custom activity.</summary>
    public class LocaleString
    {
        public LocaleString(int localeId, string value)
        {
            LocaleId = localeId;
            Value = value;
        }

        public int LocaleId { get; private set; }
        public string Value { get; private set; }
    }

    /// <summary>The availability of a contact on one channel.</summary>
    public class PresenceCapability
    {
        public PresenceCapability(PresenceCapabilityType type, int availability)
        {
            Type = type;
            Availability = availability;
        }

        public PresenceCapabilityType Type { get; private set; }
        public int Availability { get; private set; }
    }

    public class ContactInformationChangedEventArgs : EventArgs
    {
        internal ContactInformationChangedEventArgs(IList<ContactInformationType> changed)
        {
            ChangedContactInformation = changed;
        }

        public IList<ContactInformationType> ChangedContactInformation { get; private set; }
    }

    /// <summary>A person known to the client, with the information published for it.</summary>
    public class Contact
    {
        private readonly object sync = new object();
        private readonly Dictionary<ContactInformationType, object> information = new Dictionary<ContactInformationType, object>();

        internal Contact(string uri)
        {
            Uri = uri;
            information[ContactInformationType.Availability] = ContactAvailability.None;
            // a contact whose presence Lync doesn't know has no presence capabilities: an empty collection, never none
            information[ContactInformationType.PresenceCapabilities] = new List<object>();
        }

        public string Uri { get; private set; }

        public event EventHandler<ContactInformationChangedEventArgs> ContactInformationChanged;

        public object GetContactInformation(ContactInformationType contactInformationType)
        {
            lock (sync)
            {
                object value;
                information.TryGetValue(contactInformationType, out value);
                return value;
            }
        }

        public IDictionary<ContactInformationType, object> GetContactInformation(IEnumerable<ContactInformationType> contactInformationTypes)
        {
            lock (sync)
            {
                // every type asked for is in the answer, without a value (null) when the contact has none
                Dictionary<ContactInformationType, object> result = new Dictionary<ContactInformationType, object>();
                foreach (ContactInformationType type in contactInformationTypes)
                {
                    object value;
                    information.TryGetValue(type, out value);
                    result[type] = value;
                }
                return result;
            }
        }

        /// <summary>Host side: the server publishes new information for this contact.</summary>
        public void SetContactInformation(IDictionary<ContactInformationType, object> values)
        {
            lock (sync)
            {
                foreach (KeyValuePair<ContactInformationType, object> value in values)
                {
                    information[value.Key] = value.Value;
                }
            }
            EventHandler<ContactInformationChangedEventArgs> handler = ContactInformationChanged;
            if (handler != null)
            {
                handler(this, new ContactInformationChangedEventArgs(values.Keys.ToList()));
            }
        }

        public override string ToString()
        {
            return Uri;
        }
    }

    /// <summary>The signed-in user.</summary>
    public class Self
    {
        internal Self(Contact contact)
        {
            Contact = contact;
        }

        public Contact Contact { get; private set; }

        /// <summary>The custom busy status "in a call".</summary>
        private const int InACallBusyStatus = 1;

        /// <summary>The availability the contact had before the user published one (null: none published).</summary>
        private ContactAvailability? ownAvailability;

        /// <summary>The user's own phone of the given type, from the self contact's phones.</summary>
        public Phone GetPhone(ContactEndpointType type)
        {
            object phones;
            if (Contact.GetContactInformation(new[] { ContactInformationType.ContactEndpoints }).TryGetValue(ContactInformationType.ContactEndpoints, out phones) && phones != null)
            {
                foreach (ContactEndpoint endpoint in ((IEnumerable)phones).OfType<ContactEndpoint>())
                {
                    if (endpoint.Type == type)
                    {
                        return new Phone(endpoint);
                    }
                }
            }
            throw new ItemNotFoundException("No " + type + " for " + Contact.Uri);
        }

        /// <summary>
        /// Publishes the user's availability (and custom busy status, as the self contact's activity) as the self contact's
        /// presence. Availability None withdraws the published one: the contact shows the availability it had before.
        /// </summary>
        public IAsyncResult BeginPublishContactInformation(IDictionary<PublishableContactInformationType, object> values, AsyncCallback callback, object state)
        {
            // The values go straight into the self contact's own information and raise its
            // ContactInformationChanged during this call. The Lync SDK sends the publication to
            // the server instead.
            Dictionary<ContactInformationType, object> published = new Dictionary<ContactInformationType, object>();
            object value;
            if (values.TryGetValue(PublishableContactInformationType.Availability, out value))
            {
                ContactAvailability availability = (ContactAvailability)Convert.ToInt32(value);
                if (availability == ContactAvailability.None)
                {
                    published[ContactInformationType.Availability] = ownAvailability ?? ContactAvailability.None;
                    published[ContactInformationType.ActivityId] = null;
                    ownAvailability = null;
                }
                else
                {
                    if (ownAvailability == null)
                    {
                        ownAvailability = (ContactAvailability)(Contact.GetContactInformation(ContactInformationType.Availability) ?? ContactAvailability.None);
                    }
                    published[ContactInformationType.Availability] = availability;
                }
            }
            if (values.TryGetValue(PublishableContactInformationType.CustomBusyStatus, out value))
            {
                // Lync shows the custom busy status by its activity token (a string): "on-the-phone" for the status "in a call" (1)
                published[ContactInformationType.ActivityId] = Convert.ToInt32(value) == InACallBusyStatus ? "on-the-phone" : value.ToString();
            }
            Contact.SetContactInformation(published);
            return CompletedAsyncResult.Complete(callback, state, null);
        }

        public void EndPublishContactInformation(IAsyncResult ar)
        {
            CompletedAsyncResult.End(ar);
        }
    }

    public class SearchResults
    {
        internal SearchResults(IList<Contact> contacts)
        {
            Contacts = contacts;
        }

        public IList<Contact> Contacts { get; private set; }
    }

    /// <summary>A presence subscription to a set of contacts.</summary>
    public class ContactSubscription
    {
        private readonly List<Contact> contacts = new List<Contact>();

        public void AddContact(Contact contact)
        {
            contacts.Add(contact);
        }

        /// <summary>
        /// Subscribe only sets IsSubscribed and ignores both the refresh rate and the information
        /// types, so no presence is fetched. The Lync SDK instead starts a presence subscription
        /// with the server for the contacts added to it.
        /// </summary>
        public void Subscribe(ContactSubscriptionRefreshRate refreshRate, IEnumerable<ContactInformationType> contactInformationTypes)
        {
            IsSubscribed = true;
        }

        public void Unsubscribe()
        {
            IsSubscribed = false;
        }

        internal bool IsSubscribed { get; private set; }
    }

    /// <summary>The user's contacts: one Contact per URI, in groups.</summary>
    public class ContactManager
    {
        private readonly LyncClient client;
        private readonly Dictionary<string, Contact> contacts = new Dictionary<string, Contact>(StringComparer.OrdinalIgnoreCase);

        internal ContactManager(LyncClient client)
        {
            this.client = client;
            Groups = new Group.GroupCollection();
        }

        public Group.GroupCollection Groups { get; private set; }

        public Contact GetContactByUri(string uri)
        {
            if (string.IsNullOrEmpty(uri))
            {
                throw new ArgumentException("A contact needs a URI.", "uri");
            }
            lock (contacts)
            {
                Contact contact;
                if (!contacts.TryGetValue(uri, out contact))
                {
                    contact = new Contact(uri);
                    contacts.Add(uri, contact);
                }
                return contact;
            }
        }

        /// <summary>Host side: a contact in the user's contact list, in the named group.</summary>
        public Contact AddContact(string groupName, string uri, string displayName)
        {
            Contact contact = GetContactByUri(uri);
            contact.SetContactInformation(new Dictionary<ContactInformationType, object> { { ContactInformationType.DisplayName, displayName } });
            Groups.GetOrAdd(groupName).Add(contact);
            return contact;
        }

        /// <summary>
        /// This stub always answers SyncSucceeded, whatever provider is asked about. The Lync SDK
        /// reports the provider's actual synchronization state.
        /// </summary>
        public SearchProviderStatusType GetSearchProviderStatus(SearchProviders provider)
        {
            return SearchProviderStatusType.SyncSucceeded;
        }

        /// <summary>Finds the known contacts whose display name contains the text.</summary>
        public IAsyncResult BeginSearch(string searchString, SearchProviders providers, SearchFields fields, SearchOptions options,
            uint maxResults, AsyncCallback callback, object state)
        {
            // The search ignores the providers, fields and options and looks only at contacts this
            // ContactManager already holds, matching the text inside their display names. The Lync
            // SDK searches the chosen providers, such as the global address list.
            client.CheckSignedIn();
            List<Contact> found;
            lock (contacts)
            {
                found = contacts.Values.Where(c =>
                {
                    object name = c.GetContactInformation(new[] { ContactInformationType.DisplayName }).Values.FirstOrDefault();
                    return name is string && ((string)name).IndexOf(searchString, StringComparison.OrdinalIgnoreCase) >= 0;
                }).Take(maxResults == 0 ? int.MaxValue : (int)maxResults).ToList();
            }
            return CompletedAsyncResult.Complete(callback, state, new SearchResults(found));
        }

        public SearchResults EndSearch(IAsyncResult ar)
        {
            return (SearchResults)CompletedAsyncResult.End(ar);
        }

        public ContactSubscription CreateSubscription()
        {
            return new ContactSubscription();
        }
    }
}

namespace Microsoft.Lync.Model.Group
{
    /// <summary>A group of the user's contact list.</summary>
    public class Group : IEnumerable<Contact>
    {
        private readonly List<Contact> contacts = new List<Contact>();

        internal Group(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        internal void Add(Contact contact)
        {
            if (!contacts.Contains(contact))
            {
                contacts.Add(contact);
            }
        }

        public IEnumerator<Contact> GetEnumerator()
        {
            return contacts.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class GroupCollection : IEnumerable<Group>
    {
        private readonly List<Group> groups = new List<Group>();

        internal Group GetOrAdd(string name)
        {
            Group group = groups.FirstOrDefault(g => g.Name == name);
            if (group == null)
            {
                group = new Group(name);
                groups.Add(group);
            }
            return group;
        }

        public IEnumerator<Group> GetEnumerator()
        {
            return groups.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
