namespace DesktopIntegration.Adapter
{
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class CallAssociatedEvents {
        
        private bool callInformationField;
        
        private bool callInformationFieldSpecified;
        
        private bool chargingField;
        
        private bool chargingFieldSpecified;
        
        private bool digitsGeneratedField;
        
        private bool digitsGeneratedFieldSpecified;
        
        private bool telephonyTonesGeneratedField;
        
        private bool telephonyTonesGeneratedFieldSpecified;
        
        private bool serviceCompletionFailureField;
        
        private bool serviceCompletionFailureFieldSpecified;
        
        public bool callInformation {
            get {
                return this.callInformationField;
            }
            set {
                this.callInformationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callInformationSpecified {
            get {
                return this.callInformationFieldSpecified;
            }
            set {
                this.callInformationFieldSpecified = value;
            }
        }
        
        public bool charging {
            get {
                return this.chargingField;
            }
            set {
                this.chargingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool chargingSpecified {
            get {
                return this.chargingFieldSpecified;
            }
            set {
                this.chargingFieldSpecified = value;
            }
        }
        
        public bool digitsGenerated {
            get {
                return this.digitsGeneratedField;
            }
            set {
                this.digitsGeneratedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool digitsGeneratedSpecified {
            get {
                return this.digitsGeneratedFieldSpecified;
            }
            set {
                this.digitsGeneratedFieldSpecified = value;
            }
        }
        
        public bool telephonyTonesGenerated {
            get {
                return this.telephonyTonesGeneratedField;
            }
            set {
                this.telephonyTonesGeneratedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool telephonyTonesGeneratedSpecified {
            get {
                return this.telephonyTonesGeneratedFieldSpecified;
            }
            set {
                this.telephonyTonesGeneratedFieldSpecified = value;
            }
        }
        
        public bool serviceCompletionFailure {
            get {
                return this.serviceCompletionFailureField;
            }
            set {
                this.serviceCompletionFailureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool serviceCompletionFailureSpecified {
            get {
                return this.serviceCompletionFailureFieldSpecified;
            }
            set {
                this.serviceCompletionFailureFieldSpecified = value;
            }
        }
    }
}
