/*
 * Base class for a presence notification service that checks contact subscribe and unsubscribe
 * requests and passes them to subclass-specific native handlers. Initialize must run after
 * construction to take the task manager from the bootstrapper. Both list operations hold a shared
 * lock and return quietly when the enabled flag is off. They throw UcaPresenceServiceException
 * when the client manager reports the client signed out. Per-address failures are swallowed unless
 * the list has exactly one entry, in which case the exception reaches the caller.
 * NotifyUserPresenceTask adapts an ITaskResult by passing its UserObject to the abstract
 * NotifyUserPresence and marking the result successful.
 */
namespace LyncAddin
{
    using Framework;
    using Microsoft.Practices.ServiceLocation;
    using System;
    using System.Security;
    using System.Security.Permissions;
    using Galdevia.UCA.Logger;
    using Galdevia.UCA.PresenceNotificationService.Contract;
    using Galdevia.UCA.PresenceNotificationService.Server;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;

    public abstract class UcaPresenceNotificationService : IUcaPresenceNotificationService, IManageable
    {
        private const string LOGTAG = "UcaPresenceNotificationService: ";
        protected IBootstrapper bootstrapper;
        protected ITaskManager taskManager;
        /// <summary>
        /// Checked under lockObject by Subscribe and Unsubscribe. Nothing in this class sets it, so
        /// it stays false until a subclass changes it, and both operations do nothing while it is
        /// false.
        /// </summary>
        protected bool enabled;
        protected NotificationService notificationService;

        public abstract bool Enable();
        public abstract bool Disable();
        public abstract void Suspend();

        protected abstract void HandleNativeSubscription(string contactAddress);
        protected abstract void HandleNativeUnsubscription(string contactAddress);
        protected abstract void NotifyUserPresence(Object contact);

        /// <summary>
        /// Serializes Subscribe and Unsubscribe. Because it is protected, subclasses can also lock
        /// on it.
        /// </summary>
        protected Object lockObject = new Object();

        public UcaPresenceNotificationService(IBootstrapper bootstr)
        {
            this.bootstrapper = bootstr;
        }

        public void Initialize()
        {
            // Must be called before anything uses taskManager, because the constructor only stores
            // the bootstrapper.
            this.taskManager = this.bootstrapper.TaskManager;
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Initialized");
        }

        public void Subscribe(List<string> addresses)
        {
            lock (lockObject)
            {
                // Being disabled is not an error: the call is logged and ignored, unlike the
                // signed-out case below, which throws.
                if (!enabled)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Cannot subscribe presence notification. UcaPresenceNotificationService is disabled.");
                    return;
                }

                if (bootstrapper.ClientManager.IsClientSignedOut)
                {
                    string errMsg = "Cannot subscribe presence notification. Lync client is not signed in.";
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + errMsg);
                    throw new UcaPresenceServiceException(errMsg);
                }

                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "UCA processing subscribe " + this.DumpList(addresses));

                // A null list gets past the log call, because DumpList returns an empty string for
                // it, but it throws when enumerated here.
                foreach (string addr in addresses)
                {
                    try
                    {
                        this.Subscribe(addr);
                    }
                    catch (Exception)
                    {
                        // With one address the caller sees the exception, for example an
                        // ArgumentException for "tel:123". With two or more, a bad entry is
                        // skipped, so ["sip:a", "bob"] subscribes sip:a and drops "bob", leaving
                        // only the error log from Subscribe(string).
                        if (addresses.Count == 1)
                        {
                            throw;
                        }
                        // else continue on to next address.
                    }
                }
            }
        }

        /// <summary>
        /// Puts a newline before each entry for logging, so ["sip:a", "sip:b"] gives
        /// "\nsip:a\nsip:b"; a null or empty list gives an empty string.
        /// </summary>
        private String DumpList(List<string> sList)
        {
            if (sList == null || sList.Count == 0)
            {
                return String.Empty;
            }

            StringBuilder sb = new StringBuilder();

            foreach (string s in sList)
            {
                sb.Append('\n');
                sb.Append(s);
            }

            return sb.ToString();
        }

        private void Subscribe(string contactAddress)
        {
            // The prefix check is case-sensitive, so "SIP:alice" is rejected along with null and
            // any non-sip address.
            if (contactAddress == null || !(contactAddress.StartsWith("sip:")))
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Error, LOGTAG + "Cannot subscribe for presence notification of " + (contactAddress != null ? contactAddress : "null") + ". It is not a sip address");
                throw new ArgumentException("Argument is not a sip address");
            }
            HandleNativeSubscription(contactAddress);
        }

        public void Unsubscribe(List<string> addresses)
        {
            lock (lockObject)
            {
                // Unlike Subscribe, this logs the request before the enabled check, so ignored
                // unsubscribe calls still appear in the log.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "UCA processing unsubscribe " + this.DumpList(addresses));

                if (!enabled)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Cannot unsubscribe presence notification. UcaPresenceNotificationService is disabled.");
                    return;
                }

                if (bootstrapper.ClientManager.IsClientSignedOut)
                {
                    string errMsg = "Cannot unsubscribe presence notification. Lync client is not signed in.";
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + errMsg);
                    throw new UcaPresenceServiceException(errMsg);
                }

                foreach (string addr in addresses)
                {
                    try
                    {
                        // Null or empty entries are skipped without error. No "sip:" prefix check
                        // is made here, so any other string goes straight to the native handler.
                        if (string.IsNullOrEmpty(addr))
                        {
                            continue;
                        }

                        this.HandleNativeUnsubscription(addr);
                    }
                    catch (Exception)
                    {
                        // Follows the same rule as Subscribe: the exception is rethrown only when
                        // the list holds a single address.
                        if (addresses.Count == 1)
                        {
                            throw;
                        }
                        // else continue on to next address.
                    }
                }
            }
        }

        // ================================================ Support methods ==========================================================
        protected void NotifyUserPresenceTask(ITaskResult taskResult)
        {
            // Success is set only if NotifyUserPresence returns normally; an exception leaves it
            // unchanged and propagates to the caller.
            NotifyUserPresence(taskResult.UserObject);
            taskResult.Success = true;
        }

    }
}
