namespace DesktopIntegration.Adapter {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public partial class MakeCallCaps {
        
        private bool initiatedField;

        private bool initiatedFieldSpecified;

        private bool nullField;

        private bool nullFieldSpecified;

        private bool accountCodeField;

        private bool accountCodeFieldSpecified;

        private bool authCodeField;

        private bool authCodeFieldSpecified;

        private bool autoOriginatePromptField;

        private bool autoOriginatePromptFieldSpecified;

        private bool autoOriginateDoNotPromptField;

        private bool autoOriginateDoNotPromptFieldSpecified;

        private bool correlatorDataField;

        private bool correlatorDataFieldSpecified;

        private bool userDataField;

        private bool userDataFieldSpecified;

        private bool callCharacteristicsField;

        private bool callCharacteristicsFieldSpecified;

        private bool callCharacteristicsACDCallField;

        private bool callCharacteristicsACDCallFieldSpecified;

        private bool callCharacteristicsLowPriorityCallField;

        private bool callCharacteristicsLowPriorityCallFieldSpecified;

        private bool callCharacteristicsPriorityCallField;

        private bool callCharacteristicsPriorityCallFieldSpecified;

        private bool callCharacteristicsHighPriorityCallField;

        private bool callCharacteristicsHighPriorityCallFieldSpecified;

        private bool callCharacteristicsMaintenanceCallField;

        private bool callCharacteristicsMaintenanceCallFieldSpecified;

        private bool callCharacteristicsDirectAgentField;

        private bool callCharacteristicsDirectAgentFieldSpecified;

        private bool callCharacteristicsAssistCallField;

        private bool callCharacteristicsAssistCallFieldSpecified;

        private bool callCharacteristicsVoiceUnitCallField;

        private bool callCharacteristicsVoiceUnitCallFieldSpecified;

        private bool callCharacteristicsPrivateCallField;

        private bool callCharacteristicsPrivateCallFieldSpecified;

        private bool callCharacteristicsPersonalCallField;

        private bool callCharacteristicsPersonalCallFieldSpecified;

        private bool callCharacteristicsSensitiveCallField;

        private bool callCharacteristicsSensitiveCallFieldSpecified;

        private bool callCharacteristicsConfidentialCallField;

        private bool callCharacteristicsConfidentialCallFieldSpecified;

        private bool callCharacteristicsEncryptedCallField;

        private bool callCharacteristicsEncryptedCallFieldSpecified;

        private bool mediaCallCharacteristicsField;

        private bool mediaCallCharacteristicsFieldSpecified;

        private bool callingConnectionInfoField;

        private bool callingConnectionInfoFieldSpecified;

        private bool subjectOfCallField;

        private bool subjectOfCallFieldSpecified;

        private bool languagePreferencesField;

        private bool languagePreferencesFieldSpecified;

        private bool privateDataField;

        private bool privateDataFieldSpecified;

        private bool initiatedCallInfoInAckField;

        private bool initiatedCallInfoInAckFieldSpecified;

        private bool privateDataInAckField;

        private bool privateDataInAckFieldSpecified;

        private bool multiStageField;

        private bool multiStageFieldSpecified;

        private bool supportsPromptingField;

        private bool supportsPromptingFieldSpecified;

        private bool promptingModeField;

        private bool promptingModeFieldSpecified;

        private bool offHookField;

        private bool offHookFieldSpecified;

        private bool mediaCharacteristicsAdjustableField;

        private bool mediaCharacteristicsAdjustableFieldSpecified;

        private bool ackModelMultiStepField;

        private bool ackModelMultiStepFieldSpecified;
        
        private bool reasonField;

        private bool reasonFieldSpecified;

