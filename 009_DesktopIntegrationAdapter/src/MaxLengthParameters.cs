namespace DesktopIntegration.Adapter {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MaxLengthParameters {
        
        private long accountInfoField;
        
        private long authCodeField;
        
        private long agentIDField;
        
        private long agentPasswordField;
        
        private long callIDInConnectionIDField;
        
        private long correlatorDataField;
        
        private long privateDataField;
        
        private long deviceIdentifiersField;
        
        private long userDataField;
        
        private long buttonLabelField;
        
        private long lampLabelField;
        
        private short charactersToSendField;
        
        /// <remarks/>
        public long accountInfo {
            get {
                return this.accountInfoField;
            }
            set {
                this.accountInfoField = value;
            }
        }
        
        /// <remarks/>
        public long authCode {
            get {
                return this.authCodeField;
            }
            set {
                this.authCodeField = value;
            }
        }
        
        /// <remarks/>
        public long agentID {
            get {
                return this.agentIDField;
            }
            set {
                this.agentIDField = value;
            }
        }
        
        /// <remarks/>
        public long agentPassword {
            get {
                return this.agentPasswordField;
            }
            set {
                this.agentPasswordField = value;
            }
        }
        
        /// <remarks/>
        public long callIDInConnectionID {
            get {
                return this.callIDInConnectionIDField;
            }
            set {
                this.callIDInConnectionIDField = value;
            }
        }
        
        /// <remarks/>
        public long correlatorData {
            get {
                return this.correlatorDataField;
            }
            set {
                this.correlatorDataField = value;
            }
        }
        
        /// <remarks/>
        public long privateData {
            get {
                return this.privateDataField;
            }
            set {
                this.privateDataField = value;
            }
        }
        
        /// <remarks/>
        public long deviceIdentifiers {
            get {
                return this.deviceIdentifiersField;
            }
            set {
                this.deviceIdentifiersField = value;
            }
        }
        
        /// <remarks/>
        public long userData {
            get {
                return this.userDataField;
            }
            set {
                this.userDataField = value;
            }
        }
        
        /// <remarks/>
        public long buttonLabel {
            get {
                return this.buttonLabelField;
            }
            set {
                this.buttonLabelField = value;
            }
        }
        
        /// <remarks/>
        public long lampLabel {
            get {
                return this.lampLabelField;
            }
            set {
                this.lampLabelField = value;
            }
        }
        
        /// <remarks/>
        public short charactersToSend {
            get {
                return this.charactersToSendField;
            }
            set {
                this.charactersToSendField = value;
            }
        }
    }
}
