/*
 * Declares wrappers over Lync client objects: the client, conversations and their windows,
 * contacts and their endpoints, participants, the signed-in self, and helper interfaces that act
 * on them. Native objects are passed around only as object through NativeObject, and enum values
 * as int properties. A typical path runs from ILNativeClient or ILContactUtils to an ILContact,
 * then through ILConversationUtils to an ILConversation and its ILConversationWindow. Event
 * hookups come as Subscribe and Unsubscribe pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework;
 
namespace LyncAddin.LyncNativeInterfaces
{
    /// <summary>
    /// This interface has only the unsubscribe side of contact change events; subscribing happens
    /// per contact through ILContactUtils.SubscribeToContactChangeEvents.
    /// </summary>
    public interface ILNativeClient
    {
        String Uri { get; }
        string GetSelfWorkPhone { get; }
        string GetSelfURI { get; }
        Tel GetMyPhoneNumber(PhoneNumberType type);
        void UnSubscribeToContactChangeEvents();
        void SubscribeToLifeCycleEvents();
        void UnSubscribeToLifeCycleEvents();
        bool ClientIsSignedIn { get; }
        bool ClientIsRunning { get; }
        void ReleaseInstance();
        void CreateConversationWindow(AddinURI contactUri, IConversation con);
        ILContact GetContactByUri(string uri);
        /// <summary>
        /// The search value is typed object and the field is a string, so the implementation
        /// decides how matching works and what comes back when nothing matches.
        /// </summary>
        ILContact NativeContactSearch(Object searcValue, string searchField);
        bool IsClientSignBack { get; }

    }
   
    /// <summary>
    /// Equals and GetHashCode are redeclared so wrappers can be compared through the interface. Two
    /// wrappers around one native object compare equal only if the implementation overrides both,
    /// and the two must agree for hashed collections. The same holds for ILConversationWindow,
    /// ILContact, ILContactEndpoint, ILSelf and ILParticipant.
    /// </summary>
    public interface ILConversation
    {
        object NativeObject { get; }
        bool Equals(Object obj);
        int GetHashCode();
        void End();
    }

    public interface ILConversationWindow
    {
        object NativeObject { get; }
        /// <summary>
        /// Handle gives the window handle as an IntPtr for Win32 calls; Move takes left then top,
        /// and Resize takes width then height.
        /// </summary>
        IntPtr Handle { get; }
        void Close();
        int Width { get; }
        int Height { get; }
        int Left { get; }
        int Top { get; }
        int MinHeight { get; }
        void Move(int left, int top);
        void Resize(int width, int height);
        bool Equals(object obj);
        int GetHashCode();
    }

    public interface ILConversationHelper
    {
        void CreateNativeConversation(string[] ptcpts, string contextData);
        void SubscribeForInstantMessageEvents();
        void UnsubscribeForInstantMessageEvents();
        bool CheckIMSession();
    }

    public interface ILConversationUtils
    {
        /// <summary>
        /// A helper is created from one LyncAddinConversation, and its IM event Subscribe and
        /// Unsubscribe calls form a pair to keep balanced.
        /// </summary>
        ILConversationHelper CreateConversationHelper(LyncAddinConversation conversation);
        string GetStringParticipantList(ILConversation conversation);
        /// <summary>
        /// The cm argument is an untyped object, so the compiler does not check what is passed
        /// here, to IsConversationInConversationManager, or to ILContactUtils.GetContacts.
        /// </summary>
        void SubscribeToConversationEvents(Object cm);
        void UnSubscribeToConversationEvents(Object cm);
        int GetParticipantCount(ILConversation con);
        ContactDictionary GetParticipants(ILConversation con);
        bool IsConversationInConversationManager(Object cm, ILConversation con);
        bool IsContactInParticipantConversation(IContact contact, ILParticipant participant);
        ILConversationWindow GetConversationWindow(ILConversation con);
        IList<ILConversation> GetNativeConversations { get; }
        void AddParticipant(ILConversation conver, ILContact con);
        void RemoveParticipant(ILConversation conver, AddinURI uri);
        /// <summary>
        /// GetConversation is overloaded to find a conversation from its window or from a
        /// participant, the reverse of GetConversationWindow and GetParticipants.
        /// </summary>
        ILConversation GetConversation(ILConversationWindow conWin);
        string GetContactURI(ILParticipant part);
        ILConversation GetConversation(ILParticipant part);
        void SendIMMessage(ILConversation con, string message);
        void SendIMMessageHTML(ILConversation con, string message);
    }

    public interface ILContact
    {
        /// <summary>
        /// The int selects a kind of contact information, as read from ILContactInformationType;
        /// the result is an object, so callers cast it to the type that kind carries.
        /// </summary>
        object GetContactInformation(int contactInformationType);
        List<ILContactEndpoint> GetContactEndPointInformation();
        string Uri { get; }
        Object NativeObject { get; }
        bool Equals(Object obj);
        int GetHashCode();
    }

    public interface ILContactEndpoint
    {
        /// <summary>
        /// Type is a plain int, compared against the values read from ILContactEndpointType.
        /// </summary>
        int Type{ get;}
        string Uri { get; }
        bool Equals(Object obj);
        int GetHashCode();
    }

    public interface ILContactUtils
    {
        List<ILContact> GetContacts(Object cm);
        void UnSubscribeToContactChangeEvents(ILContact myContact);
        void SubscribeToContactChangeEvents(ILContact contact);
        bool HasContactDuplicate(String contactURI);
        IList<Object> GetCustomActivityList(ILContact contact);        
        int GetContactActivity(ILContact contact);       
    }

    public interface ILUtils
    {
        string GetLocalStringValue(object s);
        void InitNativeClient();
        System.Windows.FrameworkElement GetIncomingToastImage(string contactURI);
    }
    
    public interface ILSelf
    {
        ILContact Contact { get; }
        void SetPresence(LyncPresenceState state);
        void UpdatePresence(string parm);
        bool Equals(object obj);
        string Email { get; }
        int GetHashCode();
    }

    public interface ILParticipant
    {
        object NativeObject { get; }
        bool Equals(object obj);
        int GetHashCode();
    }

    // Note this is an artificial enum,
    // Here we create it to separate Lync specific values from AddinUtils
    // they are intended to be 1:1 mapped to the Lync enum
    // Lync enum values are at http://msdn.microsoft.com/en-us/library/office/hh243656(v=office.14).aspx
    public interface ILContactAvailability
    {
        int None { get; }
        int Away { get; }
        int Invalid { get; }
        int TemporarilyAway { get; }
        int DoNotDisturb { get; }
        int Busy { get; }
        int FreeIdle { get; }
        int Free { get; }
        int BusyIdle { get; }
        int Offline { get; }
    }

    // Note this is an artificial enum,
    // Here we create it to separate Lync specific values from AddinUtils
    // they are intended to be 1:1 mapped to the Lync enum
    // Lync enum values are at http://msdn.microsoft.com/en-us/library/office/hh243737(v=office.14).aspx
    public interface ILContactEndpointType
    {
        int Invalid { get; }
        int WorkPhone { get; }
        int MobilePhone { get; }
        int HomePhone { get; }
        int OtherPhone { get; }
        int Lync { get; }
        int VoiceMail { get; }
    }

    // Note this is an artificial enum,
    // Here we create it to separate Lync specific values from AddinUtils
    // they are intended to be 1:1 mapped to the Lync enum
    // Lync enum values are at http://msdn.microsoft.com/en-us/library/office/hh225906(v=office.14).aspx
    public interface ILContactInformationType
    {
        int Invalid { get; }
        int Availability { get; }
        int ActivityId { get; }
        int LocationName { get; }
        int TimeZone { get; }
        int TimeZoneBias { get; }
        int MeetingSubject { get; }
        int MeetingLocation { get; }
        int Activity { get; }
        int CustomActivity { get; }
        int IdleStartTime { get; }
        int DisplayName { get; }
        int InstantMessageAddresses { get; }
        int PrimaryEmailAddress { get; }
        int EmailAddresses { get; }
        int Title { get; }
        int Company { get; }
        int Department { get; }
        int Office { get; }
        int HomePageUrl { get; }
        int Photo { get; }
        int DefaultNote { get; }
        int DefaultNoteType { get; }
        int PersonalNote { get; }
        int OutOfficeNote { get; }
        int SourceNetwork { get; }
        int IconUrl { get; }
        int IconStream { get; }
        int ContactEndpoints { get; }
        int CurrentCalendarState { get; }
        int NextCalendarState { get; }
        int NextCalendarStateStartTime { get; }
        int Reserved1 { get; }
        int CapabilityString { get; }
        int Capabilities { get; }
        int ContactType { get; }
        int Description { get; }
        int Reserved2 { get; }
        int FirstName { get; }
        int LastName { get; }
        int Reserved3 { get; }
        int Reserved4 { get; }
        int Reserved5 { get; }
        int Reserved6 { get; }
        int Reserved7 { get; }
    }
}
