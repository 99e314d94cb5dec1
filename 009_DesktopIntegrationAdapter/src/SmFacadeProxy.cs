#pragma warning disable 1591

namespace DesktopIntegration.Adapter {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FilterThreshold {
        
        private long getLogicalDeviceInformationField;
        
        private long getPhysicalDeviceInformationField;
        
        private long getSwitchingFunctionCapsField;
        
        private long getSwitchingFunctionDevicesField;
        
        private long switchingFunctionDevicesField;
        
        private long changeSystemStatusFilterField;
        
        private long systemStatusRegisterField;
        
        private long systemStatusRegisterAbortField;
        
        private long systemStatusRegisterCancelField;
        
        private long requestSystemStatusField;
        
        private long systemStatusField;
        
        private long switchingFunctionCapsChangedField;
        
        private long switchingFunctionDevsChangedField;
        
        private long changeMonitorFilterField;
        
        private long monitorStartField;
        
        private long monitorStopField;
        
        private long snapshotCallField;
        
        private long snapshotDeviceField;
        
        private long snapshotCallDataField;
        
        private long snapshotDeviceDataField;
        
        private long acceptCallField;
        
        private long alternateCallField;
        
        private long answerCallField;
        
        private long callBackCallRelatedField;
        
        private long callBackMessageCallRelatedField;
        
        private long campOnCallField;
        
        private long clearCallField;
        
        private long clearConnectionField;
        
        private long conferenceCallField;
        
        private long consultationCallField;
        
        private long deflectCallField;
        
        private long dialDigitsField;
        
        private long directedPickupCallField;
        
        private long groupPickupCallField;
        
        private long holdCallField;
        
        private long intrudeCallField;
        
        private long joinCallField;
        
        private long makeCallField;
        
        private long makePredictiveCallField;
        
        private long parkCallField;
        
        private long reconnectCallField;
        
        private long retrieveCallField;
        
        private long singleStepConferenceCallField;
        
        private long singleStepTransferCallField;
        
        private long transferCallField;
        
        private long associateDataField;
        
        private long cancelTelephonyToneField;
        
        private long generateDigitsField;
        
        private long generateTelephonyToneField;
        
        private long sendUserInformationField;
        
        private long startDTMFDigitsCollectionField;
        
        private long startTelephonyTonesCollectionField;
        
        private long stopDTMFDigitsCollectionField;
        
        private long stopTelephonyTonesCollectionField;
        
        private long attachMediaServiceField;
        
        private long detachMediaServiceField;
        
        private long routeRegisterField;
        
        private long routeRegisterAbortField;
        
        private long routeRegisterCancelField;
        
        private long reRouteField;
        
        private long routeEndField;
        
        private long routeRejectField;
        
        private long routeRequestField;
        
        private long routeSelectField;
        
        private long routeUsedField;
        
        private long buttonPressField;
        
        private long getAuditoryApparatusInfoField;
        
        private long getButtonInformationField;
        
        private long getDisplayField;
        
        private long getHookswitchStatusField;
        
        private long getLampInformationField;
        
        private long getLampModeField;
        
        private long getMicrophoneGainField;
        
        private long getMicrophoneMuteField;
        
        private long getMessageWaitingIndicatorField;
        
        private long getRingerStatusField;
        
        private long getSpeakerMuteField;
        
        private long getSpeakerVolumeField;

        
        private long setButtonInformationField;
        
        private long setDisplayField;
        
        private long setHookswitchStatusField;
        
        private long setLampModeField;
        
        private long setMsgWaitingIndicatorField;
        
        private long setMicrophoneGainField;
        
        private long setMicrophoneMuteField;
        
        private long setRingerStatusField;
        
        private long setSpeakerMuteField;
        
        private long setSpeakerVolumeField;
        
        private long callBackMessageNonCallRelatedField;
        
        private long callBackNonCallRelatedField;
        
        private long cancelCallBackField;
        
        private long cancelCallBackMessageField;
        
        private long getAgentStateField;
        
        private long getAutoAnswerField;
        
        private long getAutoWorkModeField;
        
        private long getCallBackField;
        
        private long getCallerIDStatusField;
        
        private long getDoNotDisturbField;
        
        private long getForwardingField;
        
        private long getLastNumberDialedField;
        
        private long getRouteingModeField;
        
        private long setAgentStateField;
        
