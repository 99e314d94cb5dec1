namespace DesktopIntegration.Adapter {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MaxLengthParametersContinued {
        
        private long monitorCrossRefIDField;
        
        private long callQualifyingDataField;
        
        private long subDomainCallLinkageDataField;
        
        private long subDomainThreadIDField;
        
        private long ioDataField;
        
        private long messageInfoField;
        
        /// <remarks/>
        public long monitorCrossRefID {
            get {
                return this.monitorCrossRefIDField;
            }
            set {
                this.monitorCrossRefIDField = value;
            }
        }
        
        /// <remarks/>
        public long callQualifyingData {
            get {
                return this.callQualifyingDataField;
            }
            set {
                this.callQualifyingDataField = value;
            }
        }
        
        /// <remarks/>
        public long subDomainCallLinkageData {
            get {
                return this.subDomainCallLinkageDataField;
            }
            set {
                this.subDomainCallLinkageDataField = value;
            }
        }
        
        /// <remarks/>
        public long subDomainThreadID {
            get {
                return this.subDomainThreadIDField;
            }
            set {
                this.subDomainThreadIDField = value;
            }
        }
        
        /// <remarks/>
        public long ioData {
            get {
                return this.ioDataField;
            }
            set {
                this.ioDataField = value;
            }
        }
        
        /// <remarks/>
        public long messageInfo {
            get {
                return this.messageInfoField;
            }
            set {
                this.messageInfoField = value;
            }
        }
    }
}
