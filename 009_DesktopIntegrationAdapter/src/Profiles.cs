using System.Xml.Serialization;

namespace DesktopIntegration.Adapter
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Profiles
    {
        
        private bool basicTelephonyProfileField;

        private bool basicTelephonyProfileFieldSpecified;

        private bool routeingProfileField;

        private bool routeingProfileFieldSpecified;

        private bool l1aVoiceBrowserProfileField;

        private bool l1aVoiceBrowserProfileFieldSpecified;

        private bool l1bVoiceBrowserProfileField;

        private bool l1bVoiceBrowserProfileFieldSpecified;

        private bool l2VoiceBrowserProfileField;

        private bool l2VoiceBrowserProfileFieldSpecified;

        private bool minimalUACSTACallControlProfileField;

        private bool minimalUACSTACallControlProfileFieldSpecified;

        private bool basicUACSTAtCallControlProfileField;

        private bool basicUACSTAtCallControlProfileFieldSpecified;

        private bool advancedUACSTACallControlProfileField;

        private bool advancedUACSTACallControlProfileFieldSpecified;

        private bool conferencingUACSTACallControlProfileField;

        private bool conferencingUACSTACallControlProfileFieldSpecified;

        private bool basicUACSTADeviceFeatureProfileField;

        private bool basicUACSTADeviceFeatureProfileFieldSpecified;

        private bool speakerUACSTADeviceFeatureProfileField;

        private bool speakerUACSTADeviceFeatureProfileFieldSpecified;

        private bool basicSpeechServiceProfileField;

        private bool basicSpeechServiceProfileFieldSpecified;

        private bool advancedSpeechServiceProfileField;

        private bool advancedSpeechServiceProfileFieldSpecified;

        public bool basicTelephonyProfile {
            get {
                return this.basicTelephonyProfileField;
            }
            set {
                this.basicTelephonyProfileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool basicTelephonyProfileSpecified {
            get {
                return this.basicTelephonyProfileFieldSpecified;
            }
            set {
                this.basicTelephonyProfileFieldSpecified = value;
            }
        }
        
        public bool routeingProfile {
            get {
                return this.routeingProfileField;
            }
            set {
                this.routeingProfileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool routeingProfileSpecified {
            get {
                return this.routeingProfileFieldSpecified;
            }
            set {
                this.routeingProfileFieldSpecified = value;
            }
        }
        
        public bool l1aVoiceBrowserProfile {
            get {
                return this.l1aVoiceBrowserProfileField;
            }
            set {
                this.l1aVoiceBrowserProfileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool l1aVoiceBrowserProfileSpecified {
            get {
                return this.l1aVoiceBrowserProfileFieldSpecified;
            }
            set {
                this.l1aVoiceBrowserProfileFieldSpecified = value;
            }
        }
        
        public bool l1bVoiceBrowserProfile {
            get {
                return this.l1bVoiceBrowserProfileField;
            }
            set {
                this.l1bVoiceBrowserProfileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool l1bVoiceBrowserProfileSpecified {
            get {
                return this.l1bVoiceBrowserProfileFieldSpecified;
            }
            set {
                this.l1bVoiceBrowserProfileFieldSpecified = value;
            }
        }
        
        public bool l2VoiceBrowserProfile {
            get {
                return this.l2VoiceBrowserProfileField;
            }
            set {
                this.l2VoiceBrowserProfileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool l2VoiceBrowserProfileSpecified {
            get {
                return this.l2VoiceBrowserProfileFieldSpecified;
            }
            set {
                this.l2VoiceBrowserProfileFieldSpecified = value;
            }
        }
        
        public bool minimalUACSTACallControlProfile {
            get {
                return this.minimalUACSTACallControlProfileField;
            }
            set {
                this.minimalUACSTACallControlProfileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool minimalUACSTACallControlProfileSpecified {
            get {
                return this.minimalUACSTACallControlProfileFieldSpecified;
            }
            set {
                this.minimalUACSTACallControlProfileFieldSpecified = value;
            }
        }
        
        public bool basicUACSTAtCallControlProfile {
            get {
                return this.basicUACSTAtCallControlProfileField;
            }
            set {
                this.basicUACSTAtCallControlProfileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool basicUACSTAtCallControlProfileSpecified {
            get {
                return this.basicUACSTAtCallControlProfileFieldSpecified;
            }
            set {
                this.basicUACSTAtCallControlProfileFieldSpecified = value;
            }
        }
        
        public bool advancedUACSTACallControlProfile {
            get {
                return this.advancedUACSTACallControlProfileField;
            }
            set {
                this.advancedUACSTACallControlProfileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool advancedUACSTACallControlProfileSpecified {
            get {
                return this.advancedUACSTACallControlProfileFieldSpecified;
            }
            set {
                this.advancedUACSTACallControlProfileFieldSpecified = value;
            }
        }
        
        public bool conferencingUACSTACallControlProfile {
            get {
                return this.conferencingUACSTACallControlProfileField;
            }
            set {
                this.conferencingUACSTACallControlProfileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool conferencingUACSTACallControlProfileSpecified {
            get {
                return this.conferencingUACSTACallControlProfileFieldSpecified;
            }
            set {
                this.conferencingUACSTACallControlProfileFieldSpecified = value;
            }
        }
        
        public bool basicUACSTADeviceFeatureProfile {
            get {
                return this.basicUACSTADeviceFeatureProfileField;
            }
            set {
                this.basicUACSTADeviceFeatureProfileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool basicUACSTADeviceFeatureProfileSpecified {
            get {
                return this.basicUACSTADeviceFeatureProfileFieldSpecified;
            }
            set {
                this.basicUACSTADeviceFeatureProfileFieldSpecified = value;
            }
        }
        
        public bool speakerUACSTADeviceFeatureProfile {
            get {
                return this.speakerUACSTADeviceFeatureProfileField;
            }
            set {
                this.speakerUACSTADeviceFeatureProfileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool speakerUACSTADeviceFeatureProfileSpecified {
            get {
                return this.speakerUACSTADeviceFeatureProfileFieldSpecified;
            }
            set {
                this.speakerUACSTADeviceFeatureProfileFieldSpecified = value;
            }
        }
        
        public bool basicSpeechServiceProfile {
            get {
                return this.basicSpeechServiceProfileField;
            }
            set {
                this.basicSpeechServiceProfileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool basicSpeechServiceProfileSpecified {
            get {
                return this.basicSpeechServiceProfileFieldSpecified;
            }
            set {
                this.basicSpeechServiceProfileFieldSpecified = value;
            }
        }
        
        public bool advancedSpeechServiceProfile {
            get {
                return this.advancedSpeechServiceProfileField;
            }
            set {
                this.advancedSpeechServiceProfileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool advancedSpeechServiceProfileSpecified {
            get {
                return this.advancedSpeechServiceProfileFieldSpecified;
            }
            set {
                this.advancedSpeechServiceProfileFieldSpecified = value;
            }
        }
    }

}