        private long setAutoAnswerField;
        
        private long setAutoWorkModeField;
        
        private long setCallerIDStatusField;
        
        private long setDoNotDisturbField;
        
        private long setForwardingField;
        
        private long setRouteingModeField;
        
        private long backInServiceField;
        
        private long deviceCapsChangedField;
        
        private long outOfServiceField;

        private long partiallyInServiceField;
        
        private long ioRegisterField;
        
        private long ioRegisterAbortField;
        
        private long ioRegisterCancelField;
        
        private long dataPathResumedField;
        
        private long dataPathSuspendedField;
        
        private long fastDataField;
        
        private long resumeDataPathField;
        
        private long sendBroadcastDataField;
        
        private long sendDataField;
        
        private long sendMulticastDataField;
        
        private long startDataPathField;
        
        private long stopDataPathField;
        
        private long suspendDataPathField;

        private long concatenateMsgField;
        
        private long deleteMsgField;
        
        private long playMsgField;
        
        private long queryVoiceAttributeField;
        
        private long recordMsgField;
        
        private long repositionField;
        
        private long resumeField;
        
        private long reviewField;
        
        private long setVoiceAttributeField;
        
        private long stopField;
        
        private long suspendField;
        
        private long synthesizeMsgField;

        private long cDRNotificationField;
        
        private long cDRReportField;
        
        private long sendStoredCDRsField;
        
        private long startCDRTransmissionField;
        
        private long stopCDRTransmissionField;

        private long escapeRegisterField;
        
        private long escapeRegisterAbortField;
        
        private long escapeRegisterCancelField;
        
        private long escapeField;

        private long privateDataVersionField;
        
        /// <remarks/>
        public long getLogicalDeviceInformation {
            get {
                return this.getLogicalDeviceInformationField;
            }
            set {
                this.getLogicalDeviceInformationField = value;
            }
        }
        
        /// <remarks/>
        public long getPhysicalDeviceInformation {
            get {
                return this.getPhysicalDeviceInformationField;
            }
            set {
                this.getPhysicalDeviceInformationField = value;
            }
        }
        
        /// <remarks/>
        public long getSwitchingFunctionCaps {
            get {
                return this.getSwitchingFunctionCapsField;
            }
            set {
                this.getSwitchingFunctionCapsField = value;
            }
        }
        
        /// <remarks/>
        public long getSwitchingFunctionDevices {
            get {
                return this.getSwitchingFunctionDevicesField;
            }
            set {
                this.getSwitchingFunctionDevicesField = value;
            }
        }
        
        /// <remarks/>
        public long switchingFunctionDevices {
            get {
                return this.switchingFunctionDevicesField;
            }
            set {
                this.switchingFunctionDevicesField = value;
            }
        }
        
        /// <remarks/>
        public long changeSystemStatusFilter {
            get {
                return this.changeSystemStatusFilterField;
            }
            set {
                this.changeSystemStatusFilterField = value;
            }
        }
        
        /// <remarks/>
        public long systemStatusRegister {
            get {
                return this.systemStatusRegisterField;
            }
            set {
                this.systemStatusRegisterField = value;
            }
        }
        
        /// <remarks/>
        public long systemStatusRegisterAbort {
            get {
                return this.systemStatusRegisterAbortField;
            }
            set {
                this.systemStatusRegisterAbortField = value;
            }
        }
        
        /// <remarks/>
        public long systemStatusRegisterCancel {
            get {
                return this.systemStatusRegisterCancelField;
            }
            set {
                this.systemStatusRegisterCancelField = value;
            }
        }
        
        /// <remarks/>
        public long requestSystemStatus {
            get {
                return this.requestSystemStatusField;
            }
            set {
                this.requestSystemStatusField = value;
            }
        }
        
        /// <remarks/>
        public long systemStatus {
            get {
                return this.systemStatusField;
            }
            set {
                this.systemStatusField = value;
            }
        }
        
        /// <remarks/>
        public long switchingFunctionCapsChanged {
            get {
                return this.switchingFunctionCapsChangedField;
            }
            set {
                this.switchingFunctionCapsChangedField = value;
            }
        }
        
        /// <remarks/>
        public long switchingFunctionDevsChanged {
            get {
                return this.switchingFunctionDevsChangedField;
            }
            set {
                this.switchingFunctionDevsChangedField = value;
            }
        }
        
