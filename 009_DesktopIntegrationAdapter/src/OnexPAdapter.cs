namespace DesktopIntegration.Adapter {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class MonitorStartCaps {
        
        private bool monitorObjectDeviceField;
        
        private bool monitorObjectDeviceFieldSpecified;
        
        private bool monitorObjectCallField;
        
        private bool monitorObjectCallFieldSpecified;
        
        private bool requestedMonitorFilterField;
        
        private bool requestedMonitorFilterFieldSpecified;
        
        private bool monitorTypeCallField;
        
        private bool monitorTypeCallFieldSpecified;
        
        private bool monitorTypeDeviceField;
        
        private bool monitorTypeDeviceFieldSpecified;
        
        private bool monitorMediaClassParameterField;
        
        private bool monitorMediaClassParameterFieldSpecified;
        
        private bool monitorMediaClassAudioField;
        
        private bool monitorMediaClassAudioFieldSpecified;
        
        private bool monitorMediaClassDataField;
        
        private bool monitorMediaClassDataFieldSpecified;
        
        private bool monitorMediaClassImageField;
        
        private bool monitorMediaClassImageFieldSpecified;
        
        private bool monitorMediaClassVoiceField;
        
        private bool monitorMediaClassVoiceFieldSpecified;
        
        private bool monitorMediaClassChatField;
        
        private bool monitorMediaClassChatFieldSpecified;
        
        private bool monitorMediaClassEmailField;
        
        private bool monitorMediaClassEmailFieldSpecified;
        
        private bool monitorMediaClassMessageField;
        
        private bool monitorMediaClassMessageFieldSpecified;
        
        private bool monitorMediaClassIMField;
        
        private bool monitorMediaClassIMFieldSpecified;
        
        private bool monitorMediaClassSMSField;
        
        private bool monitorMediaClassSMSFieldSpecified;
        
        private bool monitorMediaClassMMSField;
        
        private bool monitorMediaClassMMSFieldSpecified;
        
        private bool monitorExistingCallsInAckField;
        
        private bool monitorExistingCallsInAckFieldSpecified;
        
        private bool privateDataInAckField;
        
        private bool privateDataInAckFieldSpecified;
        
        private bool callIDOnlyField;
        
        private bool callIDOnlyFieldSpecified;
        
        private bool swDomainDefaultForMonitorTypeIsDeviceField;
        
        private bool swDomainDefaultForMonitorTypeIsDeviceFieldSpecified;
        
        private bool acceptsMonitorStartWhileOOSField;
        
        private bool acceptsMonitorStartWhileOOSFieldSpecified;
        
        public bool monitorObjectDevice {
            get {
                return this.monitorObjectDeviceField;
            }
            set {
                this.monitorObjectDeviceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorObjectDeviceSpecified {
            get {
                return this.monitorObjectDeviceFieldSpecified;
            }
            set {
                this.monitorObjectDeviceFieldSpecified = value;
            }
        }
        
        public bool monitorObjectCall {
            get {
                return this.monitorObjectCallField;
            }
            set {
                this.monitorObjectCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorObjectCallSpecified {
            get {
                return this.monitorObjectCallFieldSpecified;
            }
            set {
                this.monitorObjectCallFieldSpecified = value;
            }
        }
        
        public bool requestedMonitorFilter {
            get {
                return this.requestedMonitorFilterField;
            }
            set {
                this.requestedMonitorFilterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestedMonitorFilterSpecified {
            get {
                return this.requestedMonitorFilterFieldSpecified;
            }
            set {
                this.requestedMonitorFilterFieldSpecified = value;
            }
        }
        
        public bool monitorTypeCall {
            get {
                return this.monitorTypeCallField;
            }
            set {
                this.monitorTypeCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorTypeCallSpecified {
            get {
                return this.monitorTypeCallFieldSpecified;
            }
            set {
                this.monitorTypeCallFieldSpecified = value;
            }
        }
        
        public bool monitorTypeDevice {
            get {
                return this.monitorTypeDeviceField;
            }
            set {
                this.monitorTypeDeviceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorTypeDeviceSpecified {
            get {
                return this.monitorTypeDeviceFieldSpecified;
            }
            set {
                this.monitorTypeDeviceFieldSpecified = value;
            }
        }
        
        public bool monitorMediaClassParameter {
            get {
                return this.monitorMediaClassParameterField;
            }
            set {
                this.monitorMediaClassParameterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorMediaClassParameterSpecified {
            get {
                return this.monitorMediaClassParameterFieldSpecified;
            }
            set {
                this.monitorMediaClassParameterFieldSpecified = value;
            }
        }
        
        public bool monitorMediaClassAudio {
            get {
                return this.monitorMediaClassAudioField;
            }
            set {
                this.monitorMediaClassAudioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorMediaClassAudioSpecified {
            get {
                return this.monitorMediaClassAudioFieldSpecified;
            }
            set {
                this.monitorMediaClassAudioFieldSpecified = value;
            }
        }
        
        public bool monitorMediaClassData {
            get {
                return this.monitorMediaClassDataField;
            }
            set {
                this.monitorMediaClassDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorMediaClassDataSpecified {
            get {
                return this.monitorMediaClassDataFieldSpecified;
            }
            set {
                this.monitorMediaClassDataFieldSpecified = value;
            }
        }
        
        public bool monitorMediaClassImage {
            get {
                return this.monitorMediaClassImageField;
            }
            set {
                this.monitorMediaClassImageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorMediaClassImageSpecified {
            get {
                return this.monitorMediaClassImageFieldSpecified;
            }
            set {
                this.monitorMediaClassImageFieldSpecified = value;
            }
        }
        
        public bool monitorMediaClassVoice {
            get {
                return this.monitorMediaClassVoiceField;
            }
            set {
                this.monitorMediaClassVoiceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorMediaClassVoiceSpecified {
            get {
                return this.monitorMediaClassVoiceFieldSpecified;
            }
            set {
                this.monitorMediaClassVoiceFieldSpecified = value;
            }
        }
        
        public bool monitorMediaClassChat {
            get {
                return this.monitorMediaClassChatField;
            }
            set {
                this.monitorMediaClassChatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorMediaClassChatSpecified {
            get {
                return this.monitorMediaClassChatFieldSpecified;
            }
            set {
                this.monitorMediaClassChatFieldSpecified = value;
            }
        }
        
        public bool monitorMediaClassEmail {
            get {
                return this.monitorMediaClassEmailField;
            }
            set {
                this.monitorMediaClassEmailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorMediaClassEmailSpecified {
            get {
                return this.monitorMediaClassEmailFieldSpecified;
            }
            set {
                this.monitorMediaClassEmailFieldSpecified = value;
            }
        }
        
        public bool monitorMediaClassMessage {
            get {
                return this.monitorMediaClassMessageField;
            }
            set {
                this.monitorMediaClassMessageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorMediaClassMessageSpecified {
            get {
                return this.monitorMediaClassMessageFieldSpecified;
            }
            set {
                this.monitorMediaClassMessageFieldSpecified = value;
            }
        }
        
        public bool monitorMediaClassIM {
            get {
                return this.monitorMediaClassIMField;
            }
            set {
                this.monitorMediaClassIMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorMediaClassIMSpecified {
            get {
                return this.monitorMediaClassIMFieldSpecified;
            }
            set {
                this.monitorMediaClassIMFieldSpecified = value;
            }
        }
        
        public bool monitorMediaClassSMS {
            get {
                return this.monitorMediaClassSMSField;
            }
            set {
                this.monitorMediaClassSMSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorMediaClassSMSSpecified {
            get {
                return this.monitorMediaClassSMSFieldSpecified;
            }
            set {
                this.monitorMediaClassSMSFieldSpecified = value;
            }
        }
        
        public bool monitorMediaClassMMS {
            get {
                return this.monitorMediaClassMMSField;
            }
            set {
                this.monitorMediaClassMMSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorMediaClassMMSSpecified {
            get {
                return this.monitorMediaClassMMSFieldSpecified;
            }
            set {
                this.monitorMediaClassMMSFieldSpecified = value;
            }
        }
        
        public bool monitorExistingCallsInAck {
            get {
                return this.monitorExistingCallsInAckField;
            }
            set {
                this.monitorExistingCallsInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool monitorExistingCallsInAckSpecified {
            get {
                return this.monitorExistingCallsInAckFieldSpecified;
            }
            set {
                this.monitorExistingCallsInAckFieldSpecified = value;
            }
        }
        
        public bool privateDataInAck {
            get {
                return this.privateDataInAckField;
            }
            set {
                this.privateDataInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataInAckSpecified {
            get {
                return this.privateDataInAckFieldSpecified;
            }
            set {
                this.privateDataInAckFieldSpecified = value;
            }
        }
        
        public bool callIDOnly {
            get {
                return this.callIDOnlyField;
            }
            set {
                this.callIDOnlyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callIDOnlySpecified {
            get {
                return this.callIDOnlyFieldSpecified;
            }
            set {
                this.callIDOnlyFieldSpecified = value;
            }
        }
        
        public bool swDomainDefaultForMonitorTypeIsDevice {
            get {
                return this.swDomainDefaultForMonitorTypeIsDeviceField;
            }
            set {
                this.swDomainDefaultForMonitorTypeIsDeviceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool swDomainDefaultForMonitorTypeIsDeviceSpecified {
            get {
                return this.swDomainDefaultForMonitorTypeIsDeviceFieldSpecified;
            }
            set {
                this.swDomainDefaultForMonitorTypeIsDeviceFieldSpecified = value;
            }
        }
        
        public bool acceptsMonitorStartWhileOOS {
            get {
                return this.acceptsMonitorStartWhileOOSField;
            }
            set {
                this.acceptsMonitorStartWhileOOSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool acceptsMonitorStartWhileOOSSpecified {
            get {
                return this.acceptsMonitorStartWhileOOSFieldSpecified;
            }
            set {
                this.acceptsMonitorStartWhileOOSFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class MonitorStopCaps {
        
        private bool privateDataField;
        
        private bool privateDataFieldSpecified;
        
        private bool privateDataInAckField;
        
        private bool privateDataInAckFieldSpecified;
        
        private bool switchingFunctionSupportsSendingField;
        
        private bool switchingFunctionSupportsSendingFieldSpecified;
        
        private bool switchingFunctionSupportsReceivingField;
        
        private bool switchingFunctionSupportsReceivingFieldSpecified;
        
        public bool privateData {
            get {
                return this.privateDataField;
            }
            set {
                this.privateDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataSpecified {
            get {
                return this.privateDataFieldSpecified;
            }
            set {
                this.privateDataFieldSpecified = value;
            }
        }
        
        public bool privateDataInAck {
            get {
                return this.privateDataInAckField;
            }
            set {
                this.privateDataInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataInAckSpecified {
            get {
                return this.privateDataInAckFieldSpecified;
            }
            set {
                this.privateDataInAckFieldSpecified = value;
            }
        }
        
        public bool switchingFunctionSupportsSending {
            get {
                return this.switchingFunctionSupportsSendingField;
            }
            set {
                this.switchingFunctionSupportsSendingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool switchingFunctionSupportsSendingSpecified {
            get {
                return this.switchingFunctionSupportsSendingFieldSpecified;
            }
            set {
                this.switchingFunctionSupportsSendingFieldSpecified = value;
            }
        }
        
        public bool switchingFunctionSupportsReceiving {
            get {
                return this.switchingFunctionSupportsReceivingField;
            }
            set {
                this.switchingFunctionSupportsReceivingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool switchingFunctionSupportsReceivingSpecified {
            get {
                return this.switchingFunctionSupportsReceivingFieldSpecified;
            }
            set {
                this.switchingFunctionSupportsReceivingFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class SnapshotServList {
        
        private SnapshotCallCaps snapshotCallField;
        
        private SnapshotDeviceCaps snapshotDeviceField;
        
        private SnapshotCallDataCaps snapshotCallDataField;
        
        private SnapshotDeviceDataCaps snapshotDeviceDataField;
        
        public SnapshotCallCaps snapshotCall {
            get {
                return this.snapshotCallField;
            }
            set {
                this.snapshotCallField = value;
            }
        }
        
        public SnapshotDeviceCaps snapshotDevice {
            get {
                return this.snapshotDeviceField;
            }
            set {
                this.snapshotDeviceField = value;
            }
        }
        
        public SnapshotCallDataCaps snapshotCallData {
            get {
                return this.snapshotCallDataField;
            }
            set {
                this.snapshotCallDataField = value;
            }
        }
        
        public SnapshotDeviceDataCaps snapshotDeviceData {
            get {
                return this.snapshotDeviceDataField;
            }
            set {
                this.snapshotDeviceDataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class SnapshotCallCaps {
        
        private bool privateDataField;
        
        private bool privateDataFieldSpecified;
        
        private bool locaConnectionStateInAckField;
        
        private bool locaConnectionStateInAckFieldSpecified;
        
        private bool mediaServiceInfoListInAckField;
        
        private bool mediaServiceInfoListInAckFieldSpecified;
        
        private bool mediaServiceVersionInAckField;
        
        private bool mediaServiceVersionInAckFieldSpecified;
        
        private bool mediaServiceInstanceInAckField;
        
        private bool mediaServiceInstanceInAckFieldSpecified;
        
        private bool mediaStreamIDField;
        
        private bool mediaStreamIDFieldSpecified;
        
        private bool connectionInformationField;
        
        private bool connectionInformationFieldSpecified;
        
        private bool mediaCallCharacteristicsInAckField;
        
        private bool mediaCallCharacteristicsInAckFieldSpecified;
        
        private bool callCharacteristicsInAckField;
        
        private bool callCharacteristicsInAckFieldSpecified;
        
        private bool callingDeviceInAckField;
        
        private bool callingDeviceInAckFieldSpecified;
        
        private bool calledDeviceInAckField;
        
        private bool calledDeviceInAckFieldSpecified;
        
        private bool subjectOfCallInAckField;
        
        private bool subjectOfCallInAckFieldSpecified;
        
        private bool messageInfoInAckField;
        
        private bool messageInfoInAckFieldSpecified;
        
        private bool languagePreferencesInAckField;
        
        private bool languagePreferencesInAckFieldSpecified;
        
        private bool deviceHistoryInAckField;
        
        private bool deviceHistoryInAckFieldSpecified;
        
        private bool privateDataInAckField;
        
        private bool privateDataInAckFieldSpecified;
        
        private bool callIDOnlyField;
        
        private bool callIDOnlyFieldSpecified;
        
        private bool reportsWithSnapsCallDataField;
        
        private bool reportsWithSnapsCallDataFieldSpecified;
        
        public bool privateData {
            get {
                return this.privateDataField;
            }
            set {
                this.privateDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataSpecified {
            get {
                return this.privateDataFieldSpecified;
            }
            set {
                this.privateDataFieldSpecified = value;
            }
        }
        
        public bool locaConnectionStateInAck {
            get {
                return this.locaConnectionStateInAckField;
            }
            set {
                this.locaConnectionStateInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool locaConnectionStateInAckSpecified {
            get {
                return this.locaConnectionStateInAckFieldSpecified;
            }
            set {
                this.locaConnectionStateInAckFieldSpecified = value;
            }
        }
        
        public bool mediaServiceInfoListInAck {
            get {
                return this.mediaServiceInfoListInAckField;
            }
            set {
                this.mediaServiceInfoListInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaServiceInfoListInAckSpecified {
            get {
                return this.mediaServiceInfoListInAckFieldSpecified;
            }
            set {
                this.mediaServiceInfoListInAckFieldSpecified = value;
            }
        }
        
        public bool mediaServiceVersionInAck {
            get {
                return this.mediaServiceVersionInAckField;
            }
            set {
                this.mediaServiceVersionInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaServiceVersionInAckSpecified {
            get {
                return this.mediaServiceVersionInAckFieldSpecified;
            }
            set {
                this.mediaServiceVersionInAckFieldSpecified = value;
            }
        }
        
        public bool mediaServiceInstanceInAck {
            get {
                return this.mediaServiceInstanceInAckField;
            }
            set {
                this.mediaServiceInstanceInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaServiceInstanceInAckSpecified {
            get {
                return this.mediaServiceInstanceInAckFieldSpecified;
            }
            set {
                this.mediaServiceInstanceInAckFieldSpecified = value;
            }
        }
        
        public bool mediaStreamID {
            get {
                return this.mediaStreamIDField;
            }
            set {
                this.mediaStreamIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaStreamIDSpecified {
            get {
                return this.mediaStreamIDFieldSpecified;
            }
            set {
                this.mediaStreamIDFieldSpecified = value;
            }
        }
        
        public bool connectionInformation {
            get {
                return this.connectionInformationField;
            }
            set {
                this.connectionInformationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool connectionInformationSpecified {
            get {
                return this.connectionInformationFieldSpecified;
            }
            set {
                this.connectionInformationFieldSpecified = value;
            }
        }
        
        public bool mediaCallCharacteristicsInAck {
            get {
                return this.mediaCallCharacteristicsInAckField;
            }
            set {
                this.mediaCallCharacteristicsInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaCallCharacteristicsInAckSpecified {
            get {
                return this.mediaCallCharacteristicsInAckFieldSpecified;
            }
            set {
                this.mediaCallCharacteristicsInAckFieldSpecified = value;
            }
        }
        
        public bool callCharacteristicsInAck {
            get {
                return this.callCharacteristicsInAckField;
            }
            set {
                this.callCharacteristicsInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsInAckSpecified {
            get {
                return this.callCharacteristicsInAckFieldSpecified;
            }
            set {
                this.callCharacteristicsInAckFieldSpecified = value;
            }
        }
        
        public bool callingDeviceInAck {
            get {
                return this.callingDeviceInAckField;
            }
            set {
                this.callingDeviceInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callingDeviceInAckSpecified {
            get {
                return this.callingDeviceInAckFieldSpecified;
            }
            set {
                this.callingDeviceInAckFieldSpecified = value;
            }
        }
        
        public bool calledDeviceInAck {
            get {
                return this.calledDeviceInAckField;
            }
            set {
                this.calledDeviceInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool calledDeviceInAckSpecified {
            get {
                return this.calledDeviceInAckFieldSpecified;
            }
            set {
                this.calledDeviceInAckFieldSpecified = value;
            }
        }
        
        public bool subjectOfCallInAck {
            get {
                return this.subjectOfCallInAckField;
            }
            set {
                this.subjectOfCallInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool subjectOfCallInAckSpecified {
            get {
                return this.subjectOfCallInAckFieldSpecified;
            }
            set {
                this.subjectOfCallInAckFieldSpecified = value;
            }
        }
        
        public bool messageInfoInAck {
            get {
                return this.messageInfoInAckField;
            }
            set {
                this.messageInfoInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool messageInfoInAckSpecified {
            get {
                return this.messageInfoInAckFieldSpecified;
            }
            set {
                this.messageInfoInAckFieldSpecified = value;
            }
        }
        
        public bool languagePreferencesInAck {
            get {
                return this.languagePreferencesInAckField;
            }
            set {
                this.languagePreferencesInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool languagePreferencesInAckSpecified {
            get {
                return this.languagePreferencesInAckFieldSpecified;
            }
            set {
                this.languagePreferencesInAckFieldSpecified = value;
            }
        }
        
        public bool deviceHistoryInAck {
            get {
                return this.deviceHistoryInAckField;
            }
            set {
                this.deviceHistoryInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool deviceHistoryInAckSpecified {
            get {
                return this.deviceHistoryInAckFieldSpecified;
            }
            set {
                this.deviceHistoryInAckFieldSpecified = value;
            }
        }
        
        public bool privateDataInAck {
            get {
                return this.privateDataInAckField;
            }
            set {
                this.privateDataInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataInAckSpecified {
            get {
                return this.privateDataInAckFieldSpecified;
            }
            set {
                this.privateDataInAckFieldSpecified = value;
            }
        }
        
        public bool callIDOnly {
            get {
                return this.callIDOnlyField;
            }
            set {
                this.callIDOnlyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callIDOnlySpecified {
            get {
                return this.callIDOnlyFieldSpecified;
            }
            set {
                this.callIDOnlyFieldSpecified = value;
            }
        }
        
        public bool reportsWithSnapsCallData {
            get {
                return this.reportsWithSnapsCallDataField;
            }
            set {
                this.reportsWithSnapsCallDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool reportsWithSnapsCallDataSpecified {
            get {
                return this.reportsWithSnapsCallDataFieldSpecified;
            }
            set {
                this.reportsWithSnapsCallDataFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class SnapshotDeviceCaps {
        
        private bool privateDataField;
        
        private bool privateDataFieldSpecified;
        
        private bool localCallStateCompoundCallStateField;
        
        private bool localCallStateCompoundCallStateFieldSpecified;
        
        private bool localCallStateSimpleCallStateField;
        
        private bool localCallStateSimpleCallStateFieldSpecified;
        
        private bool localCallStateUnknownField;
        
        private bool localCallStateUnknownFieldSpecified;
        
        private bool mediaServiceInfoListInAckField;
        
        private bool mediaServiceInfoListInAckFieldSpecified;
        
        private bool mediaServiceVersionInAckField;
        
        private bool mediaServiceVersionInAckFieldSpecified;
        
        private bool mediaServiceInstanceInAckField;
        
        private bool mediaServiceInstanceInAckFieldSpecified;
        
        private bool mediaStreamIDField;
        
        private bool mediaStreamIDFieldSpecified;
        
        private bool connectionInformationField;
        
        private bool connectionInformationFieldSpecified;
        
        private bool mediaCallCharacteristicsInAckField;
        
        private bool mediaCallCharacteristicsInAckFieldSpecified;
        
        private bool privateDataInAckField;
        
        private bool privateDataInAckFieldSpecified;
        
        private bool reportsWithSnapsDeviceDataField;
        
        private bool reportsWithSnapsDeviceDataFieldSpecified;
        
        public bool privateData {
            get {
                return this.privateDataField;
            }
            set {
                this.privateDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataSpecified {
            get {
                return this.privateDataFieldSpecified;
            }
            set {
                this.privateDataFieldSpecified = value;
            }
        }
        
        public bool localCallStateCompoundCallState {
            get {
                return this.localCallStateCompoundCallStateField;
            }
            set {
                this.localCallStateCompoundCallStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool localCallStateCompoundCallStateSpecified {
            get {
                return this.localCallStateCompoundCallStateFieldSpecified;
            }
            set {
                this.localCallStateCompoundCallStateFieldSpecified = value;
            }
        }
        
        public bool localCallStateSimpleCallState {
            get {
                return this.localCallStateSimpleCallStateField;
            }
            set {
                this.localCallStateSimpleCallStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool localCallStateSimpleCallStateSpecified {
            get {
                return this.localCallStateSimpleCallStateFieldSpecified;
            }
            set {
                this.localCallStateSimpleCallStateFieldSpecified = value;
            }
        }
        
        public bool localCallStateUnknown {
            get {
                return this.localCallStateUnknownField;
            }
            set {
                this.localCallStateUnknownField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool localCallStateUnknownSpecified {
            get {
                return this.localCallStateUnknownFieldSpecified;
            }
            set {
                this.localCallStateUnknownFieldSpecified = value;
            }
        }
        
        public bool mediaServiceInfoListInAck {
            get {
                return this.mediaServiceInfoListInAckField;
            }
            set {
                this.mediaServiceInfoListInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaServiceInfoListInAckSpecified {
            get {
                return this.mediaServiceInfoListInAckFieldSpecified;
            }
            set {
                this.mediaServiceInfoListInAckFieldSpecified = value;
            }
        }
        
        public bool mediaServiceVersionInAck {
            get {
                return this.mediaServiceVersionInAckField;
            }
            set {
                this.mediaServiceVersionInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaServiceVersionInAckSpecified {
            get {
                return this.mediaServiceVersionInAckFieldSpecified;
            }
            set {
                this.mediaServiceVersionInAckFieldSpecified = value;
            }
        }
        
        public bool mediaServiceInstanceInAck {
            get {
                return this.mediaServiceInstanceInAckField;
            }
            set {
                this.mediaServiceInstanceInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaServiceInstanceInAckSpecified {
            get {
                return this.mediaServiceInstanceInAckFieldSpecified;
            }
            set {
                this.mediaServiceInstanceInAckFieldSpecified = value;
            }
        }
        
        public bool mediaStreamID {
            get {
                return this.mediaStreamIDField;
            }
            set {
                this.mediaStreamIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaStreamIDSpecified {
            get {
                return this.mediaStreamIDFieldSpecified;
            }
            set {
                this.mediaStreamIDFieldSpecified = value;
            }
        }
        
        public bool connectionInformation {
            get {
                return this.connectionInformationField;
            }
            set {
                this.connectionInformationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool connectionInformationSpecified {
            get {
                return this.connectionInformationFieldSpecified;
            }
            set {
                this.connectionInformationFieldSpecified = value;
            }
        }
        
        public bool mediaCallCharacteristicsInAck {
            get {
                return this.mediaCallCharacteristicsInAckField;
            }
            set {
                this.mediaCallCharacteristicsInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaCallCharacteristicsInAckSpecified {
            get {
                return this.mediaCallCharacteristicsInAckFieldSpecified;
            }
            set {
                this.mediaCallCharacteristicsInAckFieldSpecified = value;
            }
        }
        
        public bool privateDataInAck {
            get {
                return this.privateDataInAckField;
            }
            set {
                this.privateDataInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataInAckSpecified {
            get {
                return this.privateDataInAckFieldSpecified;
            }
            set {
                this.privateDataInAckFieldSpecified = value;
            }
        }
        
        public bool reportsWithSnapsDeviceData {
            get {
                return this.reportsWithSnapsDeviceDataField;
            }
            set {
                this.reportsWithSnapsDeviceDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool reportsWithSnapsDeviceDataSpecified {
            get {
                return this.reportsWithSnapsDeviceDataFieldSpecified;
            }
            set {
                this.reportsWithSnapsDeviceDataFieldSpecified = value;
            }
        }
    }
}
