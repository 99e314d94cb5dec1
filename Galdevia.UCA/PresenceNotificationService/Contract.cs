// The contract of the presence notification service: what the add-in publishes about its users' presence to the
// programs on this machine that subscribe to it (the server is NotificationService, in Server.cs).
using System;
using System.Collections.Generic;
using Galdevia.UCA.PresenceNotificationService.Contract.Enums;
using Galdevia.UCA.PresenceNotificationService.Contract.Events;

namespace Galdevia.UCA.PresenceNotificationService.Contract
{
    /// <summary>
    /// A subscription or unsubscription that the service cannot carry out (e.g. the client is not signed in).
    /// </summary>
    public class UcaPresenceServiceException : Exception
    {
        public UcaPresenceServiceException(string message) : base(message)
        {
        }
    }
}

namespace Galdevia.UCA.PresenceNotificationService.Contract.Enums
{
    public enum UserPresenceState
    {
        Unknown, None, Available, AvailableIdle, Busy, BusyIdle, DoNotDisturb, BeRightBack, Away, Offline
    }

    public enum ChannelPresenceState
    {
        Unknown, Available, Busy, DND, Away, Offline
    }

    public enum CommunicationChannel
    {
        Any, IM, Phone, Mobile, SignedIn, OwnURL, Email, ChatAndCollaboration, AudioCall, Voicemail
    }

    public enum ContactCalendarState
    {
        None, Free, Tentative, Busy, OutOfOffice, WorkingElsewhere, BusyIdle, Offline, NoData
    }
}

namespace Galdevia.UCA.PresenceNotificationService.Contract.Interfaces
{
    public interface ICustomActivityString
    {
        int LocaleId { get; set; }
        string Value { get; set; }
    }

    public interface IChannelPresence
    {
        CommunicationChannel Channel { get; set; }
        string Contact { get; set; }
        string Message { get; set; }
        ChannelPresenceState State { get; set; }
    }

    public interface IUserPresence
    {
        string Activity { get; set; }
        string ActivityId { get; set; }
        string User { get; set; }
        string Message { get; set; }
        UserPresenceState State { get; set; }
        List<IChannelPresence> ChannelPresences { get; set; }
        ContactCalendarState CurrentCalendarState { get; set; }
        List<ICustomActivityString> CustomActivityStrings { get; set; }
        DateTime IdleStartTime { get; set; }
        ContactCalendarState NextCalendarState { get; set; }
        DateTime NextCalendarStateStartTime { get; set; }
        string OutOfficeNote { get; set; }
        int TimeZoneBias { get; set; }
    }

    /// <summary>
    /// The presence source the service serves: it raises each user's presence when it changes.
    /// </summary>
    public interface IPresenceController
    {
        event EventHandler<UserPresenceEventArgs> UserPresenceUpdated;
    }

    /// <summary>
    /// Starts and stops the watching of users' presence for the service's subscribers.
    /// </summary>
    public interface IPresenceSubscription
    {
        void Subscribe(List<string> contactAddresses);
        void Unsubscribe(List<string> contactAddresses);
    }
}

namespace Galdevia.UCA.PresenceNotificationService.Contract.Events
{
    public class UserPresenceEventArgs : EventArgs
    {
        public UserPresenceEventArgs(Interfaces.IUserPresence userPresence)
        {
            UserPresence = userPresence;
        }

        public Interfaces.IUserPresence UserPresence { get; private set; }
    }
}

// Namespaces the files name only in `using` lines.
namespace Galdevia.UCA.PresenceNotificationService.Contract.Constants { }
namespace Galdevia.UCA.PresenceNotificationService.Contract.LocalizationTypes { }
namespace Galdevia.UCA.PresenceNotificationService.Contract.NotificationModel { }
namespace Galdevia.UCA.PresenceNotificationService.Server.SubscribeNotify { }
