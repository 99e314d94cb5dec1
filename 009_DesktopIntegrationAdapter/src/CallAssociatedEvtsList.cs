namespace DesktopIntegration.Adapter {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public partial class CallAssociatedEvtsList {
        
        private CallInformationCaps callInformationField;
        
        private ChargingCaps chargingField;
        
        private DigitsGeneratedCaps digitsGeneratedField;
        
        private TelephonyTonesGeneratedCaps telephonyTonesGeneratedField;
        
        private ServiceCompletionFailureCaps serviceCompletionFailureField;
        
        /// <remarks/>
        public CallInformationCaps callInformation {
            get {
                return this.callInformationField;
            }
            set {
                this.callInformationField = value;
            }
        }
        
        /// <remarks/>
        public ChargingCaps charging {
            get {
                return this.chargingField;
            }
            set {
                this.chargingField = value;
            }
        }
        
        /// <remarks/>
        public DigitsGeneratedCaps digitsGenerated {
            get {
                return this.digitsGeneratedField;
            }
            set {
                this.digitsGeneratedField = value;
            }
        }
        
        /// <remarks/>
        public TelephonyTonesGeneratedCaps telephonyTonesGenerated {
            get {
                return this.telephonyTonesGeneratedField;
            }
            set {
                this.telephonyTonesGeneratedField = value;
            }
        }
        
        /// <remarks/>
        public ServiceCompletionFailureCaps serviceCompletionFailure {
            get {
                return this.serviceCompletionFailureField;
            }
            set {
                this.serviceCompletionFailureField = value;
            }
        }
    }
}
