using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace DesktopIntegration.Adapter 
{
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class AssociateDataCaps
    {
        private bool accountCodeField;
        private bool accountCodeFieldSpecified;
        private bool authCodeField;
        private bool authCodeFieldSpecified;
        private bool correlatorDataField;
        private bool correlatorDataFieldSpecified;
        private bool callQualifyingDataField;
        private bool callQualifyingDataFieldSpecified;
        private bool callCharacteristicsField;
        private bool callCharacteristicsFieldSpecified;
        private bool subjectOfCallField;
        private bool subjectOfCallFieldSpecified;
        private bool languagePreferencesField;
        private bool languagePreferencesFieldSpecified;
        private bool privateDataField;
        private bool privateDataFieldSpecified;
        private bool privateDataInAckField;
        private bool privateDataInAckFieldSpecified;
        private bool deviceIDOnlyField;
        private bool deviceIDOnlyFieldSpecified;
        private bool rejectsRequestsWithOldConnectionIDField;
        private bool rejectsRequestsWithOldConnectionIDFieldSpecified;
        private bool ackModelMultiStepField;
        private bool ackModelMultiStepFieldSpecified;
        private bool deviceInfoField;
        private bool deviceInfoFieldSpecified;
        public bool accountCode
        {
            get { return accountCodeField; }
            set { accountCodeField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool accountCodeSpecified
        {
            get { return accountCodeFieldSpecified; }
            set { accountCodeFieldSpecified = value; }
        }

        public bool authCode
        {
            get { return authCodeField; }
            set { authCodeField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool authCodeSpecified
        {
            get { return authCodeFieldSpecified; }
            set { authCodeFieldSpecified = value; }
        }

        public bool correlatorData
        {
            get { return correlatorDataField; }
            set { correlatorDataField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool correlatorDataSpecified
        {
            get { return correlatorDataFieldSpecified; }
            set { correlatorDataFieldSpecified = value; }
        }

        public bool callQualifyingData
        {
            get { return callQualifyingDataField; }
            set { callQualifyingDataField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callQualifyingDataSpecified
        {
            get { return callQualifyingDataFieldSpecified; }
            set { callQualifyingDataFieldSpecified = value; }
        }

        public bool callCharacteristics
        {
            get { return callCharacteristicsField; }
            set { callCharacteristicsField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callCharacteristicsSpecified
        {
            get { return callCharacteristicsFieldSpecified; }
            set { callCharacteristicsFieldSpecified = value; }
        }

        public bool subjectOfCall
        {
            get { return subjectOfCallField; }
            set { subjectOfCallField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool subjectOfCallSpecified
        {
            get { return subjectOfCallFieldSpecified; }
            set { subjectOfCallFieldSpecified = value; }
        }

        public bool languagePreferences
        {
            get { return languagePreferencesField; }
            set { languagePreferencesField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool languagePreferencesSpecified
        {
            get { return languagePreferencesFieldSpecified; }
            set { languagePreferencesFieldSpecified = value; }
        }

        public bool privateData
        {
            get { return privateDataField; }
            set { privateDataField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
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

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataInAckSpecified
        {
            get { return privateDataInAckFieldSpecified; }
            set { privateDataInAckFieldSpecified = value; }
        }

        public bool deviceIDOnly
        {
            get { return deviceIDOnlyField; }
            set { deviceIDOnlyField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool deviceIDOnlySpecified
        {
            get { return deviceIDOnlyFieldSpecified; }
            set { deviceIDOnlyFieldSpecified = value; }
        }

        public bool rejectsRequestsWithOldConnectionID
        {
            get { return rejectsRequestsWithOldConnectionIDField; }
            set { rejectsRequestsWithOldConnectionIDField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rejectsRequestsWithOldConnectionIDSpecified
        {
            get { return rejectsRequestsWithOldConnectionIDFieldSpecified; }
            set { rejectsRequestsWithOldConnectionIDFieldSpecified = value; }
        }

        public bool ackModelMultiStep
        {
            get { return ackModelMultiStepField; }
            set { ackModelMultiStepField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ackModelMultiStepSpecified
        {
            get { return ackModelMultiStepFieldSpecified; }
            set { ackModelMultiStepFieldSpecified = value; }
        }

        public bool deviceInfo
        {
            get { return deviceInfoField; }
            set { deviceInfoField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool deviceInfoSpecified
        {
            get { return deviceInfoFieldSpecified; }
            set { deviceInfoFieldSpecified = value; }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class CancelTelephonyTonesCaps
    {
        private bool privateDataField;
        private bool privateDataFieldSpecified;
        private bool privateDataInAckField;
        private bool privateDataInAckFieldSpecified;
        private bool ackModelMultiStepField;
        private bool ackModelMultiStepFieldSpecified;
        public bool privateData
        {
            get { return privateDataField; }
            set { privateDataField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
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

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataInAckSpecified
        {
            get { return privateDataInAckFieldSpecified; }
            set { privateDataInAckFieldSpecified = value; }
        }

        public bool ackModelMultiStep
        {
            get { return ackModelMultiStepField; }
            set { ackModelMultiStepField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ackModelMultiStepSpecified
        {
            get { return ackModelMultiStepFieldSpecified; }
            set { ackModelMultiStepFieldSpecified = value; }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class ChangeConnectionInformationCaps
    {
        private bool privateDataField;
        private bool privateDataFieldSpecified;
        private bool privateDataInAckField;
        private bool privateDataInAckFieldSpecified;
        public bool privateData
        {
            get { return privateDataField; }
            set { privateDataField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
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

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataInAckSpecified
        {
            get { return privateDataInAckFieldSpecified; }
            set { privateDataInAckFieldSpecified = value; }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class GenerateDigitsCaps
    {
        private bool digitModeDTMFField;
        private bool digitModeDTMFFieldSpecified;
        private bool digitModePulseField;
        private bool digitModePulseFieldSpecified;
        private bool toneDurationField;
        private bool toneDurationFieldSpecified;
        private bool pulseRateField;
        private bool pulseRateFieldSpecified;
        private bool pauseDurationField;
        private bool pauseDurationFieldSpecified;
        private bool privateDataField;
        private bool privateDataFieldSpecified;
        private bool privateDataInAckField;
        private bool privateDataInAckFieldSpecified;
        private bool deviceIDOnlyField;
        private bool deviceIDOnlyFieldSpecified;
        private bool supportsDTMFTonesABCDField;
        private bool supportsDTMFTonesABCDFieldSpecified;
        private bool supportsPauseToneCharField;
        private bool supportsPauseToneCharFieldSpecified;
        private bool ackModelMultiStepField;
        private bool ackModelMultiStepFieldSpecified;
        public bool digitModeDTMF
        {
            get { return digitModeDTMFField; }
            set { digitModeDTMFField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool digitModeDTMFSpecified
        {
            get { return digitModeDTMFFieldSpecified; }
            set { digitModeDTMFFieldSpecified = value; }
        }

        public bool digitModePulse
        {
            get { return digitModePulseField; }
            set { digitModePulseField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool digitModePulseSpecified
        {
            get { return digitModePulseFieldSpecified; }
            set { digitModePulseFieldSpecified = value; }
        }

        public bool toneDuration
        {
            get { return toneDurationField; }
            set { toneDurationField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool toneDurationSpecified
        {
            get { return toneDurationFieldSpecified; }
            set { toneDurationFieldSpecified = value; }
        }

        public bool pulseRate
        {
            get { return pulseRateField; }
            set { pulseRateField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pulseRateSpecified
        {
            get { return pulseRateFieldSpecified; }
            set { pulseRateFieldSpecified = value; }
        }

        public bool pauseDuration
        {
            get { return pauseDurationField; }
            set { pauseDurationField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pauseDurationSpecified
        {
            get { return pauseDurationFieldSpecified; }
            set { pauseDurationFieldSpecified = value; }
        }

        public bool privateData
        {
            get { return privateDataField; }
            set { privateDataField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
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

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool privateDataInAckSpecified
        {
            get { return privateDataInAckFieldSpecified; }
            set { privateDataInAckFieldSpecified = value; }
        }

        public bool deviceIDOnly
        {
            get { return deviceIDOnlyField; }
            set { deviceIDOnlyField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool deviceIDOnlySpecified
        {
            get { return deviceIDOnlyFieldSpecified; }
            set { deviceIDOnlyFieldSpecified = value; }
        }

        public bool supportsDTMFTonesABCD
        {
            get { return supportsDTMFTonesABCDField; }
            set { supportsDTMFTonesABCDField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool supportsDTMFTonesABCDSpecified
        {
            get { return supportsDTMFTonesABCDFieldSpecified; }
            set { supportsDTMFTonesABCDFieldSpecified = value; }
        }

        public bool supportsPauseToneChar
        {
            get { return supportsPauseToneCharField; }
            set { supportsPauseToneCharField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool supportsPauseToneCharSpecified
        {
            get { return supportsPauseToneCharFieldSpecified; }
            set { supportsPauseToneCharFieldSpecified = value; }
        }

        public bool ackModelMultiStep
        {
            get { return ackModelMultiStepField; }
            set { ackModelMultiStepField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ackModelMultiStepSpecified
        {
            get { return ackModelMultiStepFieldSpecified; }
            set { ackModelMultiStepFieldSpecified = value; }
        }
    }
}