        /// <remarks/>
        public long changeMonitorFilter {
            get {
                return this.changeMonitorFilterField;
            }
            set {
                this.changeMonitorFilterField = value;
            }
        }
        
        /// <remarks/>
        public long monitorStart {
            get {
                return this.monitorStartField;
            }
            set {
                this.monitorStartField = value;
            }
        }
        
        /// <remarks/>
        public long monitorStop {
            get {
                return this.monitorStopField;
            }
            set {
                this.monitorStopField = value;
            }
        }
        
        /// <remarks/>
        public long snapshotCall {
            get {
                return this.snapshotCallField;
            }
            set {
                this.snapshotCallField = value;
            }
        }
        
        /// <remarks/>
        public long snapshotDevice {
            get {
                return this.snapshotDeviceField;
            }
            set {
                this.snapshotDeviceField = value;
            }
        }
        
        /// <remarks/>
        public long snapshotCallData {
            get {
                return this.snapshotCallDataField;
            }
            set {
                this.snapshotCallDataField = value;
            }
        }
        
        /// <remarks/>
        public long snapshotDeviceData {
            get {
                return this.snapshotDeviceDataField;
            }
            set {
                this.snapshotDeviceDataField = value;
            }
        }
        
        /// <remarks/>
        public long acceptCall {
            get {
                return this.acceptCallField;
            }
            set {
                this.acceptCallField = value;
            }
        }
        
        /// <remarks/>
        public long alternateCall {
            get {
                return this.alternateCallField;
            }
            set {
                this.alternateCallField = value;
            }
        }
        
        /// <remarks/>
        public long answerCall {
            get {
                return this.answerCallField;
            }
            set {
                this.answerCallField = value;
            }
        }
        
        /// <remarks/>
        public long callBackCallRelated {
            get {
                return this.callBackCallRelatedField;
            }
            set {
                this.callBackCallRelatedField = value;
            }
        }
        
        /// <remarks/>
        public long callBackMessageCallRelated {
            get {
                return this.callBackMessageCallRelatedField;
            }
            set {
                this.callBackMessageCallRelatedField = value;
            }
        }
        
        /// <remarks/>
        public long campOnCall {
            get {
                return this.campOnCallField;
            }
            set {
                this.campOnCallField = value;
            }
        }
        
        /// <remarks/>
        public long clearCall {
            get {
                return this.clearCallField;
            }
            set {
                this.clearCallField = value;
            }
        }
        
        /// <remarks/>
        public long clearConnection {
            get {
                return this.clearConnectionField;
            }
            set {
                this.clearConnectionField = value;
            }
        }
        
        /// <remarks/>
        public long conferenceCall {
            get {
                return this.conferenceCallField;
            }
            set {
                this.conferenceCallField = value;
            }
        }
        
        /// <remarks/>
        public long consultationCall {
            get {
                return this.consultationCallField;
            }
            set {
                this.consultationCallField = value;
            }
        }
        
        /// <remarks/>
        public long deflectCall {
            get {
                return this.deflectCallField;
            }
            set {
                this.deflectCallField = value;
            }
        }
        
        /// <remarks/>
        public long dialDigits {
            get {
                return this.dialDigitsField;
            }
            set {
                this.dialDigitsField = value;
            }
        }
        
        /// <remarks/>
        public long directedPickupCall {
            get {
                return this.directedPickupCallField;
            }
            set {
                this.directedPickupCallField = value;
            }
        }
        
        /// <remarks/>
        public long groupPickupCall {
            get {
                return this.groupPickupCallField;
            }
            set {
                this.groupPickupCallField = value;
            }
        }
        
        /// <remarks/>
        public long holdCall {
            get {
                return this.holdCallField;
            }
            set {
                this.holdCallField = value;
            }
        }
        
        /// <remarks/>
        public long intrudeCall {
            get {
                return this.intrudeCallField;
            }
            set {
                this.intrudeCallField = value;
            }
        }
        
        /// <remarks/>
        public long joinCall {
            get {
                return this.joinCallField;
            }
            set {
                this.joinCallField = value;
            }
        }
        
        /// <remarks/>
        public long makeCall {
            get {
                return this.makeCallField;
            }
            set {
                this.makeCallField = value;
            }
        }
        
