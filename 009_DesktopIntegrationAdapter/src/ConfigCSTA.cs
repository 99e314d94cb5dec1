namespace DesktopIntegration.Adapter
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class CdrReportCaps {
        
        private bool cdrReasonTimeoutField;
        
        private bool cdrReasonTimeoutFieldSpecified;
        
        private bool cdrReasonThresholdReachedField;
        
        private bool cdrReasonThresholdReachedFieldSpecified;
        
        private bool cdrReasonOtherField;
        
        private bool cdrReasonOtherFieldSpecified;
        
        private bool recordNumberField;
        
        private bool recordNumberFieldSpecified;
        
        private bool recordCreationTimeField;
        
        private bool recordCreationTimeFieldSpecified;
        
        private bool callingDeviceField;
        
        private bool callingDeviceFieldSpecified;
        
        private bool calledDeviceField;
        
        private bool calledDeviceFieldSpecified;
        
        private bool assocCallingDeviceField;
        
        private bool assocCallingDeviceFieldSpecified;
        
        private bool assocCalledDeviceField;
        
        private bool assocCalledDeviceFieldSpecified;
        
        private bool netwCallingDeviceField;
        
        private bool netwCallingDeviceFieldSpecified;
        
        private bool netwCalledDeviceField;
        
        private bool netwCalledDeviceFieldSpecified;
        
        private bool callCharacteristicsField;
        
        private bool callCharacteristicsFieldSpecified;
        
        private bool mediaCallCharacteristicsField;
        
        private bool mediaCallCharacteristicsFieldSpecified;
        
        private bool chargedDeviceOperatorField;
        
        private bool chargedDeviceOperatorFieldSpecified;
        
        private bool chargedDeviceNonOperatorField;
        
        private bool chargedDeviceNonOperatorFieldSpecified;
        
        private bool recordedCallField;
        
        private bool recordedCallFieldSpecified;
        
        private bool nodeNumberArea0Field;
        
        private bool nodeNumberArea0FieldSpecified;
        
        private bool nodeNumberArea1Field;
        
        private bool nodeNumberArea1FieldSpecified;
        
        private bool nodeNumberArea2Field;
        
        private bool nodeNumberArea2FieldSpecified;
        
        private bool tarifTableField;
        
        private bool tarifTableFieldSpecified;
        
        private bool connectionStartField;
        
        private bool connectionStartFieldSpecified;
        
        private bool connectionEndField;
        
        private bool connectionEndFieldSpecified;
        
        private bool connectionDurationField;
        
        private bool connectionDurationFieldSpecified;
        
        private bool accessCodeField;
        
        private bool accessCodeFieldSpecified;
        
        private bool carrierField;
        
        private bool carrierFieldSpecified;
        
        private bool selectedRouteField;
        
        private bool selectedRouteFieldSpecified;
        
        private bool billingIndicatorNormalChargingField;
        
        private bool billingIndicatorNormalChargingFieldSpecified;
        
        private bool billingIndicatorReverseChargingField;
        
        private bool billingIndicatorReverseChargingFieldSpecified;
        
        private bool billingIndicatorCreditCardChargingField;
        
        private bool billingIndicatorCreditCardChargingFieldSpecified;
        
        private bool billingIndicatorCallForwardingField;
        
        private bool billingIndicatorCallForwardingFieldSpecified;
        
        private bool billingIndicatorCallDeflectionField;
        
        private bool billingIndicatorCallDeflectionFieldSpecified;
        
        private bool billingIndicatorCallTransferField;
        
        private bool billingIndicatorCallTransferFieldSpecified;
        
        private bool billingIndicatorOtherField;
        
        private bool billingIndicatorOtherFieldSpecified;
        
        private bool chargingInfoField;
        
        private bool chargingInfoFieldSpecified;
        
        private bool suppServiceInfoNormalCallField;
        
        private bool suppServiceInfoNormalCallFieldSpecified;
        
        private bool suppServiceInfoConsultationCallField;
        
        private bool suppServiceInfoConsultationCallFieldSpecified;
        
        private bool suppServiceInfoTransferCallField;
        
        private bool suppServiceInfoTransferCallFieldSpecified;
        
        private bool suppServiceInfoCallCompletionField;
        
        private bool suppServiceInfoCallCompletionFieldSpecified;
        
        private bool suppServiceInfoCallForwardingField;
        
        private bool suppServiceInfoCallForwardingFieldSpecified;
        
        private bool suppServiceInfoCallDiversionField;
        
        private bool suppServiceInfoCallDiversionFieldSpecified;
        
        private bool suppServiceInfoConferencingField;
        
        private bool suppServiceInfoConferencingFieldSpecified;
        
        private bool suppServiceInfoIntrusionField;
        
        private bool suppServiceInfoIntrusionFieldSpecified;
        
        private bool suppServiceInfoUserUserInfoField;
        
        private bool suppServiceInfoUserUserInfoFieldSpecified;
        
        private bool suppServiceInfoOtherField;
        
        private bool suppServiceInfoOtherFieldSpecified;
        
        private bool reasonForTermNormalClearingField;
        
        private bool reasonForTermNormalClearingFieldSpecified;
        
        private bool reasonForTermUnsuccessfulCallAttemptField;
        
        private bool reasonForTermUnsuccessfulCallAttemptFieldSpecified;
        
        private bool reasonForTermAbnormalTerminationField;
        
        private bool reasonForTermAbnormalTerminationFieldSpecified;
        
        private bool reasonForTermCallTransferredField;
        
        private bool reasonForTermCallTransferredFieldSpecified;
        
        private bool reasonForTermOtherField;
        
        private bool reasonForTermOtherFieldSpecified;
        
        private bool authCodeField;
        
        private bool authCodeFieldSpecified;
        
        private bool accountInfoField;
        
        private bool accountInfoFieldSpecified;
        
        private bool deviceCategoryField;
        
        private bool deviceCategoryFieldSpecified;
        
        private bool namedDeviceTypesField;
        
        private bool namedDeviceTypesFieldSpecified;
        
        private bool operatorDeviceField;
        
        private bool operatorDeviceFieldSpecified;
        
        private bool lastStoredCDRReportSentField;
        
        private bool lastStoredCDRReportSentFieldSpecified;
        
        private bool privateDataField;
        
        private bool privateDataFieldSpecified;
        
        private bool privateDataInAckField;
        
        private bool privateDataInAckFieldSpecified;

        public bool cdrReasonTimeout
        {
            get { return cdrReasonTimeoutField; }
            set { cdrReasonTimeoutField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool cdrReasonTimeoutSpecified
        {
            get { return cdrReasonTimeoutFieldSpecified; }
            set { cdrReasonTimeoutFieldSpecified = value; }
        }

        public bool cdrReasonThresholdReached
        {
            get { return cdrReasonThresholdReachedField; }
            set { cdrReasonThresholdReachedField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool cdrReasonThresholdReachedSpecified
        {
            get { return cdrReasonThresholdReachedFieldSpecified; }
            set { cdrReasonThresholdReachedFieldSpecified = value; }
        }

        public bool cdrReasonOther
        {
            get { return cdrReasonOtherField; }
            set { cdrReasonOtherField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool cdrReasonOtherSpecified
        {
            get { return cdrReasonOtherFieldSpecified; }
            set { cdrReasonOtherFieldSpecified = value; }
        }

        public bool recordNumber
        {
            get { return recordNumberField; }
            set { recordNumberField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool recordNumberSpecified
        {
            get { return recordNumberFieldSpecified; }
            set { recordNumberFieldSpecified = value; }
        }

        public bool recordCreationTime
        {
            get { return recordCreationTimeField; }
            set { recordCreationTimeField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool recordCreationTimeSpecified
        {
            get { return recordCreationTimeFieldSpecified; }
            set { recordCreationTimeFieldSpecified = value; }
        }

        public bool callingDevice
        {
            get { return callingDeviceField; }
            set { callingDeviceField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool callingDeviceSpecified
        {
            get { return callingDeviceFieldSpecified; }
            set { callingDeviceFieldSpecified = value; }
        }

        public bool calledDevice
        {
            get { return calledDeviceField; }
            set { calledDeviceField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool calledDeviceSpecified
        {
            get { return calledDeviceFieldSpecified; }
            set { calledDeviceFieldSpecified = value; }
        }
        
        public bool assocCallingDevice
        {
            get { return assocCallingDeviceField; }
            set { assocCallingDeviceField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool assocCallingDeviceSpecified
        {
            get { return assocCallingDeviceFieldSpecified; }
            set { assocCallingDeviceFieldSpecified = value; }
        }

        public bool assocCalledDevice
        {
            get { return assocCalledDeviceField; }
            set { assocCalledDeviceField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool assocCalledDeviceSpecified
        {
            get { return assocCalledDeviceFieldSpecified; }
            set { assocCalledDeviceFieldSpecified = value; }
        }
        
        public bool netwCallingDevice
        {
            get { return netwCallingDeviceField; }
            set { netwCallingDeviceField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool netwCallingDeviceSpecified
        {
            get { return netwCallingDeviceFieldSpecified; }
            set { netwCallingDeviceFieldSpecified = value; }
        }
        
        public bool netwCalledDevice
        {
            get { return netwCalledDeviceField; }
            set { netwCalledDeviceField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool netwCalledDeviceSpecified
        {
            get { return netwCalledDeviceFieldSpecified; }
            set { netwCalledDeviceFieldSpecified = value; }
        }
        
        public bool callCharacteristics
        {
            get { return callCharacteristicsField; }
            set { callCharacteristicsField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool callCharacteristicsSpecified
        {
            get { return callCharacteristicsFieldSpecified; }
            set { callCharacteristicsFieldSpecified = value; }
        }

        public bool mediaCallCharacteristics
        {
            get { return mediaCallCharacteristicsField; }
            set { mediaCallCharacteristicsField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool mediaCallCharacteristicsSpecified
        {
            get { return mediaCallCharacteristicsFieldSpecified; }
            set { mediaCallCharacteristicsFieldSpecified = value; }
        }

        public bool chargedDeviceOperator
        {
            get { return chargedDeviceOperatorField; }
            set { chargedDeviceOperatorField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool chargedDeviceOperatorSpecified
        {
            get { return chargedDeviceOperatorFieldSpecified; }
            set { chargedDeviceOperatorFieldSpecified = value; }
        }

        public bool chargedDeviceNonOperator
        {
            get { return chargedDeviceNonOperatorField; }
            set { chargedDeviceNonOperatorField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool chargedDeviceNonOperatorSpecified
        {
            get { return chargedDeviceNonOperatorFieldSpecified; }
            set { chargedDeviceNonOperatorFieldSpecified = value; }
        }

        public bool recordedCall
        {
            get { return recordedCallField; }
            set { recordedCallField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool recordedCallSpecified
        {
            get { return recordedCallFieldSpecified; }
            set { recordedCallFieldSpecified = value; }
        }
        
        public bool nodeNumberArea0
        {
            get { return nodeNumberArea0Field; }
            set { nodeNumberArea0Field = value; }
        }

        [XmlIgnoreAttribute()]
        public bool nodeNumberArea0Specified
        {
            get { return nodeNumberArea0FieldSpecified; }
            set { nodeNumberArea0FieldSpecified = value; }
        }
        
        public bool nodeNumberArea1
        {
            get { return nodeNumberArea1Field; }
            set { nodeNumberArea1Field = value; }
        }

        [XmlIgnoreAttribute()]
        public bool nodeNumberArea1Specified
        {
            get { return nodeNumberArea1FieldSpecified; }
            set { nodeNumberArea1FieldSpecified = value; }
        }
        
        public bool nodeNumberArea2
        {
            get { return nodeNumberArea2Field; }
            set { nodeNumberArea2Field = value; }
        }

        [XmlIgnoreAttribute()]
        public bool nodeNumberArea2Specified
        {
            get { return nodeNumberArea2FieldSpecified; }
            set { nodeNumberArea2FieldSpecified = value; }
        }
        
        public bool tarifTable
        {
            get { return tarifTableField; }
            set { tarifTableField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool tarifTableSpecified
        {
            get { return tarifTableFieldSpecified; }
            set { tarifTableFieldSpecified = value; }
        }
        
        public bool connectionStart
        {
            get { return connectionStartField; }
            set { connectionStartField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool connectionStartSpecified
        {
            get { return connectionStartFieldSpecified; }
            set { connectionStartFieldSpecified = value; }
        }
        
        public bool connectionEnd
        {
            get { return connectionEndField; }
            set { connectionEndField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool connectionEndSpecified
        {
            get { return connectionEndFieldSpecified; }
            set { connectionEndFieldSpecified = value; }
        }
        
        public bool connectionDuration
        {
            get { return connectionDurationField; }
            set { connectionDurationField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool connectionDurationSpecified
        {
            get { return connectionDurationFieldSpecified; }
            set { connectionDurationFieldSpecified = value; }
        }
    
        public bool accessCode
        {
            get { return accessCodeField; }
            set { accessCodeField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool accessCodeSpecified
        {
            get { return accessCodeFieldSpecified; }
            set { accessCodeFieldSpecified = value; }
        }
        
        public bool carrier
        {
            get { return carrierField; }
            set { carrierField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool carrierSpecified
        {
            get { return carrierFieldSpecified; }
            set { carrierFieldSpecified = value; }
        }
        
        public bool selectedRoute
        {
            get { return selectedRouteField; }
            set { selectedRouteField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool selectedRouteSpecified
        {
            get { return selectedRouteFieldSpecified; }
            set { selectedRouteFieldSpecified = value; }
        }
        
        public bool billingIndicatorNormalCharging
        {
            get { return billingIndicatorNormalChargingField; }
            set { billingIndicatorNormalChargingField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool billingIndicatorNormalChargingSpecified
        {
            get { return billingIndicatorNormalChargingFieldSpecified; }
            set { billingIndicatorNormalChargingFieldSpecified = value; }
        }
        
        public bool billingIndicatorReverseCharging
        {
            get { return billingIndicatorReverseChargingField; }
            set { billingIndicatorReverseChargingField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool billingIndicatorReverseChargingSpecified
        {
            get { return billingIndicatorReverseChargingFieldSpecified; }
            set { billingIndicatorReverseChargingFieldSpecified = value; }
        }
        
        public bool billingIndicatorCreditCardCharging
        {
            get { return billingIndicatorCreditCardChargingField; }
            set { billingIndicatorCreditCardChargingField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool billingIndicatorCreditCardChargingSpecified
        {
            get { return billingIndicatorCreditCardChargingFieldSpecified; }
            set { billingIndicatorCreditCardChargingFieldSpecified = value; }
        }

        public bool billingIndicatorCallForwarding
        {
            get { return billingIndicatorCallForwardingField; }
            set { billingIndicatorCallForwardingField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool billingIndicatorCallForwardingSpecified
        {
            get { return billingIndicatorCallForwardingFieldSpecified; }
            set { billingIndicatorCallForwardingFieldSpecified = value; }
        }

        public bool billingIndicatorCallDeflection
        {
            get { return billingIndicatorCallDeflectionField; }
            set { billingIndicatorCallDeflectionField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool billingIndicatorCallDeflectionSpecified
        {
            get { return billingIndicatorCallDeflectionFieldSpecified; }
            set { billingIndicatorCallDeflectionFieldSpecified = value; }
        }

        public bool billingIndicatorCallTransfer
        {
            get { return billingIndicatorCallTransferField; }
            set { billingIndicatorCallTransferField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool billingIndicatorCallTransferSpecified
        {
            get { return billingIndicatorCallTransferFieldSpecified; }
            set { billingIndicatorCallTransferFieldSpecified = value; }
        }

        public bool billingIndicatorOther
        {
            get { return billingIndicatorOtherField; }
            set { billingIndicatorOtherField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool billingIndicatorOtherSpecified
        {
            get { return billingIndicatorOtherFieldSpecified; }
            set { billingIndicatorOtherFieldSpecified = value; }
        }
        
        public bool chargingInfo
        {
            get { return chargingInfoField; }
            set { chargingInfoField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool chargingInfoSpecified
        {
            get { return chargingInfoFieldSpecified; }
            set { chargingInfoFieldSpecified = value; }
        }
        
        public bool suppServiceInfoNormalCall
        {
            get { return suppServiceInfoNormalCallField; }
            set { suppServiceInfoNormalCallField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool suppServiceInfoNormalCallSpecified
        {
            get { return suppServiceInfoNormalCallFieldSpecified; }
            set { suppServiceInfoNormalCallFieldSpecified = value; }
        }

        public bool suppServiceInfoConsultationCall
        {
            get { return suppServiceInfoConsultationCallField; }
            set { suppServiceInfoConsultationCallField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool suppServiceInfoConsultationCallSpecified
        {
            get { return suppServiceInfoConsultationCallFieldSpecified; }
            set { suppServiceInfoConsultationCallFieldSpecified = value; }
        }

        public bool suppServiceInfoTransferCall
        {
            get { return suppServiceInfoTransferCallField; }
            set { suppServiceInfoTransferCallField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool suppServiceInfoTransferCallSpecified
        {
            get { return suppServiceInfoTransferCallFieldSpecified; }
            set { suppServiceInfoTransferCallFieldSpecified = value; }
        }

        public bool suppServiceInfoCallCompletion
        {
            get { return suppServiceInfoCallCompletionField; }
            set { suppServiceInfoCallCompletionField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool suppServiceInfoCallCompletionSpecified
        {
            get { return suppServiceInfoCallCompletionFieldSpecified; }
            set { suppServiceInfoCallCompletionFieldSpecified = value; }
        }

        public bool suppServiceInfoCallForwarding
        {
            get { return suppServiceInfoCallForwardingField; }
            set { suppServiceInfoCallForwardingField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool suppServiceInfoCallForwardingSpecified
        {
            get { return suppServiceInfoCallForwardingFieldSpecified; }
            set { suppServiceInfoCallForwardingFieldSpecified = value; }
        }

        public bool suppServiceInfoCallDiversion
        {
            get { return suppServiceInfoCallDiversionField; }
            set { suppServiceInfoCallDiversionField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool suppServiceInfoCallDiversionSpecified
        {
            get { return suppServiceInfoCallDiversionFieldSpecified; }
            set { suppServiceInfoCallDiversionFieldSpecified = value; }
        }
        
        public bool suppServiceInfoConferencing
        {
            get { return suppServiceInfoConferencingField; }
            set { suppServiceInfoConferencingField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool suppServiceInfoConferencingSpecified
        {
            get { return suppServiceInfoConferencingFieldSpecified; }
            set { suppServiceInfoConferencingFieldSpecified = value; }
        }

        public bool suppServiceInfoIntrusion
        {
            get { return suppServiceInfoIntrusionField; }
            set { suppServiceInfoIntrusionField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool suppServiceInfoIntrusionSpecified
        {
            get { return suppServiceInfoIntrusionFieldSpecified; }
            set { suppServiceInfoIntrusionFieldSpecified = value; }
        }

        public bool suppServiceInfoUserUserInfo
        {
            get { return suppServiceInfoUserUserInfoField; }
            set { suppServiceInfoUserUserInfoField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool suppServiceInfoUserUserInfoSpecified
        {
            get { return suppServiceInfoUserUserInfoFieldSpecified; }
            set { suppServiceInfoUserUserInfoFieldSpecified = value; }
        }

        public bool suppServiceInfoOther
        {
            get { return suppServiceInfoOtherField; }
            set { suppServiceInfoOtherField = value; }
        }
        [XmlIgnoreAttribute()]
        public bool suppServiceInfoOtherSpecified
        {
            get { return suppServiceInfoOtherFieldSpecified; }
            set { suppServiceInfoOtherFieldSpecified = value; }
        }
        
        public bool reasonForTermNormalClearing
        {
            get { return reasonForTermNormalClearingField; }
            set { reasonForTermNormalClearingField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool reasonForTermNormalClearingSpecified
        {
            get { return reasonForTermNormalClearingFieldSpecified; }
            set { reasonForTermNormalClearingFieldSpecified = value; }
        }
        
        public bool reasonForTermUnsuccessfulCallAttempt
        {
            get { return reasonForTermUnsuccessfulCallAttemptField; }
            set { reasonForTermUnsuccessfulCallAttemptField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool reasonForTermUnsuccessfulCallAttemptSpecified
        {
            get { return reasonForTermUnsuccessfulCallAttemptFieldSpecified; }
            set { reasonForTermUnsuccessfulCallAttemptFieldSpecified = value; }
        }
        
        public bool reasonForTermAbnormalTermination
        {
            get { return reasonForTermAbnormalTerminationField; }
            set { reasonForTermAbnormalTerminationField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool reasonForTermAbnormalTerminationSpecified
        {
            get { return reasonForTermAbnormalTerminationFieldSpecified; }
            set { reasonForTermAbnormalTerminationFieldSpecified = value; }
        }
        
        public bool reasonForTermCallTransferred
        {
            get { return reasonForTermCallTransferredField; }
            set { reasonForTermCallTransferredField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool reasonForTermCallTransferredSpecified
        {
            get { return reasonForTermCallTransferredFieldSpecified; }
            set { reasonForTermCallTransferredFieldSpecified = value; }
        }

        public bool reasonForTermOther
        {
            get { return reasonForTermOtherField; }
            set { reasonForTermOtherField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool reasonForTermOtherSpecified
        {
            get { return reasonForTermOtherFieldSpecified; }
            set { reasonForTermOtherFieldSpecified = value; }
        }

        public bool authCode
        {
            get { return authCodeField; }
            set { authCodeField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool authCodeSpecified
        {
            get { return authCodeFieldSpecified; }
            set { authCodeFieldSpecified = value; }
        }
        
        public bool accountInfo
        {
            get { return accountInfoField; }
            set { accountInfoField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool accountInfoSpecified
        {
            get { return accountInfoFieldSpecified; }
            set { accountInfoFieldSpecified = value; }
        }
        
        public bool deviceCategory
        {
            get { return deviceCategoryField; }
            set { deviceCategoryField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool deviceCategorySpecified
        {
            get { return deviceCategoryFieldSpecified; }
            set { deviceCategoryFieldSpecified = value; }
        }

        public bool namedDeviceTypes
        {
            get { return namedDeviceTypesField; }
            set { namedDeviceTypesField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool namedDeviceTypesSpecified
        {
            get { return namedDeviceTypesFieldSpecified; }
            set { namedDeviceTypesFieldSpecified = value; }
        }
        
        public bool operatorDevice
        {
            get { return operatorDeviceField; }
            set { operatorDeviceField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool operatorDeviceSpecified
        {
            get { return operatorDeviceFieldSpecified; }
            set { operatorDeviceFieldSpecified = value; }
        }
        
        public bool lastStoredCDRReportSent
        {
            get { return lastStoredCDRReportSentField; }
            set { lastStoredCDRReportSentField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool lastStoredCDRReportSentSpecified
        {
            get { return lastStoredCDRReportSentFieldSpecified; }
            set { lastStoredCDRReportSentFieldSpecified = value; }
        }
        
        public bool privateData
        {
            get { return privateDataField; }
            set { privateDataField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool privateDataSpecified
        {
            get { return privateDataFieldSpecified; }
            set { privateDataFieldSpecified = value; }
        }
        
        public bool privateDataInAck
        {
            get { return privateDataInAckField; }
            set { privateDataInAckField = value; }
        }

        [XmlIgnoreAttribute()]
        public bool privateDataInAckSpecified
        {
            get { return privateDataInAckFieldSpecified; }
            set { privateDataInAckFieldSpecified = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class SendStoredCDRsCaps {
        
        private bool timePeriodField;
        
        private bool timePeriodFieldSpecified;
        
        private bool privateDataField;
        
        private bool privateDataFieldSpecified;
        
        private bool privateDataInAckField;
        
        private bool privateDataInAckFieldSpecified;
        
        public bool timePeriod {
            get {
                return this.timePeriodField;
            }
            set {
                this.timePeriodField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool timePeriodSpecified {
            get {
                return this.timePeriodFieldSpecified;
            }
            set {
                this.timePeriodFieldSpecified = value;
            }
        }
        
        public bool privateData {
            get {
                return this.privateDataField;
            }
            set {
                this.privateDataField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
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
        
        [XmlIgnoreAttribute()]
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
