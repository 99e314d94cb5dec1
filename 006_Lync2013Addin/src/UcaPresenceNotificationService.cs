/*
 * Connects Lync contact presence to a presence notification service. Enable fills the list of
 * contact information types and starts a NotificationService; after that, each subscribed address
 * gets one Lync ContactSubscription and a ContactInformationChanged handler. Each change, and each
 * new subscription, queues a background task whose presence update is built by GetUserPresence and
 * raised through UserPresenceUpdated. The subscriptions dictionary and contactInfos list are
 * shared by all of these paths, and each path locks lockObject from the base class before touching
 * them. Disable tears everything down, while Suspend drops only the Lync subscriptions and keeps
 * the service enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Microsoft.Lync.Model;
using LyncAddin;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.PresenceNotificationService.Contract.Events;
using Galdevia.UCA.PresenceNotificationService.Contract.Interfaces;
using Galdevia.UCA.PresenceNotificationService.Server;

namespace Lync2013Addin
{
    public class UcaPresenceNotificationService : LyncAddin.UcaPresenceNotificationService, Framework.IUcaPresenceNotificationService, Framework.IManageable,
                                                  IPresenceController, IPresenceSubscription
    {
        private const string LOGTAG = "2013" + "UcaPresenceNotificationService: ";

        /// <summary>
        /// Keyed by the Lync Contact object, with at most one ContactSubscription per contact; it
        /// is created in Enable and set to null in Disable, so Enable must run before any
        /// subscription is handled.
        /// </summary>
        private Dictionary<Contact, ContactSubscription> subscriptions;
        /// <summary>
        /// The information types requested by every Subscribe call in HandleNativeSubscription;
        /// GetUserPresence reads a subset of them back.
        /// </summary>
        private List<ContactInformationType> contactInfos;

        public event System.EventHandler<UserPresenceEventArgs> UserPresenceUpdated;

        public UcaPresenceNotificationService(Framework.IBootstrapper bootstr) : base(bootstr)
        {
        }

        public override bool Enable()
        {
            lock (lockObject)
            {
                // Each Enable call starts with a new, empty dictionary and a new list of
                // information types.
                subscriptions = new Dictionary<Contact, ContactSubscription>();

                contactInfos = new List<ContactInformationType>();
                contactInfos.Add(ContactInformationType.Availability);
                contactInfos.Add(ContactInformationType.PersonalNote);
                contactInfos.Add(ContactInformationType.CustomActivity);
                contactInfos.Add(ContactInformationType.Activity);
                contactInfos.Add(ContactInformationType.ActivityId);
                contactInfos.Add(ContactInformationType.LocationName);
                contactInfos.Add(ContactInformationType.TimeZoneBias);
                contactInfos.Add(ContactInformationType.IdleStartTime);
                contactInfos.Add(ContactInformationType.OutOfficeNote);
                contactInfos.Add(ContactInformationType.CurrentCalendarState);
                contactInfos.Add(ContactInformationType.NextCalendarState);
                contactInfos.Add(ContactInformationType.NextCalendarStateStartTime);
                contactInfos.Add(ContactInformationType.Capabilities);
                
                
                DirectoryData dd = new DirectoryData();
                dd.DirCustomFieldName = "msRTCSIP-PrimaryUserAddress";
                // The service receives this instance as its controller, along with the directory
                // field name set just above.
                notificationService = new NotificationService(this,dd);
                

                try
                {
                    // If Start fails with anything but OutOfMemoryException, the failure is logged
                    // and false is returned without setting enabled. The dictionary, list and
                    // service object assigned above are still kept.
                    notificationService.Start();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, e, LOGTAG + "Failed to start notificationService.");
                    return false;
                }

                enabled = true;
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Enabled");
                return true;
            }
        }

        public override bool Disable()
        {
            lock (lockObject)
            {
                // A second Disable, or a Disable before Enable succeeded, returns true without
                // doing anything.
                if (!enabled) return true;

                enabled = false;

                // The keys are copied first because HandleNativeUnsubscription removes entries
                // from the dictionary; enumerating the dictionary itself while it changes would
                // throw InvalidOperationException.
                List<Contact> contacts = new List<Contact>(subscriptions.Keys);
                foreach (Contact contact in contacts)
                {
                    try
                    {
                        // A failure for one contact is swallowed so the remaining contacts are
                        // still unsubscribed; only OutOfMemoryException escapes.
                        HandleNativeUnsubscription(contact);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception )
                    {
                    }    
                }
                subscriptions.Clear();
                subscriptions = null;

                contactInfos.Clear();
                contactInfos = null;

                // The service is stopped only after all Lync subscriptions have been released.
                notificationService.Stop();
                notificationService = null;

                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Disabled");
                return true;
            }        
        }

        /// <summary>
        /// The client is away for a while (signed out): the Lync subscriptions are dropped, the service and its subscribers stay.
        /// </summary>
        public override void Suspend()
        {
            lock (lockObject)
            {
                // Suspend leaves enabled true and keeps the service, so later subscriptions are
                // handled again without calling Enable.
                if (!enabled) return;

                // The loop iterates over a copy of the keys for the same reason as in Disable.
                // Unlike Disable, it does not catch the exceptions that HandleNativeUnsubscription
                // rethrows.
                foreach (Contact contact in new List<Contact>(subscriptions.Keys))
                {
                    HandleNativeUnsubscription(contact);
                }
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Suspended");
            }
        }

        #region Implementation of the abstract functions of UcaPresenceNotificationService

        protected override void HandleNativeSubscription(string contactAddress)
        {
            lock (lockObject)
            {
                try
                {
                    ContactManager contactManager = LyncClient.GetClient().ContactManager;

                    Contact contact = contactManager.GetContactByUri(contactAddress);
                    // Adding the same address twice returns here, so a contact never gets a second
                    // handler or subscription.
                    if (subscriptions.ContainsKey(contact))
                    {
                        ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Presence subscription for " + contactAddress + " already exist.");
                        return;
                    }
                    // The handler is attached before Subscribe so that changes reported once the
                    // subscription is live are not missed.
                    contact.ContactInformationChanged += new System.EventHandler<ContactInformationChangedEventArgs>(ContactInformationChanged);

                    ContactSubscription subscription = LyncClient.GetClient().ContactManager.CreateSubscription();
                    subscription.AddContact(contact);
                    //has to be ContactSubscriptionRefreshRate.Low to avoind a bad behavior from Lync UCSQuery returning an error on the second polling
                    subscription.Subscribe(ContactSubscriptionRefreshRate.Low, contactInfos);
                    subscriptions.Add(contact, subscription);

                    // The first presence snapshot is pushed right away at Medium priority; later
                    // changes are queued at High priority from ContactInformationChanged.
                    taskManager.SubmitTaskToBackground(new Framework.BackgroundTask(NotifyUserPresenceTask, "NotifyInitialUserPresence", Framework.Priority.Medium, contact));
                    ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Subscribed presence notification for " + contactAddress);
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, e, LOGTAG + "Cannot subscribe presence notification for " + contactAddress);

                    // The exception is rethrown after logging so the caller sees that the
                    // subscription failed.
                    throw;
                }
            }        
        }

        protected override void HandleNativeUnsubscription(string contactAddress)
        {
            lock (lockObject)
            {
                try
                {
                    ContactManager contactManager = LyncClient.GetClient(false).ContactManager;

                    Contact contact = contactManager.GetContactByUri(contactAddress);
                    
                    // The address is resolved to a Contact, and the Contact overload does the
                    // actual work.
                    HandleNativeUnsubscription(contact);
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, e, LOGTAG + "Cannot unsubscribe presence notification for " + contactAddress);

                    throw;
                }
            }
        }

        /// <summary>
        /// Unsubscribes by Contact object; a null contact or one not in the dictionary is a no-op.
        /// ItemNotFound, ClientNotFound and InvalidCast exceptions are swallowed, and any other
        /// exception is logged and rethrown.
        /// </summary>
        protected void HandleNativeUnsubscription(Contact contact)
        {
            lock (lockObject)
            {
                try
                {
                    if (contact == null || !subscriptions.ContainsKey(contact)) return;

                    ContactSubscription subscription = null;

                    if (subscriptions.TryGetValue(contact, out subscription))
                    {
                        subscription.Unsubscribe();
                    }
                    // A newly created delegate still removes the handler added in
                    // HandleNativeSubscription, because delegate removal matches on target and
                    // method.
                    contact.ContactInformationChanged -= new System.EventHandler<ContactInformationChangedEventArgs>(ContactInformationChanged);
                    subscriptions.Remove(contact);

                    ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Unsubscribed presence notification for " + contact.Uri);
                }
                catch (ItemNotFoundException)
                {
                }
                catch (ClientNotFoundException)
                {
                }
                catch (System.InvalidCastException)
                {
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, e, LOGTAG + "Cannot unsubscribe presence notification for " + contact.Uri);

                    throw;
                }
            }
        }

        private void ContactInformationChanged(object sender, ContactInformationChangedEventArgs args)
        {
            // The sender is the Contact that raised the event; it is passed as the task argument,
            // and NotifyUserPresence casts it back to Contact.
            taskManager.SubmitTaskToBackground(new Framework.BackgroundTask(NotifyUserPresenceTask, "NotifyUserPresence", Framework.Priority.High, sender));
        }

        protected override void NotifyUserPresence(Object contactObj)
        {
            lock (lockObject)
            {
                // if sign-out as started, don't notify presence
                if (bootstrapper != null && bootstrapper.ClientManager.IsClientSignedOut) return;

                // An argument that is not a Contact throws InvalidCastException here, outside the
                // try block below.
                Contact contact = (Contact)contactObj;
                // Tasks queued before Disable can still run afterwards; this check drops them.
                if (!enabled)
                {
                    ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Cannot notify presence for " + contact.Uri + ". UcaPresenceNotificationService is disabled");
                    return;
                }

                try
                {
                    IUserPresence userPresence = GetUserPresence(contact);

                    // The event is copied to a local first so that a subscriber leaving between
                    // the null check and the call cannot cause a null invocation.
                    EventHandler<UserPresenceEventArgs> handler = UserPresenceUpdated;
                    if (handler != null)
                    {
                        UserPresenceEventArgs args = new UserPresenceEventArgs(userPresence);

                        // Subscribers run synchronously on the background task's thread while
                        // lockObject is held.
                        handler(this, args);

                        ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Sent presence notification " + userPresence.ToString());
                    }
                }
                catch (NotSignedInException)
                {
                    // ignore client sign out
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, e, LOGTAG + "Cannot notify presence for " + contact.Uri);

                    throw;
                }
            }
        }

        private IUserPresence GetUserPresence(Contact contact)
        {
            // Builds a snapshot where each field is read separately; missing values fall back to
            // the defaults given. For example, an absent TimeZoneBias becomes 0 and an absent
            // IdleStartTime becomes DateTime.MinValue.
            UserPresence userPresence = new UserPresence();
            userPresence.User = contact.Uri;
            userPresence.Activity = GetContactInformation<string>(contact, ContactInformationType.Activity, String.Empty);
            userPresence.ActivityId = GetContactInformation<string>(contact, ContactInformationType.ActivityId, String.Empty);
            userPresence.TimeZoneBias = GetContactInformation<int>(contact, ContactInformationType.TimeZoneBias, 0);
            userPresence.IdleStartTime = GetContactInformation<DateTime>(contact, ContactInformationType.IdleStartTime, DateTime.MinValue);
            userPresence.Message = GetContactInformation<string>(contact, ContactInformationType.PersonalNote, String.Empty);
            userPresence.OutOfficeNote = GetContactInformation<string>(contact, ContactInformationType.OutOfficeNote, String.Empty);
            // When the calendar state is missing, the out-of-range value -1 is cast to
            // ContactCalendarState and passed to the translator unchanged.
            userPresence.CurrentCalendarState = CalendarStateTranslator.Translate(GetContactInformation<ContactCalendarState>(contact, ContactInformationType.CurrentCalendarState, (ContactCalendarState)(-1)));
            userPresence.NextCalendarState = CalendarStateTranslator.Translate(GetContactInformation<ContactCalendarState>(contact, ContactInformationType.NextCalendarState, (ContactCalendarState)(-1)));
            userPresence.NextCalendarStateStartTime = GetContactInformation<DateTime>(contact, ContactInformationType.NextCalendarStateStartTime, DateTime.MinValue);
            userPresence.CustomActivityStrings = CustomActivityTranslator.GetCustomActivityStrings(contact);
            userPresence.State = UserPresenceStateTranslator.Translate(contact);
            userPresence.ChannelPresences = ChannelPresenceTranslator.Translate(contact);

            return userPresence;
        }

        /// <summary>
        /// Returns defaultValue when Lync reports null or throws ItemNotFoundException. The (T)
        /// cast is an unboxing conversion, so a value of another runtime type throws
        /// InvalidCastException to the caller.
        /// </summary>
        private T GetContactInformation<T>(Contact contact, ContactInformationType infoType, T defaultValue)
        {
            T info = defaultValue;
            try
            {
                Object contactInfoValue = contact.GetContactInformation(infoType);
                if (contactInfoValue != null)
                {
                    info = (T)contactInfoValue;
                }
            }
            catch (ItemNotFoundException)
            {

            }
            return info;
        }

        #endregion

        // This is not a very elegant fix, but we need to retain backwards compability. our base class implements the contract PresenceSubscription, 
        // but the older implementations implement the explicit subscription and not the global interface.
        #region Backwards compability fix

        void IPresenceSubscription.Subscribe(List<string> contactAddresses)
        {
            // The explicit interface implementation forwards to the base class Subscribe, so
            // callers holding an IPresenceSubscription reach the same logic as callers of the base
            // class.
            base.Subscribe(contactAddresses);
        }
        void IPresenceSubscription.Unsubscribe(List<string> contactAddresses)
        {
            // Forwards to the base class Unsubscribe in the same way as Subscribe above.
            base.Unsubscribe(contactAddresses);
        }
        #endregion
    }
}