        /// <remarks/>
        public long makePredictiveCall {
            get {
                return this.makePredictiveCallField;
            }
            set {
                this.makePredictiveCallField = value;
            }
        }
        
        /// <remarks/>
        public long parkCall {
            get {
                return this.parkCallField;
            }
            set {
                this.parkCallField = value;
            }
        }
        
        /// <remarks/>
        public long reconnectCall {
            get {
                return this.reconnectCallField;
            }
            set {
                this.reconnectCallField = value;
            }
        }
        
        /// <remarks/>
        public long retrieveCall {
            get {
                return this.retrieveCallField;
            }
            set {
                this.retrieveCallField = value;
            }
        }
        
        /// <remarks/>
        public long singleStepConferenceCall {
            get {
                return this.singleStepConferenceCallField;
            }
            set {
                this.singleStepConferenceCallField = value;
            }
        }
        
        /// <remarks/>
        public long singleStepTransferCall {
            get {
                return this.singleStepTransferCallField;
            }
            set {
                this.singleStepTransferCallField = value;
            }
        }
        
        /// <remarks/>
        public long transferCall {
            get {
                return this.transferCallField;
            }
            set {
                this.transferCallField = value;
            }
        }
        
        /// <remarks/>
        public long associateData {
            get {
                return this.associateDataField;
            }
            set {
                this.associateDataField = value;
            }
        }

        /// <remarks/>
        public long cancelTelephonyTone {
            get {
                return this.cancelTelephonyToneField;
            }
            set {
                this.cancelTelephonyToneField = value;
            }
        }
        
        /// <remarks/>
        public long generateDigits {
            get {
                return this.generateDigitsField;
            }
            set {
                this.generateDigitsField = value;
            }
        }
        
        /// <remarks/>
        public long generateTelephonyTone {
            get {
                return this.generateTelephonyToneField;
            }
            set {
                this.generateTelephonyToneField = value;
            }
        }
        
        /// <remarks/>
        public long sendUserInformation {
            get {
                return this.sendUserInformationField;
            }
            set {
                this.sendUserInformationField = value;
            }
        }
        
        /// <remarks/>
        public long startDTMFDigitsCollection {
            get {
                return this.startDTMFDigitsCollectionField;
            }
            set {
                this.startDTMFDigitsCollectionField = value;
            }
        }
        
        /// <remarks/>
        public long startTelephonyTonesCollection {
            get {
                return this.startTelephonyTonesCollectionField;
            }
            set {
                this.startTelephonyTonesCollectionField = value;
            }
        }
        
        /// <remarks/>
        public long stopDTMFDigitsCollection {
            get {
                return this.stopDTMFDigitsCollectionField;
            }
            set {
                this.stopDTMFDigitsCollectionField = value;
            }
        }
        
        /// <remarks/>
        public long stopTelephonyTonesCollection {
            get {
                return this.stopTelephonyTonesCollectionField;
            }
            set {
                this.stopTelephonyTonesCollectionField = value;
            }
        }
        
        /// <remarks/>
        public long attachMediaService {
            get {
                return this.attachMediaServiceField;
            }
            set {
                this.attachMediaServiceField = value;
            }
        }
        
        /// <remarks/>
        public long detachMediaService {
            get {
                return this.detachMediaServiceField;
            }
            set {
                this.detachMediaServiceField = value;
            }
        }
        
        /// <remarks/>
        public long routeRegister {
            get {
                return this.routeRegisterField;
            }
            set {
                this.routeRegisterField = value;
            }
        }
        
        /// <remarks/>
        public long routeRegisterAbort {
            get {
                return this.routeRegisterAbortField;
            }
            set {
                this.routeRegisterAbortField = value;
            }
        }
        
        /// <remarks/>
        public long routeRegisterCancel {
            get {
                return this.routeRegisterCancelField;
            }
            set {
                this.routeRegisterCancelField = value;
            }
        }
        
        /// <remarks/>
        public long reRoute {
            get {
                return this.reRouteField;
            }
            set {
                this.reRouteField = value;
            }
        }
        
        /// <remarks/>
        public long routeEnd {
            get {
                return this.routeEndField;
            }
            set {
                this.routeEndField = value;
            }
        }
        
        /// <remarks/>
        public long routeReject {
            get {
                return this.routeRejectField;
            }
            set {
                this.routeRejectField = value;
            }
        }
        
