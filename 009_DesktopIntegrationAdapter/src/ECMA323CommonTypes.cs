/*
 * Gives XmlSerializer the classes and enums for the ECMA-323 ed4 call-event XML, each tagged with
 * that standard's namespace. Deserilizer scans this library once. It keys every public concrete
 * class by its XmlRoot element name, or by its class name when that name is unset, so the event
 * classes at the end are found under keys such as ConnectionClearedEvent. A class with XmlRoot
 * replaces a same-named class without it. Enums are neither classes nor XmlRoot-tagged, so they
 * are never keys and serve only as member types. Optional scalar members are paired with an
 * XmlIgnore'd ...Specified flag, and members without one read as their default when absent.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

// ECMA-323 (ed4) common types and standard events that the generated classes and CSTAEventHandler name.
// The schema files are not in the tree: the types on the event path carry the XML shape of ECMA-323,
// the others are named only, as the generated classes need them.
namespace DesktopIntegration.Adapter
{
    #region Device identifiers

    /// <summary>A device identifier: the dialable number or name of a device (element text).</summary>
    [Serializable]
    [XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class DeviceID
    {
        /// <summary>
        /// XmlText maps the element's text content itself, so
        /// &lt;deviceIdentifier&gt;2001&lt;/deviceIdentifier&gt; yields Value "2001".
        /// </summary>
        [XmlText]
        public string Value { get; set; }

        /// <summary>
        /// Returns Value unchanged, so a DeviceID prints or formats as its bare number or name.
        /// </summary>
        public override string ToString() { return Value; }
    }

    /// <summary>The choice of a device identifier or "not known" that every *DeviceID wrapper holds.</summary>
    [Serializable]
    [XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class ExtendedDeviceID
    {
        /// <summary>
        /// The two XmlElement attributes form a choice: when reading, the element name picks the
        /// type, so Item holds a DeviceID after deviceIdentifier and some other object after
        /// notKnown. Callers must test the type, for example Item as DeviceID, before reading a
        /// number from it.
        /// </summary>
        [XmlElement("deviceIdentifier", typeof(DeviceID))]
        [XmlElement("notKnown", typeof(object))]
        public object Item { get; set; }
    }

    /// <summary>
    /// Each wrapper below adds no members. It has ExtendedDeviceID's choice shape and exists so
    /// that an event member can carry its own ECMA-323 type name. As public concrete classes,
    /// Deserilizer also registers each one under its class name.
    /// </summary>
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class SubjectDeviceID : ExtendedDeviceID { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class CallingDeviceID : ExtendedDeviceID { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class CalledDeviceID : ExtendedDeviceID { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class RedirectionDeviceID : ExtendedDeviceID { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class AssociatedCallingDeviceID : ExtendedDeviceID { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class AssociatedCalledDeviceID : ExtendedDeviceID { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class NetworkCallingDeviceID : ExtendedDeviceID { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class NetworkCalledDeviceID : ExtendedDeviceID { }

    /// <summary>The device part of a connection identifier.</summary>
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class LocalDeviceID
    {
        /// <summary>
        /// Text content of the deviceID element inside a ConnectionID.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    #endregion

    #region Connections and calls

    /// <summary>A connection: callID and, optionally, the device (deviceID).</summary>
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class ConnectionID
    {
        /// <summary>
        /// Items keeps callID and deviceID in document order as a mixed array of string and
        /// LocalDeviceID. For &lt;callID&gt;17&lt;/callID&gt;&lt;deviceID&gt;301&lt;/deviceID&gt;
        /// it is { "17", LocalDeviceID { Value = "301" } }. Nothing here forces either element to
        /// be present, so readers should search by type rather than rely on an index.
        /// </summary>
        [XmlElement("callID", typeof(string))]
        [XmlElement("deviceID", typeof(LocalDeviceID))]
        public object[] Items { get; set; }
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum LocalConnectionState
    {
        @null, initiated, alerting, connected, hold, queued, fail
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum flowDirectionEnum
    {
        transmit, receive, transmitAndReceive, none
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class ConnectionInformation
    {
        /// <summary>
        /// flowDirection and numberOfChannels are optional. XmlSerializer writes each one only when
        /// its ...Specified flag is true, and sets the flag to true when the element is read. A
        /// false flag therefore means the value is just the default: transmit or 0.
        /// </summary>
        public flowDirectionEnum flowDirection { get; set; }
        [XmlIgnore]
        public bool flowDirectionSpecified { get; set; }
        public long numberOfChannels { get; set; }
        [XmlIgnore]
        public bool numberOfChannelsSpecified { get; set; }
    }

    /// <summary>One entry of a connection list (conferencing, transfers).</summary>
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class ConnectionListItem
    {
        public ConnectionID newConnection { get; set; }
        public ConnectionID oldConnection { get; set; }
        public ExtendedDeviceID endpoint { get; set; }
        public ConnectionInformation resultingConnectionInfo { get; set; }
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class CallCharacteristics
    {
        /// <summary>
        /// Same Specified pattern: acdCall false with acdCallSpecified false means the element was
        /// absent, not that the call was a non-ACD call.
        /// </summary>
        public bool acdCall { get; set; }
        [XmlIgnore] public bool acdCallSpecified { get; set; }
        public bool voiceUnitCall { get; set; }
        [XmlIgnore] public bool voiceUnitCallSpecified { get; set; }
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum GlobalCallLinkageIDChoice
    {
        subDomainCallLinkageID, globallyUniqueCallLinkageID
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class GlobalCallLinkageID
    {
        /// <summary>
        /// Both choices are strings, so the type alone cannot tell which element was read.
        /// XmlChoiceIdentifier points at ItemElementName, whose enum member names must equal the
        /// element names. Reading
        /// &lt;globallyUniqueCallLinkageID&gt;X1&lt;/globallyUniqueCallLinkageID&gt; sets Item to
        /// "X1" and ItemElementName to globallyUniqueCallLinkageID.
        /// </summary>
        [XmlElement("subDomainCallLinkageID", typeof(string))]
        [XmlElement("globallyUniqueCallLinkageID", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        /// <summary>
        /// XmlIgnore keeps the selector out of the XML. Before writing, set it to the element
        /// wanted, because its default value 0 selects subDomainCallLinkageID.
        /// </summary>
        [XmlIgnore]
        public GlobalCallLinkageIDChoice ItemElementName { get; set; }
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class GlobalCallData
    {
        public string globalCallSwitchingSubDomainName { get; set; }
        public GlobalCallLinkageID globalCallLinkageID { get; set; }
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class CallLinkageData
    {
        public GlobalCallData globalCallData { get; set; }
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class CallLinkageDataList
    {
        public CallLinkageData newCallLinkageData { get; set; }
        public CallLinkageData oldCallLinkageData { get; set; }
    }

    #endregion

    #region Call data

    /// <summary>Correlator data: the octet string (hex) the switch keeps with a call.</summary>
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class CorrelatorData
    {
        /// <summary>
        /// hexBinary turns the text into bytes, two hex digits per byte, so
        /// &lt;string&gt;0A1F&lt;/string&gt; yields byte[] { 0x0A, 0x1F }. Item is typed object, so
        /// cast it to byte[]. Text that is not valid hex makes the serializer throw, and
        /// Deserilizer then returns null for the whole event.
        /// </summary>
        [XmlElement("string", typeof(byte[]), DataType = "hexBinary")]
        public object Item { get; set; }
    }

    /// <summary>User data: the octet string (hex) carried with a call.</summary>
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class UserData
    {
        /// <summary>
        /// Same hexBinary mapping as CorrelatorData: Item is a byte[] built from pairs of hex
        /// digits.
        /// </summary>
        [XmlElement("string", typeof(byte[]), DataType = "hexBinary")]
        public object Item { get; set; }
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class ServicesPermitted
    {
        public CallControlServices callControlServices { get; set; }
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class CSTAPrivateDataPrivate
    {
        /// <summary>
        /// XmlAnyElement collects every child element, whatever its name or namespace, as an
        /// XmlElement. Vendor content is therefore kept on reading without any class to match it.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }

    /// <summary>Private data: an octet string or vendor elements.</summary>
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class CSTAPrivateData
    {
        [XmlElement(DataType = "hexBinary")]
        public byte[] @string { get; set; }
        public CSTAPrivateDataPrivate @private { get; set; }
    }

    /// <summary>The extensions element of every request and event.</summary>
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class CSTACommonArguments
    {
        /// <summary>
        /// Every event below ends with this extensions element. privateData stays null when the XML
        /// has no privateData child.
        /// </summary>
        public CSTAPrivateData privateData { get; set; }
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum EventCause
    {
        aCDBusy, aCDForward, aCDSaturated, activeParticipation, activeMonitor, alertTimeExpired, alternate, autoWork,
        babbleOut, badAttribute, badGrammar, badVoiceUnitParameter, blocked, busy, busyOverflow, calendarOverflow,
        callBack, callCancelled, callForward, callForwardImmediate, callForwardBusy, callForwardNoAnswer,
        callNotAnswered, callPickup, campOn, campOnTrunks, characterCountReached, conference, consultation,
        destDetected, destNotObtainable, destOutOfOrder, distributed, distributionDelay, doNotDisturb,
        dTMFDigitDetected, durationExceeded, endOfMessageDetected, enteringDistribution, forcedPause,
        forcedTransition, incompatibleDestination, intrude, invalidAccountCode, invalidConnectionState,
        invalidNumberFormat, joinCall, keyOperation, keyOperationInUse, lockout, maintenance, makeCall,
        makePredictiveCall, messageDurationExceeded, messageSizeExceeded, multipleAlerting, multipleQueuing,
        networkCongestion, networkDialling, networkNotObtainable, networkOutOfOrder, networkSignal, newCall,
        nextMessage, noAvailableAgents, normal, normalClearing, noSpeechDetected, notAvaliableBearerService,
        notSupportedBearerService, numberChanged, numberUnallocated, overflow, @override, park, queueCleared,
        recall, redirected, remainsInQueue, reorderTone, reserved, resourcesNotAvailable, selectedTrunkBusy,
        silentParticipation, singleStepConference, singleStepTransfer, speechDetected, suspend,
        switchingFunctionTerminated, terminationCharacterReceived, timeout, transfer, trunksBusy,
        unauthorisedBearerService, unknownOverflow
    }

    /// <summary>The media of a call.</summary>
    [Flags]
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum MediaClassComponents
    {
        /// <summary>
        /// [Flags] with power-of-two values lets XmlSerializer read a space-separated list: the
        /// text "voice data" becomes voice | data, which is value 3.
        /// </summary>
        voice = 1, data = 2, image = 4, audio = 8, other = 16, notKnown = 32
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum ForwardingType
    {
        /// <summary>
        /// Only the member names matter to the XML. Their order fixes the numeric values, and so
        /// the default of a member without a Specified flag: an absent forwardingType reads as
        /// forwardImmediate.
        /// </summary>
        forwardImmediate, forwardBusy, forwardNoAns, forwardDND, forwardBusyInt, forwardBusyExt,
        forwardNoAnsInt, forwardNoAnsExt, forwardImmInt, forwardImmExt, forwardDNDInt, forwardDNDExt
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum ForwardDefault
    {
        forwardingTypeAndForwardDN, forwardingType, forwardDN
    }

    #endregion

    #region Named by the generated classes only

    /// <summary>
    /// These enums only give member types to other classes. They are not classes and carry no
    /// XmlRoot, so Deserilizer never registers them, and their member names must equal the XML text
    /// exactly.
    /// </summary>
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum DeviceCategory { acd, group, networkInterface, park, routeingDevice, station, voiceUnit, other }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum bitRateEnum { constant, variable }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum switchingSubDomainCCIETypeEnum { isdn, atm, isoEthernet, rsvp, other }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum pendingAgentStateEnum { agentNotReady, agentNull, agentReady, agentWorkingAfterCall }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum PendingAgentState { agentNotReady, agentNull, agentReady, agentWorkingAfterCall }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum MediaServiceType { cstaVoiceUnit, dataModem, digitalDataIsochronousIeee1394, digitalDataIsochronousGeoport, digitalDataIsochronousIeeeAtm, digitalDataIsochronousIeeeIsdn, digitalDataApi, ectfS100MediaServicesDefault, ectfS100MediaServicesAppServices, cstaIVRScript1, cstaIVRScript2, cstaIVRScript3, cstaIVRScript4, cstaIVRScript5, cstaIVRScript6, cstaIVRScript7, cstaIVRScript8, cstaIVRScript9, cstaIVRScript10, liveSoundCaptureAnalog, liveSoundTransmitAnalog, liveSoundCaptureIeee1394, liveSoundTransmitIeee1394, liveSoundCaptureTransmitGeoport, liveSoundCaptureTransmitAtm, liveSoundCaptureTransmitIsdn, soundCaptureTransmitAdpcm, soundCaptureTransmitApi, usb, sfSpecific1, sfSpecific2, sfSpecific3, sfSpecific4, sfSpecific5, sfSpecific6, sfSpecific7, sfSpecific8, sfSpecific9, sfSpecific10 }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum TelephonyTone { beep, billing, busy, carrier, confirmation, dial, faxCNG, hold, howler, intrusion, modemCNG, park, recordWarning, reorder, ringback, silence, sitVC, sitIC, sitRO, sitNC, switchSpec0, switchSpec1, switchSpec2, switchSpec3, switchSpec4, switchSpec5, switchSpec6, switchSpec7, switchSpec8, switchSpec9, switchSpec10, switchSpec11, switchSpec12, switchSpec13, switchSpec14, switchSpec15, switchSpec16, switchSpec17, switchSpec18, switchSpec19, switchSpec20, switchSpec21, switchSpec22, switchSpec23, switchSpec24, switchSpec25, switchSpec26, switchSpec27, switchSpec28, switchSpec29, switchSpec30, switchSpec31, switchSpec32, switchSpec33, switchSpec34, switchSpec35, switchSpec36, switchSpec37, switchSpec38, switchSpec39, switchSpec40, switchSpec41, switchSpec42, switchSpec43, switchSpec44, switchSpec45, switchSpec46, switchSpec47, switchSpec48, switchSpec49, switchSpec50, switchSpec51, switchSpec52, switchSpec53, switchSpec54, switchSpec55, switchSpec56, switchSpec57, switchSpec58, switchSpec59, switchSpec60, switchSpec61, switchSpec62, switchSpec63, switchSpec64, switchSpec65, switchSpec66, switchSpec67, switchSpec68, switchSpec69, switchSpec70, switchSpec71, switchSpec72, switchSpec73, switchSpec74, switchSpec75, switchSpec76, switchSpec77, switchSpec78, switchSpec79, switchSpec80, switchSpec81, switchSpec82, switchSpec83, switchSpec84, switchSpec85, switchSpec86, switchSpec87, switchSpec88, switchSpec89, switchSpec90, switchSpec91, switchSpec92, switchSpec93, switchSpec94, switchSpec95, switchSpec96, switchSpec97, switchSpec98, switchSpec99, switchSpec100, unspecified }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum DigitMode { rotary, dTMF }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum ConsultOptions { unrestricted, consultOnly, transferOnly, conferenceOnly }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public enum AppearanceType { basic, exclusiveBridgedAppearance, exclusiveNonBridgedAppearance, nonExclusiveBridgedAppearance, nonExclusiveNonBridgedAppearance, notKnown }

    /// <summary>
    /// These classes have no members, so any child content of their elements is not mapped and a
    /// value read into one is an empty object. Deserilizer still registers each under its class
    /// name, so Deserlize with a name such as ChargingInfo returns an empty instance for XML the
    /// serializer accepts.
    /// </summary>
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class MessageInfoItem { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class DeviceHistoryListItem { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class OtherCall { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class PrimaryOrSecondaryCall { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class ChargingInfo { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class NetworkCapability { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class ProgressIndicator { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class MediaClass { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class MonitorMediaClass { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class NamedDeviceTypes { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class GroupDeviceAttributes { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class ACDModels { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class AgentLogOnModels { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class MiscMonitorCaps { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class TransAndConfSetup { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class VoiceEvtsList { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class LampModeCaps { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class SetLampModeCaps { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class PrivateEventCaps { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class SynthesizeMsgCaps { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class TelephonyTonesGeneratedCaps { }
    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")] public class GenerateTelephonyTonesCaps { }

    #endregion

    #region Standard events the handler reads

    /// <summary>
    /// AnonymousType keeps the class from being a named schema type, and XmlRoot makes it a
    /// document element in the ed4 namespace. With no ElementName, the element name is the class
    /// name, which is also Deserilizer's key. XML rooted in another element name or namespace
    /// fails, and Deserlize returns null.
    /// </summary>
    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class ConnectionClearedEvent
    {
        public string monitorCrossRefID { get; set; }
        public ConnectionID droppedConnection { get; set; }
        public SubjectDeviceID releasingDevice { get; set; }
        public LocalConnectionState localConnectionInfo { get; set; }
        [XmlIgnore] public bool localConnectionInfoSpecified { get; set; }
        public CorrelatorData correlatorData { get; set; }
        public UserData userData { get; set; }
        /// <summary>
        /// cause has no Specified flag, so when the element is absent it reads as aCDBusy and
        /// cannot be told apart from a real aCDBusy. localConnectionInfo, by contrast, has
        /// localConnectionInfoSpecified.
        /// </summary>
        public EventCause cause { get; set; }
        public ServicesPermitted servicesPermitted { get; set; }
        public CallLinkageData callLinkageData { get; set; }
        public CSTACommonArguments extensions { get; set; }
    }

    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class ConferencedEvent
    {
        public string monitorCrossRefID { get; set; }
        public ConnectionID primaryOldCall { get; set; }
        public ConnectionID secondaryOldCall { get; set; }
        public SubjectDeviceID conferencingDevice { get; set; }
        public SubjectDeviceID addedParty { get; set; }
        /// <summary>
        /// XmlArrayItem reads conferenceConnections as a wrapper element whose connectionListItem
        /// children become the array: two such children give an array of length 2.
        /// </summary>
        [XmlArrayItem("connectionListItem", IsNullable = false)]
        public ConnectionListItem[] conferenceConnections { get; set; }
        public LocalConnectionState localConnectionInfo { get; set; }
        [XmlIgnore] public bool localConnectionInfoSpecified { get; set; }
        public CorrelatorData correlatorData { get; set; }
        public UserData userData { get; set; }
        public EventCause cause { get; set; }
        public ServicesPermitted servicesPermitted { get; set; }
        public CSTACommonArguments extensions { get; set; }
    }

    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class ForwardingEvent
    {
        public string monitorCrossRefID { get; set; }
        public SubjectDeviceID device { get; set; }
        public ForwardingType forwardingType { get; set; }
        /// <summary>
        /// forwardStatus and ringCount have no Specified flags, so when absent they read as false
        /// and 0. ringDuration is kept as raw text and is not converted.
        /// </summary>
        public bool forwardStatus { get; set; }
        public DeviceID forwardTo { get; set; }
        public ForwardDefault forwardDefault { get; set; }
        public short ringCount { get; set; }
        public string ringDuration { get; set; }
        public CSTACommonArguments extensions { get; set; }
    }

    /// <summary>Call information; deviceInfo and callCharacteristics are the vendor's additions.</summary>
    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class CallInformationEvent
    {
        public string monitorCrossRefID { get; set; }
        public ConnectionID connection { get; set; }
        public SubjectDeviceID device { get; set; }
        public CallingDeviceID callingDevice { get; set; }
        /// <summary>
        /// deviceInfo and callCharacteristics are read as ordinary child elements, and they stay
        /// null when the XML omits them.
        /// </summary>
        public DeviceID deviceInfo { get; set; }
        public CorrelatorData correlatorData { get; set; }
        public ServicesPermitted servicesPermitted { get; set; }
        public UserData userData { get; set; }
        public CallCharacteristics callCharacteristics { get; set; }
        public CallLinkageData callLinkageData { get; set; }
        public CSTACommonArguments extensions { get; set; }
    }

    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class MicrophoneMuteEvent
    {
        public string monitorCrossRefID { get; set; }
        public SubjectDeviceID invokingDevice { get; set; }
        public string auditoryApparatus { get; set; }
        /// <summary>
        /// microphoneMuteOn, like doNotDisturbOn below, has no Specified flag, so an event without
        /// the element reads as false.
        /// </summary>
        public bool microphoneMuteOn { get; set; }
        public CSTACommonArguments extensions { get; set; }
    }

    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class DoNotDisturbEvent
    {
        public string monitorCrossRefID { get; set; }
        public SubjectDeviceID device { get; set; }
        public bool doNotDisturbOn { get; set; }
        public CSTACommonArguments extensions { get; set; }
    }

    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class OutOfServiceEvent
    {
        public string monitorCrossRefID { get; set; }
        public SubjectDeviceID device { get; set; }
        public EventCause cause { get; set; }
        public CSTACommonArguments extensions { get; set; }
    }

    /// <summary>
    /// Same members as OutOfServiceEvent, so both can be read the same way, yet they remain
    /// distinct types and separate Deserilizer keys.
    /// </summary>
    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class BackInServiceEvent
    {
        public string monitorCrossRefID { get; set; }
        public SubjectDeviceID device { get; set; }
        public EventCause cause { get; set; }
        public CSTACommonArguments extensions { get; set; }
    }

    [Serializable, XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class SnapshotDeviceResponseInfo
    {
        public ConnectionID connectionIdentifier { get; set; }
    }

    /// <summary>The calls at a device, as a snapshot of the device answers them.</summary>
    [Serializable, XmlType(AnonymousType = true, Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class SnapshotDeviceData
    {
        /// <summary>
        /// XmlElement on an array maps repeated snapshotDeviceResponseInfo siblings with no wrapper
        /// element, unlike conferenceConnections: three such elements give an array of three.
        /// </summary>
        [XmlElement("snapshotDeviceResponseInfo")]
        public SnapshotDeviceResponseInfo[] snapshotData { get; set; }
    }

    #endregion
}