        public bool initiated {
            get {
                return this.initiatedField;
            }
            set {
                this.initiatedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool initiatedSpecified {
            get {
                return this.initiatedFieldSpecified;
            }
            set {
                this.initiatedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool @null {
            get {
                return this.nullField;
            }
            set {
                this.nullField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool nullSpecified {
            get {
                return this.nullFieldSpecified;
            }
            set {
                this.nullFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool accountCode {
            get {
                return this.accountCodeField;
            }
            set {
                this.accountCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool accountCodeSpecified {
            get {
                return this.accountCodeFieldSpecified;
            }
            set {
                this.accountCodeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool authCode {
            get {
                return this.authCodeField;
            }
            set {
                this.authCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool authCodeSpecified {
            get {
                return this.authCodeFieldSpecified;
            }
            set {
                this.authCodeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool autoOriginatePrompt {
            get {
                return this.autoOriginatePromptField;
            }
            set {
                this.autoOriginatePromptField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool autoOriginatePromptSpecified {
            get {
                return this.autoOriginatePromptFieldSpecified;
            }
            set {
                this.autoOriginatePromptFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool autoOriginateDoNotPrompt {
            get {
                return this.autoOriginateDoNotPromptField;
            }
            set {
                this.autoOriginateDoNotPromptField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool autoOriginateDoNotPromptSpecified {
            get {
                return this.autoOriginateDoNotPromptFieldSpecified;
            }
            set {
                this.autoOriginateDoNotPromptFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool correlatorData {
            get {
                return this.correlatorDataField;
            }
            set {
                this.correlatorDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool correlatorDataSpecified {
            get {
                return this.correlatorDataFieldSpecified;
            }
            set {
                this.correlatorDataFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool userData {
            get {
                return this.userDataField;
            }
            set {
                this.userDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool userDataSpecified {
            get {
                return this.userDataFieldSpecified;
            }
            set {
                this.userDataFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool callCharacteristics {
            get {
                return this.callCharacteristicsField;
            }
            set {
                this.callCharacteristicsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsSpecified {
            get {
                return this.callCharacteristicsFieldSpecified;
            }
            set {
                this.callCharacteristicsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool callCharacteristicsACDCall {
            get {
                return this.callCharacteristicsACDCallField;
            }
            set {
                this.callCharacteristicsACDCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsACDCallSpecified {
            get {
                return this.callCharacteristicsACDCallFieldSpecified;
            }
            set {
                this.callCharacteristicsACDCallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool callCharacteristicsLowPriorityCall {
            get {
                return this.callCharacteristicsLowPriorityCallField;
            }
            set {
                this.callCharacteristicsLowPriorityCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsLowPriorityCallSpecified {
            get {
                return this.callCharacteristicsLowPriorityCallFieldSpecified;
            }
            set {
                this.callCharacteristicsLowPriorityCallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool callCharacteristicsPriorityCall {
            get {
                return this.callCharacteristicsPriorityCallField;
            }
            set {
                this.callCharacteristicsPriorityCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsPriorityCallSpecified {
            get {
                return this.callCharacteristicsPriorityCallFieldSpecified;
            }
            set {
                this.callCharacteristicsPriorityCallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool callCharacteristicsHighPriorityCall {
            get {
                return this.callCharacteristicsHighPriorityCallField;
            }
            set {
                this.callCharacteristicsHighPriorityCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsHighPriorityCallSpecified {
            get {
                return this.callCharacteristicsHighPriorityCallFieldSpecified;
            }
            set {
                this.callCharacteristicsHighPriorityCallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool callCharacteristicsMaintenanceCall {
            get {
                return this.callCharacteristicsMaintenanceCallField;
            }
            set {
                this.callCharacteristicsMaintenanceCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsMaintenanceCallSpecified {
            get {
                return this.callCharacteristicsMaintenanceCallFieldSpecified;
            }
            set {
                this.callCharacteristicsMaintenanceCallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool callCharacteristicsDirectAgent {
            get {
                return this.callCharacteristicsDirectAgentField;
            }
            set {
                this.callCharacteristicsDirectAgentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsDirectAgentSpecified {
            get {
                return this.callCharacteristicsDirectAgentFieldSpecified;
            }
            set {
                this.callCharacteristicsDirectAgentFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool callCharacteristicsAssistCall {
            get {
                return this.callCharacteristicsAssistCallField;
            }
            set {
                this.callCharacteristicsAssistCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsAssistCallSpecified {
            get {
                return this.callCharacteristicsAssistCallFieldSpecified;
            }
            set {
                this.callCharacteristicsAssistCallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool callCharacteristicsVoiceUnitCall {
            get {
                return this.callCharacteristicsVoiceUnitCallField;
            }
            set {
                this.callCharacteristicsVoiceUnitCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsVoiceUnitCallSpecified {
            get {
                return this.callCharacteristicsVoiceUnitCallFieldSpecified;
            }
            set {
                this.callCharacteristicsVoiceUnitCallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool callCharacteristicsPrivateCall {
            get {
                return this.callCharacteristicsPrivateCallField;
            }
            set {
                this.callCharacteristicsPrivateCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsPrivateCallSpecified {
            get {
                return this.callCharacteristicsPrivateCallFieldSpecified;
            }
            set {
                this.callCharacteristicsPrivateCallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool callCharacteristicsPersonalCall {
            get {
                return this.callCharacteristicsPersonalCallField;
            }
            set {
                this.callCharacteristicsPersonalCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsPersonalCallSpecified {
            get {
                return this.callCharacteristicsPersonalCallFieldSpecified;
            }
            set {
                this.callCharacteristicsPersonalCallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool callCharacteristicsSensitiveCall {
            get {
                return this.callCharacteristicsSensitiveCallField;
            }
            set {
                this.callCharacteristicsSensitiveCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsSensitiveCallSpecified {
            get {
                return this.callCharacteristicsSensitiveCallFieldSpecified;
            }
            set {
                this.callCharacteristicsSensitiveCallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool callCharacteristicsConfidentialCall {
            get {
                return this.callCharacteristicsConfidentialCallField;
            }
            set {
                this.callCharacteristicsConfidentialCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsConfidentialCallSpecified {
            get {
                return this.callCharacteristicsConfidentialCallFieldSpecified;
            }
            set {
                this.callCharacteristicsConfidentialCallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool callCharacteristicsEncryptedCall {
            get {
                return this.callCharacteristicsEncryptedCallField;
            }
            set {
                this.callCharacteristicsEncryptedCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsEncryptedCallSpecified {
            get {
                return this.callCharacteristicsEncryptedCallFieldSpecified;
            }
            set {
                this.callCharacteristicsEncryptedCallFieldSpecified = value;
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
        public bool callingConnectionInfo {
            get {
                return this.callingConnectionInfoField;
            }
            set {
                this.callingConnectionInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callingConnectionInfoSpecified {
            get {
                return this.callingConnectionInfoFieldSpecified;
            }
            set {
                this.callingConnectionInfoFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool subjectOfCall {
            get {
                return this.subjectOfCallField;
            }
            set {
                this.subjectOfCallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool subjectOfCallSpecified {
            get {
                return this.subjectOfCallFieldSpecified;
            }
            set {
                this.subjectOfCallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool languagePreferences {
            get {
                return this.languagePreferencesField;
            }
            set {
                this.languagePreferencesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool languagePreferencesSpecified {
            get {
                return this.languagePreferencesFieldSpecified;
            }
            set {
                this.languagePreferencesFieldSpecified = value;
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
        public bool initiatedCallInfoInAck {
            get {
                return this.initiatedCallInfoInAckField;
            }
            set {
                this.initiatedCallInfoInAckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool initiatedCallInfoInAckSpecified {
            get {
                return this.initiatedCallInfoInAckFieldSpecified;
            }
            set {
                this.initiatedCallInfoInAckFieldSpecified = value;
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataInAckSpecified {
            get {
                return this.privateDataInAckFieldSpecified;
            }
            set {
                this.privateDataInAckFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool multiStage {
            get {
                return this.multiStageField;
            }
            set {
                this.multiStageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool multiStageSpecified {
            get {
                return this.multiStageFieldSpecified;
            }
            set {
                this.multiStageFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool supportsPrompting {
            get {
                return this.supportsPromptingField;
            }
            set {
                this.supportsPromptingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool supportsPromptingSpecified {
            get {
                return this.supportsPromptingFieldSpecified;
            }
            set {
                this.supportsPromptingFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool promptingMode {
            get {
                return this.promptingModeField;
            }
            set {
                this.promptingModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool promptingModeSpecified {
            get {
                return this.promptingModeFieldSpecified;
            }
            set {
                this.promptingModeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool offHook {
            get {
                return this.offHookField;
            }
            set {
                this.offHookField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool offHookSpecified {
            get {
                return this.offHookFieldSpecified;
            }
            set {
                this.offHookFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool mediaCharacteristicsAdjustable {
            get {
                return this.mediaCharacteristicsAdjustableField;
            }
            set {
                this.mediaCharacteristicsAdjustableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mediaCharacteristicsAdjustableSpecified {
            get {
                return this.mediaCharacteristicsAdjustableFieldSpecified;
            }
            set {
                this.mediaCharacteristicsAdjustableFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool ackModelMultiStep {
            get {
                return this.ackModelMultiStepField;
            }
            set {
                this.ackModelMultiStepField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ackModelMultiStepSpecified {
            get {
                return this.ackModelMultiStepFieldSpecified;
            }
            set {
                this.ackModelMultiStepFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool reason {
            get {
                return this.reasonField;
            }
            set {
                this.reasonField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool reasonSpecified {
            get {
                return this.reasonFieldSpecified;
            }
            set {
                this.reasonFieldSpecified = value;
            }
        }
    }
}