        /// <remarks/>
        public long routeRequest {
            get {
                return this.routeRequestField;
            }
            set {
                this.routeRequestField = value;
            }
        }
        
        /// <remarks/>
        public long routeSelect {
            get {
                return this.routeSelectField;
            }
            set {
                this.routeSelectField = value;
            }
        }
        
        /// <remarks/>
        public long routeUsed {
            get {
                return this.routeUsedField;
            }
            set {
                this.routeUsedField = value;
            }
        }
        
        /// <remarks/>
        public long buttonPress {
            get {
                return this.buttonPressField;
            }
            set {
                this.buttonPressField = value;
            }
        }
        
        /// <remarks/>
        public long getAuditoryApparatusInfo {
            get {
                return this.getAuditoryApparatusInfoField;
            }
            set {
                this.getAuditoryApparatusInfoField = value;
            }
        }
        
        /// <remarks/>
        public long getButtonInformation {
            get {
                return this.getButtonInformationField;
            }
            set {
                this.getButtonInformationField = value;
            }
        }
        
        /// <remarks/>
        public long getDisplay {
            get {
                return this.getDisplayField;
            }
            set {
                this.getDisplayField = value;
            }
        }
        
        /// <remarks/>
        public long getHookswitchStatus {
            get {
                return this.getHookswitchStatusField;
            }
            set {
                this.getHookswitchStatusField = value;
            }
        }
        
        /// <remarks/>
        public long getLampInformation {
            get {
                return this.getLampInformationField;
            }
            set {
                this.getLampInformationField = value;
            }
        }
        
        /// <remarks/>
        public long getLampMode {
            get {
                return this.getLampModeField;
            }
            set {
                this.getLampModeField = value;
            }
        }
        
        /// <remarks/>
        public long getMicrophoneGain {
            get {
                return this.getMicrophoneGainField;
            }
            set {
                this.getMicrophoneGainField = value;
            }
        }
        
        /// <remarks/>
        public long getMicrophoneMute {
            get {
                return this.getMicrophoneMuteField;
            }
            set {
                this.getMicrophoneMuteField = value;
            }
        }
        
        /// <remarks/>
        public long getMessageWaitingIndicator {
            get {
                return this.getMessageWaitingIndicatorField;
            }
            set {
                this.getMessageWaitingIndicatorField = value;
            }
        }
        
        /// <remarks/>
        public long getRingerStatus {
            get {
                return this.getRingerStatusField;
            }
            set {
                this.getRingerStatusField = value;
            }
        }
        
        /// <remarks/>
        public long getSpeakerMute {
            get {
                return this.getSpeakerMuteField;
            }
            set {
                this.getSpeakerMuteField = value;
            }
        }
        
        /// <remarks/>
        public long getSpeakerVolume {
            get {
                return this.getSpeakerVolumeField;
            }
            set {
                this.getSpeakerVolumeField = value;
            }
        }

        /// <remarks/>
        public long setButtonInformation {
            get {
                return this.setButtonInformationField;
            }
            set {
                this.setButtonInformationField = value;
            }
        }
        
        /// <remarks/>
        public long setDisplay {
            get {
                return this.setDisplayField;
            }
            set {
                this.setDisplayField = value;
            }
        }
        
        /// <remarks/>
        public long setHookswitchStatus {
            get {
                return this.setHookswitchStatusField;
            }
            set {
                this.setHookswitchStatusField = value;
            }
        }
        
        /// <remarks/>
        public long setLampMode {
            get {
                return this.setLampModeField;
            }
            set {
                this.setLampModeField = value;
            }
        }
        
        /// <remarks/>
        public long setMsgWaitingIndicator {
            get {
                return this.setMsgWaitingIndicatorField;
            }
            set {
                this.setMsgWaitingIndicatorField = value;
            }
        }
        
        /// <remarks/>
        public long setMicrophoneGain {
            get {
                return this.setMicrophoneGainField;
            }
            set {
                this.setMicrophoneGainField = value;
            }
        }
        
        /// <remarks/>
        public long setMicrophoneMute {
            get {
                return this.setMicrophoneMuteField;
            }
            set {
                this.setMicrophoneMuteField = value;
            }
        }
        
        /// <remarks/>
        public long setRingerStatus {
            get {
                return this.setRingerStatusField;
            }
            set {
                this.setRingerStatusField = value;
            }
        }
        
