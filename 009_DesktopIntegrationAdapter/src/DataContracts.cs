namespace DesktopIntegration.Adapter {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public partial class SnapshotCallDataCaps {
        
        private bool segmentIDField;
        
        private bool segmentIDFieldSpecified;
        
        private bool localConnectionStateField;
        
        private bool localConnectionStateFieldSpecified;
        
        private bool mediaServiceInformationListField;
        
        private bool mediaServiceInformationListFieldSpecified;
        
        private bool mediaServiceVersionField;
        
        private bool mediaServiceVersionFieldSpecified;
        
        private bool mediaServiceInstanceField;
        
        private bool mediaServiceInstanceFieldSpecified;
        
        private bool mediaStreamIDField;
        
        private bool mediaStreamIDFieldSpecified;
        
        private bool connectionInformationField;
        
        private bool connectionInformationFieldSpecified;
        
        private bool privateDataField;
        
        private bool privateDataFieldSpecified;

        /// <remarks/>
        public bool segmentID {
            get {
                return this.segmentIDField;
            }
            set {
                this.segmentIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool segmentIDSpecified {
            get {
                return this.segmentIDFieldSpecified;
            }
            set {
                this.segmentIDFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool localConnectionState {
            get {
                return this.localConnectionStateField;
            }
            set {
                this.localConnectionStateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool localConnectionStateSpecified {
            get {
                return this.localConnectionStateFieldSpecified;
            }
            set {
                this.localConnectionStateFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool mediaServiceInformationList {
            get {
                return this.mediaServiceInformationListField;
            }
            set {
                this.mediaServiceInformationListField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaServiceInformationListSpecified {
            get {
                return this.mediaServiceInformationListFieldSpecified;
            }
            set {
                this.mediaServiceInformationListFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool mediaServiceVersion {
            get {
                return this.mediaServiceVersionField;
            }
            set {
                this.mediaServiceVersionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaServiceVersionSpecified {
            get {
                return this.mediaServiceVersionFieldSpecified;
            }
            set {
                this.mediaServiceVersionFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool mediaServiceInstance {
            get {
                return this.mediaServiceInstanceField;
            }
            set {
                this.mediaServiceInstanceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaServiceInstanceSpecified {
            get {
                return this.mediaServiceInstanceFieldSpecified;
            }
            set {
                this.mediaServiceInstanceFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool mediaStreamID {
            get {
                return this.mediaStreamIDField;
            }
            set {
                this.mediaStreamIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaStreamIDSpecified {
            get {
                return this.mediaStreamIDFieldSpecified;
            }
            set {
                this.mediaStreamIDFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool connectionInformation {
            get {
                return this.connectionInformationField;
            }
            set {
                this.connectionInformationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool connectionInformationSpecified {
            get {
                return this.connectionInformationFieldSpecified;
            }
            set {
                this.connectionInformationFieldSpecified = value;
            }
        }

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
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public partial class SnapshotDeviceDataCaps {
        
        private bool segmentIDField;
        
        private bool segmentIDFieldSpecified;
        
        private bool localCallStateCompoundCallStateField;
        
        private bool localCallStateCompoundCallStateFieldSpecified;
        
        private bool localCallStateSimpleCallStateField;
        
        private bool localCallStateSimpleCallStateFieldSpecified;
        
        private bool localCallStateUnknownField;
        
        private bool localCallStateUnknownFieldSpecified;
        
        private bool mediaServiceInformationListField;
        
        private bool mediaServiceInformationListFieldSpecified;
        
        private bool mediaServiceVersionField;
        
        private bool mediaServiceVersionFieldSpecified;
        
        private bool mediaServiceInstanceField;
        
        private bool mediaServiceInstanceFieldSpecified;
        
        private bool mediaStreamIDField;
        
        private bool mediaStreamIDFieldSpecified;
        
        private bool connectionInformationField;
        
        private bool connectionInformationFieldSpecified;
        
        private bool mediaCallCharacteristicsField;
        
        private bool mediaCallCharacteristicsFieldSpecified;
        
        private bool endpointDeviceIDField;
        
        private bool endpointDeviceIDFieldSpecified;
        
        private bool privateDataField;
        
        private bool privateDataFieldSpecified;

        /// <remarks/>
        public bool segmentID {
            get {
                return this.segmentIDField;
            }
            set {
                this.segmentIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool segmentIDSpecified {
            get {
                return this.segmentIDFieldSpecified;
            }
            set {
                this.segmentIDFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool localCallStateCompoundCallState {
            get {
                return this.localCallStateCompoundCallStateField;
            }
            set {
                this.localCallStateCompoundCallStateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool localCallStateCompoundCallStateSpecified {
            get {
                return this.localCallStateCompoundCallStateFieldSpecified;
            }
            set {
                this.localCallStateCompoundCallStateFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool localCallStateSimpleCallState {
            get {
                return this.localCallStateSimpleCallStateField;
            }
            set {
                this.localCallStateSimpleCallStateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool localCallStateSimpleCallStateSpecified {
            get {
                return this.localCallStateSimpleCallStateFieldSpecified;
            }
            set {
                this.localCallStateSimpleCallStateFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool localCallStateUnknown {
            get {
                return this.localCallStateUnknownField;
            }
            set {
                this.localCallStateUnknownField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool localCallStateUnknownSpecified {
            get {
                return this.localCallStateUnknownFieldSpecified;
            }
            set {
                this.localCallStateUnknownFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool mediaServiceInformationList {
            get {
                return this.mediaServiceInformationListField;
            }
            set {
                this.mediaServiceInformationListField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaServiceInformationListSpecified {
            get {
                return this.mediaServiceInformationListFieldSpecified;
            }
            set {
                this.mediaServiceInformationListFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool mediaServiceVersion {
            get {
                return this.mediaServiceVersionField;
            }
            set {
                this.mediaServiceVersionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaServiceVersionSpecified {
            get {
                return this.mediaServiceVersionFieldSpecified;
            }
            set {
                this.mediaServiceVersionFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool mediaServiceInstance {
            get {
                return this.mediaServiceInstanceField;
            }
            set {
                this.mediaServiceInstanceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaServiceInstanceSpecified {
            get {
                return this.mediaServiceInstanceFieldSpecified;
            }
            set {
                this.mediaServiceInstanceFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool mediaStreamID {
            get {
                return this.mediaStreamIDField;
            }
            set {
                this.mediaStreamIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaStreamIDSpecified {
            get {
                return this.mediaStreamIDFieldSpecified;
            }
            set {
                this.mediaStreamIDFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool connectionInformation {
            get {
                return this.connectionInformationField;
            }
            set {
                this.connectionInformationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool connectionInformationSpecified {
            get {
                return this.connectionInformationFieldSpecified;
            }
            set {
                this.connectionInformationFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool mediaCallCharacteristics {
            get {
                return this.mediaCallCharacteristicsField;
            }
            set {
                this.mediaCallCharacteristicsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaCallCharacteristicsSpecified {
            get {
                return this.mediaCallCharacteristicsFieldSpecified;
            }
            set {
                this.mediaCallCharacteristicsFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool endpointDeviceID {
            get {
                return this.endpointDeviceIDField;
            }
            set {
                this.endpointDeviceIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool endpointDeviceIDSpecified {
            get {
                return this.endpointDeviceIDFieldSpecified;
            }
            set {
                this.endpointDeviceIDFieldSpecified = value;
            }
        }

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
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public partial class SystemStatusServList {
        
        private ChangeSystemStatusFilterCaps changeSystemStatusFilterField;
        
        private SystemRegisterCaps systemRegisterField;
        
        private SystemStatusRegisterAbortCaps systemStatusRegisterAbortField;
        
        private SystemStatusRegisterCancelCaps systemStatusRegisterCancelField;
        
        private RequestSystemStatusCaps requestSystemStatusField;
        
        private SystemStatusCaps systemStatusField;
        
        private SwFunctionCapsChangedCaps swFunctionCapsChangedField;
        
        private SwFunctionDevicesChangedCaps swFunctionDevicesChangedField;

        /// <remarks/>
        public ChangeSystemStatusFilterCaps changeSystemStatusFilter {
            get {
                return this.changeSystemStatusFilterField;
            }
            set {
                this.changeSystemStatusFilterField = value;
            }
        }

        /// <remarks/>
        public SystemRegisterCaps systemRegister {
            get {
                return this.systemRegisterField;
            }
            set {
                this.systemRegisterField = value;
            }
        }

        /// <remarks/>
        public SystemStatusRegisterAbortCaps systemStatusRegisterAbort {
            get {
                return this.systemStatusRegisterAbortField;
            }
            set {
                this.systemStatusRegisterAbortField = value;
            }
        }

        /// <remarks/>
        public SystemStatusRegisterCancelCaps systemStatusRegisterCancel {
            get {
                return this.systemStatusRegisterCancelField;
            }
            set {
                this.systemStatusRegisterCancelField = value;
            }
        }

        /// <remarks/>
        public RequestSystemStatusCaps requestSystemStatus {
            get {
                return this.requestSystemStatusField;
            }
            set {
                this.requestSystemStatusField = value;
            }
        }

        /// <remarks/>
        public SystemStatusCaps systemStatus {
            get {
                return this.systemStatusField;
            }
            set {
                this.systemStatusField = value;
            }
        }

        /// <remarks/>
        public SwFunctionCapsChangedCaps swFunctionCapsChanged {
            get {
                return this.swFunctionCapsChangedField;
            }
            set {
                this.swFunctionCapsChangedField = value;
            }
        }

        /// <remarks/>
        public SwFunctionDevicesChangedCaps swFunctionDevicesChanged {
            get {
                return this.swFunctionDevicesChangedField;
            }
            set {
                this.swFunctionDevicesChangedField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public partial class ChangeSystemStatusFilterCaps {
        
        private bool requestedStatusFilterInitializingField;
        
        private bool requestedStatusFilterInitializingFieldSpecified;
        
        private bool requestedStatusFilterEnabledField;
        
        private bool requestedStatusFilterEnabledFieldSpecified;
        
        private bool requestedStatusFilterNormalField;
        
        private bool requestedStatusFilterNormalFieldSpecified;
        
        private bool requestedStatusFilterMessageLostField;
        
        private bool requestedStatusFilterMessageLostFieldSpecified;
        
        private bool requestedStatusFilterDisabledField;
        
        private bool requestedStatusFilterDisabledFieldSpecified;
        
        private bool requestedStatusFilterPartiallyDisabledField;
        
        private bool requestedStatusFilterPartiallyDisabledFieldSpecified;
        
        private bool requestedStatusFilterOverloadImminentField;
        
        private bool requestedStatusFilterOverloadImminentFieldSpecified;
        
        private bool requestedStatusFilterOverloadReachedField;
        
        private bool requestedStatusFilterOverloadReachedFieldSpecified;
        
        private bool requestedStatusFilterOverloadRelievedField;
        
        private bool requestedStatusFilterOverloadRelievedFieldSpecified;
        
        private bool privateDataField;
        
        private bool privateDataFieldSpecified;
        
        private bool privateDataInAckField;
        
        private bool privateDataInAckFieldSpecified;

        /// <remarks/>
        public bool requestedStatusFilterInitializing {
            get {
                return this.requestedStatusFilterInitializingField;
            }
            set {
                this.requestedStatusFilterInitializingField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestedStatusFilterInitializingSpecified {
            get {
                return this.requestedStatusFilterInitializingFieldSpecified;
            }
            set {
                this.requestedStatusFilterInitializingFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool requestedStatusFilterEnabled {
            get {
                return this.requestedStatusFilterEnabledField;
            }
            set {
                this.requestedStatusFilterEnabledField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestedStatusFilterEnabledSpecified {
            get {
                return this.requestedStatusFilterEnabledFieldSpecified;
            }
            set {
                this.requestedStatusFilterEnabledFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool requestedStatusFilterNormal {
            get {
                return this.requestedStatusFilterNormalField;
            }
            set {
                this.requestedStatusFilterNormalField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestedStatusFilterNormalSpecified {
            get {
                return this.requestedStatusFilterNormalFieldSpecified;
            }
            set {
                this.requestedStatusFilterNormalFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool requestedStatusFilterMessageLost {
            get {
                return this.requestedStatusFilterMessageLostField;
            }
            set {
                this.requestedStatusFilterMessageLostField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestedStatusFilterMessageLostSpecified {
            get {
                return this.requestedStatusFilterMessageLostFieldSpecified;
            }
            set {
                this.requestedStatusFilterMessageLostFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool requestedStatusFilterDisabled {
            get {
                return this.requestedStatusFilterDisabledField;
            }
            set {
                this.requestedStatusFilterDisabledField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestedStatusFilterDisabledSpecified {
            get {
                return this.requestedStatusFilterDisabledFieldSpecified;
            }
            set {
                this.requestedStatusFilterDisabledFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool requestedStatusFilterPartiallyDisabled {
            get {
                return this.requestedStatusFilterPartiallyDisabledField;
            }
            set {
                this.requestedStatusFilterPartiallyDisabledField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestedStatusFilterPartiallyDisabledSpecified {
            get {
                return this.requestedStatusFilterPartiallyDisabledFieldSpecified;
            }
            set {
                this.requestedStatusFilterPartiallyDisabledFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool requestedStatusFilterOverloadImminent {
            get {
                return this.requestedStatusFilterOverloadImminentField;
            }
            set {
                this.requestedStatusFilterOverloadImminentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestedStatusFilterOverloadImminentSpecified {
            get {
                return this.requestedStatusFilterOverloadImminentFieldSpecified;
            }
            set {
                this.requestedStatusFilterOverloadImminentFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool requestedStatusFilterOverloadReached {
            get {
                return this.requestedStatusFilterOverloadReachedField;
            }
            set {
                this.requestedStatusFilterOverloadReachedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestedStatusFilterOverloadReachedSpecified {
            get {
                return this.requestedStatusFilterOverloadReachedFieldSpecified;
            }
            set {
                this.requestedStatusFilterOverloadReachedFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool requestedStatusFilterOverloadRelieved {
            get {
                return this.requestedStatusFilterOverloadRelievedField;
            }
            set {
                this.requestedStatusFilterOverloadRelievedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestedStatusFilterOverloadRelievedSpecified {
            get {
                return this.requestedStatusFilterOverloadRelievedFieldSpecified;
            }
            set {
                this.requestedStatusFilterOverloadRelievedFieldSpecified = value;
            }
        }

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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public partial class SystemRegisterCaps {
        
        private bool requestTypesSystemStatusField;
        
        private bool requestTypesSystemStatusFieldSpecified;
        
        private bool requestTypesRequestSystemStatusField;
        
        private bool requestTypesRequestSystemStatusFieldSpecified;
        
        private bool requestTypesSwitchingFunctionCapsChangedField;
        
        private bool requestTypesSwitchingFunctionCapsChangedFieldSpecified;
        
        private bool requestTypesSwitchingFuncionDevicesChangedField;
        
        private bool requestTypesSwitchingFuncionDevicesChangedFieldSpecified;
        
        private bool statusFilterInitializingField;
        
        private bool statusFilterInitializingFieldSpecified;
        
        private bool statusFilterEnabledField;
        
        private bool statusFilterEnabledFieldSpecified;
        
        private bool statusFilterNormalField;
        
        private bool statusFilterNormalFieldSpecified;
        
        private bool statusFilterMessageLostField;
        
        private bool statusFilterMessageLostFieldSpecified;
        
        private bool statusFilterDisabledField;
        
        private bool statusFilterDisabledFieldSpecified;
        
        private bool statusFilterPartiallyDisabledField;
        
        private bool statusFilterPartiallyDisabledFieldSpecified;
        
        private bool statusFilterOverloadImminentField;
        
        private bool statusFilterOverloadImminentFieldSpecified;
        
        private bool statusFilterOverloadReachedField;
        
        private bool statusFilterOverloadReachedFieldSpecified;
        
        private bool statusFilterOverloadRelievedField;
        
        private bool statusFilterOverloadRelievedFieldSpecified;
        
        private bool privateDataOctetStringField;
        
        private bool privateDataOctetStringFieldSpecified;
        
        private bool privateDataField;
        
        private bool privateDataFieldSpecified;
        
        private bool privateDataOctetStringInAckField;
        
        private bool privateDataOctetStringInAckFieldSpecified;
        
        private bool privateDataInAckField;
        
        private bool privateDataInAckFieldSpecified;

        /// <remarks/>
        public bool requestTypesSystemStatus {
            get {
                return this.requestTypesSystemStatusField;
            }
            set {
                this.requestTypesSystemStatusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestTypesSystemStatusSpecified {
            get {
                return this.requestTypesSystemStatusFieldSpecified;
            }
            set {
                this.requestTypesSystemStatusFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool requestTypesRequestSystemStatus {
            get {
                return this.requestTypesRequestSystemStatusField;
            }
            set {
                this.requestTypesRequestSystemStatusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestTypesRequestSystemStatusSpecified {
            get {
                return this.requestTypesRequestSystemStatusFieldSpecified;
            }
            set {
                this.requestTypesRequestSystemStatusFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool requestTypesSwitchingFunctionCapsChanged {
            get {
                return this.requestTypesSwitchingFunctionCapsChangedField;
            }
            set {
                this.requestTypesSwitchingFunctionCapsChangedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestTypesSwitchingFunctionCapsChangedSpecified {
            get {
                return this.requestTypesSwitchingFunctionCapsChangedFieldSpecified;
            }
            set {
                this.requestTypesSwitchingFunctionCapsChangedFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool requestTypesSwitchingFuncionDevicesChanged {
            get {
                return this.requestTypesSwitchingFuncionDevicesChangedField;
            }
            set {
                this.requestTypesSwitchingFuncionDevicesChangedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestTypesSwitchingFuncionDevicesChangedSpecified {
            get {
                return this.requestTypesSwitchingFuncionDevicesChangedFieldSpecified;
            }
            set {
                this.requestTypesSwitchingFuncionDevicesChangedFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool statusFilterInitializing {
            get {
                return this.statusFilterInitializingField;
            }
            set {
                this.statusFilterInitializingField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusFilterInitializingSpecified {
            get {
                return this.statusFilterInitializingFieldSpecified;
            }
            set {
                this.statusFilterInitializingFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool statusFilterEnabled {
            get {
                return this.statusFilterEnabledField;
            }
            set {
                this.statusFilterEnabledField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusFilterEnabledSpecified {
            get {
                return this.statusFilterEnabledFieldSpecified;
            }
            set {
                this.statusFilterEnabledFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool statusFilterNormal {
            get {
                return this.statusFilterNormalField;
            }
            set {
                this.statusFilterNormalField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusFilterNormalSpecified {
            get {
                return this.statusFilterNormalFieldSpecified;
            }
            set {
                this.statusFilterNormalFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool statusFilterMessageLost {
            get {
                return this.statusFilterMessageLostField;
            }
            set {
                this.statusFilterMessageLostField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusFilterMessageLostSpecified {
            get {
                return this.statusFilterMessageLostFieldSpecified;
            }
            set {
                this.statusFilterMessageLostFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool statusFilterDisabled {
            get {
                return this.statusFilterDisabledField;
            }
            set {
                this.statusFilterDisabledField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusFilterDisabledSpecified {
            get {
                return this.statusFilterDisabledFieldSpecified;
            }
            set {
                this.statusFilterDisabledFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool statusFilterPartiallyDisabled {
            get {
                return this.statusFilterPartiallyDisabledField;
            }
            set {
                this.statusFilterPartiallyDisabledField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusFilterPartiallyDisabledSpecified {
            get {
                return this.statusFilterPartiallyDisabledFieldSpecified;
            }
            set {
                this.statusFilterPartiallyDisabledFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool statusFilterOverloadImminent {
            get {
                return this.statusFilterOverloadImminentField;
            }
            set {
                this.statusFilterOverloadImminentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusFilterOverloadImminentSpecified {
            get {
                return this.statusFilterOverloadImminentFieldSpecified;
            }
            set {
                this.statusFilterOverloadImminentFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool statusFilterOverloadReached {
            get {
                return this.statusFilterOverloadReachedField;
            }
            set {
                this.statusFilterOverloadReachedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusFilterOverloadReachedSpecified {
            get {
                return this.statusFilterOverloadReachedFieldSpecified;
            }
            set {
                this.statusFilterOverloadReachedFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool statusFilterOverloadRelieved {
            get {
                return this.statusFilterOverloadRelievedField;
            }
            set {
                this.statusFilterOverloadRelievedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusFilterOverloadRelievedSpecified {
            get {
                return this.statusFilterOverloadRelievedFieldSpecified;
            }
            set {
                this.statusFilterOverloadRelievedFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool privateDataOctetString {
            get {
                return this.privateDataOctetStringField;
            }
            set {
                this.privateDataOctetStringField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataOctetStringSpecified {
            get {
                return this.privateDataOctetStringFieldSpecified;
            }
            set {
                this.privateDataOctetStringFieldSpecified = value;
            }
        }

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
        public bool privateDataOctetStringInAck {
            get {
                return this.privateDataOctetStringInAckField;
            }
            set {
                this.privateDataOctetStringInAckField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataOctetStringInAckSpecified {
            get {
                return this.privateDataOctetStringInAckFieldSpecified;
            }
            set {
                this.privateDataOctetStringInAckFieldSpecified = value;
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public partial class SystemStatusRegisterAbortCaps {
        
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public partial class SystemStatusRegisterCancelCaps {
        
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
