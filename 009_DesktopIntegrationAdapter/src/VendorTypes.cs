/*
 * Gives XmlSerializer the shapes of the server's private data and vendor events, all in the
 * ECMA-323 CSTA edition 4 namespace. Types with XmlRoot can be deserialized as whole documents.
 * Those with only XmlType, such as partyInfo, participantInfo and instantMessage, appear nested
 * inside them. Only the two arrays carry an element name of their own, so every other property
 * name is its XML element name, and renaming a property changes what is read. Codes whose values
 * are not known derive from VendorCode, which keeps the element text as a string.
 */
using System;
using System.Xml.Serialization;

// The CTI server's own (vendor) events, private data and enumerations that the handlers and generated classes name.
// Their schema is not in the tree: the shapes are those the handlers read; codes whose values are unknown keep their text.
namespace DesktopIntegration.Adapter
{
    #region Private data

    /// <summary>A service flag in private data: intValue names the service (1 recording, 2 manual recording, 3 conference).</summary>
    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class additionalInfo
    {
        /// <summary>
        /// When an element is missing, XmlSerializer leaves the member at its default. An absent
        /// intValue therefore reads as 0, which matches none of the listed services, and an absent
        /// booleanFlag reads as false.
        /// </summary>
        public int intValue { get; set; }
        public bool booleanFlag { get; set; }
    }

    /// <summary>
    /// A nested type only: it has no XmlRoot, so it is read as the callingPartyInfo or
    /// calledPartyInfo element of additionalCallInfo.
    /// </summary>
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class partyInfo
    {
        public string callerName { get; set; }
    }

    /// <summary>Names of the parties of a call and the kind of endpoint the call is at.</summary>
    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class additionalCallInfo
    {
        public partyInfo callingPartyInfo { get; set; }
        public partyInfo calledPartyInfo { get; set; }
        /// <summary>
        /// An enum member, so a missing endpointType element reads as PRIMARY, the first value;
        /// text other than PRIMARY or SECONDARY makes XmlSerializer fail the deserialization.
        /// </summary>
        public EndpointType endpointType { get; set; }
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class participantInfo
    {
        public string participantNumber { get; set; }
        public string participantName { get; set; }
        public CallStateInfo callState { get; set; }
    }

    /// <summary>Names and call states of the participants of a conference.</summary>
    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class additionalConferenceInfo
    {
        /// <summary>
        /// Each participant is a repeated participant element directly inside the root, with no
        /// wrapping list element.
        /// </summary>
        [XmlElement("participant")]
        public participantInfo[] participants { get; set; }
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum EndpointType { PRIMARY, SECONDARY }

    /// <summary>Services of a call; NONE marks an unset entry of the list.</summary>
    public enum AdditionalServiceType { NONE, CALLRECORDING, RECORDINGMANUAL, ISCONFERENCECALL, ISCALLCURRENTLYBEINGRECORDED }

    /// <summary>
    /// ACTIVE is the first member, so it is the value of any callState that the XML leaves out.
    /// </summary>
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum CallStateInfo { ACTIVE, HELD }

    #endregion

    #region Vendor events

    /// <summary>
    /// Reports a new voicemail message; senderDevice is a DeviceID element here, while the
    /// INotification callback takes the sender as a string.
    /// </summary>
    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class AVMNewMessageEvent
    {
        public string messageId { get; set; }
        public DeviceID senderDevice { get; set; }
    }

    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class AVMMessageStateChangedEvent
    {
        public string messageId { get; set; }
        /// <summary>
        /// newState is a VendorCode, so the state arrives as its text.
        /// </summary>
        public voicemailStates newState { get; set; }
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class AVMsnapshotData
    {
        public string messageId { get; set; }
        public DeviceID senderDevice { get; set; }
    }

    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class AVMSnapshotEvent
    {
        /// <summary>
        /// The elements are named snapshotData while the property is snapshotDataList; the
        /// XmlElement attribute maps the repeated elements onto the array.
        /// </summary>
        [XmlElement("snapshotData")]
        public AVMsnapshotData[] snapshotDataList { get; set; }
    }

    /// <summary>A call log update; handed to the client as it is.</summary>
    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class CallLogEvent { }

    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class ConferenceLockedEvent
    {
        /// <summary>
        /// The conference id element is confUniqueId here but conferenceId in
        /// ConferenceActiveSpeakerEvent, and each class reads only its own name.
        /// </summary>
        public string confUniqueId { get; set; }
        public bool isConfLocked { get; set; }
    }

    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class ConferenceActiveSpeakerEvent
    {
        public string conferenceId { get; set; }
        public string activeSpeakerParticipantId { get; set; }
    }

    /// <summary>
    /// The start and stop recording events share one shape and differ only in their root element.
    /// </summary>
    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class ARSRecordCallStartedEvent
    {
        public ConnectionID recordedConnection { get; set; }
    }

    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class ARSRecordCallStoppedEvent
    {
        public ConnectionID recordedConnection { get; set; }
    }

    /// <summary>
    /// Nested inside IMToReceiveEvent; its message and from map to the two strings of IMReceived.
    /// </summary>
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class instantMessage
    {
        public string message { get; set; }
        public string from { get; set; }
    }

    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class IMToReceiveEvent
    {
        /// <summary>
        /// The message and its sender sit in a nested im element, not directly in the event.
        /// </summary>
        public instantMessage im { get; set; }
    }

    /// <summary>A contact's photo changed; handed to the client as it is.</summary>
    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class PhotoChangedEvent { }

    /// <summary>The directory changed on the server.</summary>
    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class directoryEvent { }

    #endregion

    #region Codes named by the generated OpenAPI and voicemail classes

    /// <summary>A code of the server's schemas whose values are not in the tree: kept as the element's text.</summary>
    [Serializable]
    public class VendorCode
    {
        /// <summary>
        /// XmlText takes the element's character content as Value instead of a child element;
        /// ToString returns it, so a code logs or concatenates as its text.
        /// </summary>
        [XmlText]
        public string Value { get; set; }

        public override string ToString() { return Value; }
    }

    /// <summary>
    /// Each subclass adds nothing: the codes differ only as types, and all of them are read and
    /// printed through VendorCode.
    /// </summary>
    public class deviceCategory : VendorCode { }
    public class deviceDataCallDistributionMode : VendorCode { }
    public class logoutEventReasonCode : VendorCode { }
    public class userLoginResponseLoginFailureCode : VendorCode { }
    public class userLoginResponseUserLicensePackage : VendorCode { }
    public class userLoginResponseXmppConnectionFailureCode : VendorCode { }
    public class PresenceType : VendorCode { }
    public class PresenceMode : VendorCode { }
    public class user_listListUserPmt : VendorCode { }
    public class VoicemailEmailModeType : VendorCode { }
    public class VoicemailFolderType : VendorCode { }
    public class voicemailServiceResult : VendorCode { }
    public class voicemailStates : VendorCode { }
    /// <summary>
    /// These three are empty and do not derive from VendorCode, so XmlSerializer keeps nothing of
    /// their content.
    /// </summary>
    public class user_listContent { }
    public class voicemailStatus { }
    public class Period { }

    #endregion
}