        /// <remarks/>
        public long setSpeakerMute {
            get {
                return this.setSpeakerMuteField;
            }
            set {
                this.setSpeakerMuteField = value;
            }
        }
        
        /// <remarks/>
        public long setSpeakerVolume {
            get {
                return this.setSpeakerVolumeField;
            }
            set {
                this.setSpeakerVolumeField = value;
            }
        }
        
        /// <remarks/>
        public long callBackMessageNonCallRelated {
            get {
                return this.callBackMessageNonCallRelatedField;
            }
            set {
                this.callBackMessageNonCallRelatedField = value;
            }
        }
        
        /// <remarks/>
        public long callBackNonCallRelated {
            get {
                return this.callBackNonCallRelatedField;
            }
            set {
                this.callBackNonCallRelatedField = value;
            }
        }
        
        /// <remarks/>
        public long cancelCallBack {
            get {
                return this.cancelCallBackField;
            }
            set {
                this.cancelCallBackField = value;
            }
        }
        
        /// <remarks/>
        public long cancelCallBackMessage {
            get {
                return this.cancelCallBackMessageField;
            }
            set {
                this.cancelCallBackMessageField = value;
            }
        }
        
        /// <remarks/>
        public long getAgentState {
            get {
                return this.getAgentStateField;
            }
            set {
                this.getAgentStateField = value;
            }
        }
        
        /// <remarks/>
        public long getAutoAnswer {
            get {
                return this.getAutoAnswerField;
            }
            set {
                this.getAutoAnswerField = value;
            }
        }
        
        /// <remarks/>
        public long getAutoWorkMode {
            get {
                return this.getAutoWorkModeField;
            }
            set {
                this.getAutoWorkModeField = value;
            }
        }
        
        /// <remarks/>
        public long getCallBack {
            get {
                return this.getCallBackField;
            }
            set {
                this.getCallBackField = value;
            }
        }
        
        /// <remarks/>
        public long getCallerIDStatus {
            get {
                return this.getCallerIDStatusField;
            }
            set {
                this.getCallerIDStatusField = value;
            }
        }
        
        /// <remarks/>
        public long getDoNotDisturb {
            get {
                return this.getDoNotDisturbField;
            }
            set {
                this.getDoNotDisturbField = value;
            }
        }
        
        /// <remarks/>
        public long getForwarding {
            get {
                return this.getForwardingField;
            }
            set {
                this.getForwardingField = value;
            }
        }
        
        /// <remarks/>
        public long getLastNumberDialed {
            get {
                return this.getLastNumberDialedField;
            }
            set {
                this.getLastNumberDialedField = value;
            }
        }
        
        /// <remarks/>
        public long getRouteingMode {
            get {
                return this.getRouteingModeField;
            }
            set {
                this.getRouteingModeField = value;
            }
        }
        
        /// <remarks/>
        public long setAgentState {
            get {
                return this.setAgentStateField;
            }
            set {
                this.setAgentStateField = value;
            }
        }
        
        /// <remarks/>
        public long setAutoAnswer {
            get {
                return this.setAutoAnswerField;
            }
            set {
                this.setAutoAnswerField = value;
            }
        }
        
        /// <remarks/>
        public long setAutoWorkMode {
            get {
                return this.setAutoWorkModeField;
            }
            set {
                this.setAutoWorkModeField = value;
            }
        }
        
        /// <remarks/>
        public long setCallerIDStatus {
            get {
                return this.setCallerIDStatusField;
            }
            set {
                this.setCallerIDStatusField = value;
            }
        }
        
        /// <remarks/>
        public long setDoNotDisturb {
            get {
                return this.setDoNotDisturbField;
            }
            set {
                this.setDoNotDisturbField = value;
            }
        }
        
        /// <remarks/>
        public long setForwarding {
            get {
                return this.setForwardingField;
            }
            set {
                this.setForwardingField = value;
            }
        }
        
        /// <remarks/>
        public long setRouteingMode {
            get {
                return this.setRouteingModeField;
            }
            set {
                this.setRouteingModeField = value;
            }
        }
        
        /// <remarks/>
        public long backInService {
            get {
                return this.backInServiceField;
            }
            set {
                this.backInServiceField = value;
            }
        }
        
        /// <remarks/>
        public long deviceCapsChanged {
            get {
                return this.deviceCapsChangedField;
            }
            set {
                this.deviceCapsChangedField = value;
            }
        }
        
