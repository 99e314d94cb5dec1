namespace DesktopIntegration.Adapter {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MonitorFilterItems {
        
        private MonitorFilter deviceOnDeviceMonitorFilterField;
        
        private MonitorFilter deviceOnConnectionMonitorFilterField;
        
        private MonitorFilter callOnDeviceMonitorFilterField;
        
        private MonitorFilter callOnConnectionMonitorFilterField;
        
        /// <remarks/>
        public MonitorFilter deviceOnDeviceMonitorFilter {
            get {
                return this.deviceOnDeviceMonitorFilterField;
            }
            set {
                this.deviceOnDeviceMonitorFilterField = value;
            }
        }
        
        /// <remarks/>
        public MonitorFilter deviceOnConnectionMonitorFilter {
            get {
                return this.deviceOnConnectionMonitorFilterField;
            }
            set {
                this.deviceOnConnectionMonitorFilterField = value;
            }
        }
        
        /// <remarks/>
        public MonitorFilter callOnDeviceMonitorFilter {
            get {
                return this.callOnDeviceMonitorFilterField;
            }
            set {
                this.callOnDeviceMonitorFilterField = value;
            }
        }
        
        /// <remarks/>
        public MonitorFilter callOnConnectionMonitorFilter {
            get {
                return this.callOnConnectionMonitorFilterField;
            }
            set {
                this.callOnConnectionMonitorFilterField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MonitorFilter {
        
        private CallControlEvents callcontrolField;
        
        private CallAssociatedEvents callAssociatedField;
        
        private MediaAttachmentEvents mediaAttachmentField;
        
        private PhysicalDeviceFeatureEvents physicalDeviceFeatureField;
        
        private LogicalDeviceFeatureEvents logicalDeviceFeatureField;
        
        private DeviceMaintenanceEvents maintenanceField;
        
        private VoiceEvents voiceField;
        
        private VendorSpecEvents privateField;
        
        /// <remarks/>
        public CallControlEvents callcontrol {
            get {
                return this.callcontrolField;
            }
            set {
                this.callcontrolField = value;
            }
        }
        
        /// <remarks/>
        public CallAssociatedEvents callAssociated {
            get {
                return this.callAssociatedField;
            }
            set {
                this.callAssociatedField = value;
            }
        }
        
        /// <remarks/>
        public MediaAttachmentEvents mediaAttachment {
            get {
                return this.mediaAttachmentField;
            }
            set {
                this.mediaAttachmentField = value;
            }
        }
        
        /// <remarks/>
        public PhysicalDeviceFeatureEvents physicalDeviceFeature {
            get {
                return this.physicalDeviceFeatureField;
            }
            set {
                this.physicalDeviceFeatureField = value;
            }
        }
        
        /// <remarks/>
        public LogicalDeviceFeatureEvents logicalDeviceFeature {
            get {
                return this.logicalDeviceFeatureField;
            }
            set {
                this.logicalDeviceFeatureField = value;
            }
        }
        
        /// <remarks/>
        public DeviceMaintenanceEvents maintenance {
            get {
                return this.maintenanceField;
            }
            set {
                this.maintenanceField = value;
            }
        }
        
        /// <remarks/>
        public VoiceEvents voice {
            get {
                return this.voiceField;
            }
            set {
                this.voiceField = value;
            }
        }
        
        /// <remarks/>
        public VendorSpecEvents @private {
            get {
                return this.privateField;
            }
            set {
                this.privateField = value;
            }
        }
    }
}