        /// <remarks/>
        public long outOfService {
            get {
                return this.outOfServiceField;
            }
            set {
                this.outOfServiceField = value;
            }
        }
        
        /// <remarks/>
        public long partiallyInService {
            get {
                return this.partiallyInServiceField;
            }
            set {
                this.partiallyInServiceField = value;
            }
        }

        /// <remarks/>
        public long ioRegister {
            get {
                return this.ioRegisterField;
            }
            set {
                this.ioRegisterField = value;
            }
        }
        
        /// <remarks/>
        public long ioRegisterAbort {
            get {
                return this.ioRegisterAbortField;
            }
            set {
                this.ioRegisterAbortField = value;
            }
        }
        
        /// <remarks/>
        public long ioRegisterCancel {
            get {
                return this.ioRegisterCancelField;
            }
            set {
                this.ioRegisterCancelField = value;
            }
        }
        
        /// <remarks/>
        public long dataPathResumed {
            get {
                return this.dataPathResumedField;
            }
            set {
                this.dataPathResumedField = value;
            }
        }
        
        /// <remarks/>
        public long dataPathSuspended {
            get {
                return this.dataPathSuspendedField;
            }
            set {
                this.dataPathSuspendedField = value;
            }
        }
        
        /// <remarks/>
        public long fastData {
            get {
                return this.fastDataField;
            }
            set {
                this.fastDataField = value;
            }
        }
        
        /// <remarks/>
        public long resumeDataPath {
            get {
                return this.resumeDataPathField;
            }
            set {
                this.resumeDataPathField = value;
            }
        }
        
        /// <remarks/>
        public long sendBroadcastData {
            get {
                return this.sendBroadcastDataField;
            }
            set {
                this.sendBroadcastDataField = value;
            }
        }
        
        /// <remarks/>
        public long sendData {
            get {
                return this.sendDataField;
            }
            set {
                this.sendDataField = value;
            }
        }
        
        /// <remarks/>
        public long sendMulticastData {
            get {
                return this.sendMulticastDataField;
            }
            set {
                this.sendMulticastDataField = value;
            }
        }
        
        /// <remarks/>
        public long startDataPath {
            get {
                return this.startDataPathField;
            }
            set {
                this.startDataPathField = value;
            }
        }
        
        /// <remarks/>
        public long stopDataPath {
            get {
                return this.stopDataPathField;
            }
            set {
                this.stopDataPathField = value;
            }
        }
        
        /// <remarks/>
        public long suspendDataPath {
            get {
                return this.suspendDataPathField;
            }
            set {
                this.suspendDataPathField = value;
            }
        }

        /// <remarks/>
        public long concatenateMsg {
            get {
                return this.concatenateMsgField;
            }
            set {
                this.concatenateMsgField = value;
            }
        }
        
        /// <remarks/>
        public long deleteMsg {
            get {
                return this.deleteMsgField;
            }
            set {
                this.deleteMsgField = value;
            }
        }
        
        /// <remarks/>
        public long playMsg {
            get {
                return this.playMsgField;
            }
            set {
                this.playMsgField = value;
            }
        }
        
        /// <remarks/>
        public long queryVoiceAttribute {
            get {
                return this.queryVoiceAttributeField;
            }
            set {
                this.queryVoiceAttributeField = value;
            }
        }
        
        /// <remarks/>
        public long recordMsg {
            get {
                return this.recordMsgField;
            }
            set {
                this.recordMsgField = value;
            }
        }
        
        /// <remarks/>
        public long reposition {
            get {
                return this.repositionField;
            }
            set {
                this.repositionField = value;
            }
        }
        
        /// <remarks/>
        public long resume {
            get {
                return this.resumeField;
            }
            set {
                this.resumeField = value;
            }
        }
        
        /// <remarks/>
        public long review {
            get {
                return this.reviewField;
            }
            set {
                this.reviewField = value;
            }
        }
        
        /// <remarks/>
        public long setVoiceAttribute {
            get {
                return this.setVoiceAttributeField;
            }
            set {
                this.setVoiceAttributeField = value;
            }
        }
        
        /// <remarks/>
        public long stop {
            get {
                return this.stopField;
            }
            set {
                this.stopField = value;
            }
        }
        
        /// <remarks/>
        public long suspend {
            get {
                return this.suspendField;
            }
            set {
                this.suspendField = value;
            }
        }
        
        /// <remarks/>
        public long synthesizeMsg {
            get {
                return this.synthesizeMsgField;
            }
            set {
                this.synthesizeMsgField = value;
            }
        }

        /// <remarks/>
        public long cDRNotification {
            get {
                return this.cDRNotificationField;
            }
            set {
                this.cDRNotificationField = value;
            }
        }
        
        /// <remarks/>
        public long cDRReport {
            get {
                return this.cDRReportField;
            }
            set {
                this.cDRReportField = value;
            }
        }
        
        /// <remarks/>
        public long sendStoredCDRs {
            get {
                return this.sendStoredCDRsField;
            }
            set {
                this.sendStoredCDRsField = value;
            }
        }
        
        /// <remarks/>
        public long startCDRTransmission {
            get {
                return this.startCDRTransmissionField;
            }
            set {
                this.startCDRTransmissionField = value;
            }
        }
        
        /// <remarks/>
        public long stopCDRTransmission {
            get {
                return this.stopCDRTransmissionField;
            }
            set {
                this.stopCDRTransmissionField = value;
            }
        }

        /// <remarks/>
        public long escapeRegister {
            get {
                return this.escapeRegisterField;
            }
            set {
                this.escapeRegisterField = value;
            }
        }
        
        /// <remarks/>
        public long escapeRegisterAbort {
            get {
                return this.escapeRegisterAbortField;
            }
            set {
                this.escapeRegisterAbortField = value;
            }
        }
        
        /// <remarks/>
        public long escapeRegisterCancel {
            get {
                return this.escapeRegisterCancelField;
            }
            set {
                this.escapeRegisterCancelField = value;
            }
        }
        
        /// <remarks/>
        public long escape {
            get {
                return this.escapeField;
            }
            set {
                this.escapeField = value;
            }
        }

        /// <remarks/>
        public long privateDataVersion {
            get {
                return this.privateDataVersionField;
            }
            set {
                this.privateDataVersionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class StatusReportingServList {
        
        private MonitoringServList monitoringServicesField;
        
        private SnapshotServList snapshotServicesField;
        
        private SystemStatusServList systemServicesField;
        
        /// <remarks/>
        public MonitoringServList monitoringServices {
            get {
                return this.monitoringServicesField;
            }
            set {
                this.monitoringServicesField = value;
            }
        }
        
        /// <remarks/>
        public SnapshotServList snapshotServices {
            get {
                return this.snapshotServicesField;
            }
            set {
                this.snapshotServicesField = value;
            }
        }
        
        /// <remarks/>
        public SystemStatusServList systemServices {
            get {
                return this.systemServicesField;
            }
            set {
                this.systemServicesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MonitoringServList {
        
        private ChangeMonitorFilterCaps changeMonitorFilterField;
        
        private MonitorStartCaps monitorStartField;
        
        private MonitorStopCaps monitorStopField;
        
        /// <remarks/>
        public ChangeMonitorFilterCaps changeMonitorFilter {
            get {
                return this.changeMonitorFilterField;
            }
            set {
                this.changeMonitorFilterField = value;
            }
        }
        
        /// <remarks/>
        public MonitorStartCaps monitorStart {
            get {
                return this.monitorStartField;
            }
            set {
                this.monitorStartField = value;
            }
        }
        
        /// <remarks/>
        public MonitorStopCaps monitorStop {
            get {
                return this.monitorStopField;
            }
            set {
                this.monitorStopField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ChangeMonitorFilterCaps {
        
        private bool privateDataField;
        
        private bool privateDataFieldSpecified;
        
        private bool privateDataInAckField;
        
        private bool privateDataInAckFieldSpecified;
        
        /// <remarks/>
        public bool privateData {
            get {
                return this.privateDataField;
            }
            set {
                this.privateDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataSpecified {
            get {
                return this.privateDataFieldSpecified;
            }
            set {
                this.privateDataFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool privateDataInAck {
            get {
                return this.privateDataInAckField;
            }
            set {
                this.privateDataInAckField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataInAckSpecified {
            get {
                return this.privateDataInAckFieldSpecified;
            }
            set {
                this.privateDataInAckFieldSpecified = value;
            }
        }
    }

}

#pragma warning restore 1591
