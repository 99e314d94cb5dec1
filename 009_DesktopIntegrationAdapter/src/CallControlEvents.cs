namespace DesktopIntegration.Adapter
{
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    public class CallControlEvents {
        
        private bool bridgedField;
        
        private bool bridgedFieldSpecified;
        
        private bool callClearedField;
        
        private bool callClearedFieldSpecified;
        
        private bool conferencedField;
        
        private bool conferencedFieldSpecified;
        
        private bool connectionClearedField;
        
        private bool connectionClearedFieldSpecified;
        
        private bool deliveredField;
        
        private bool deliveredFieldSpecified;
        
        private bool digitsDialedField;
        
        private bool digitsDialedFieldSpecified;
        
        private bool divertedField;
        
        private bool divertedFieldSpecified;
        
        private bool establishedField;
        
        private bool establishedFieldSpecified;
        
        private bool failedField;
        
        private bool failedFieldSpecified;
        
        private bool heldField;
        
        private bool heldFieldSpecified;
        
        private bool networkCapabilitiesChangedField;
        
        private bool networkCapabilitiesChangedFieldSpecified;
        
        private bool networkReachedField;
        
        private bool networkReachedFieldSpecified;
        
        private bool offeredField;
        
        private bool offeredFieldSpecified;
        
        private bool originatedField;
        
        private bool originatedFieldSpecified;
        
        private bool queuedField;
        
        private bool queuedFieldSpecified;
        
        private bool retrievedField;
        
        private bool retrievedFieldSpecified;
        
        private bool serviceInitiatedField;
        
        private bool serviceInitiatedFieldSpecified;
        
        private bool transferredField;
        
        private bool transferredFieldSpecified;
        
        public bool bridged {
            get {
                return this.bridgedField;
            }
            set {
                this.bridgedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool bridgedSpecified {
            get {
                return this.bridgedFieldSpecified;
            }
            set {
                this.bridgedFieldSpecified = value;
            }
        }
        
        public bool callCleared {
            get {
                return this.callClearedField;
            }
            set {
                this.callClearedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callClearedSpecified {
            get {
                return this.callClearedFieldSpecified;
            }
            set {
                this.callClearedFieldSpecified = value;
            }
        }
        
        public bool conferenced {
            get {
                return this.conferencedField;
            }
            set {
                this.conferencedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool conferencedSpecified {
            get {
                return this.conferencedFieldSpecified;
            }
            set {
                this.conferencedFieldSpecified = value;
            }
        }
        
        public bool connectionCleared {
            get {
                return this.connectionClearedField;
            }
            set {
                this.connectionClearedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool connectionClearedSpecified {
            get {
                return this.connectionClearedFieldSpecified;
            }
            set {
                this.connectionClearedFieldSpecified = value;
            }
        }
        
        public bool delivered {
            get {
                return this.deliveredField;
            }
            set {
                this.deliveredField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool deliveredSpecified {
            get {
                return this.deliveredFieldSpecified;
            }
            set {
                this.deliveredFieldSpecified = value;
            }
        }
        
        public bool digitsDialed {
            get {
                return this.digitsDialedField;
            }
            set {
                this.digitsDialedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool digitsDialedSpecified {
            get {
                return this.digitsDialedFieldSpecified;
            }
            set {
                this.digitsDialedFieldSpecified = value;
            }
        }
        
        public bool diverted {
            get {
                return this.divertedField;
            }
            set {
                this.divertedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool divertedSpecified {
            get {
                return this.divertedFieldSpecified;
            }
            set {
                this.divertedFieldSpecified = value;
            }
        }
        
        public bool established {
            get {
                return this.establishedField;
            }
            set {
                this.establishedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool establishedSpecified {
            get {
                return this.establishedFieldSpecified;
            }
            set {
                this.establishedFieldSpecified = value;
            }
        }
        
        public bool failed {
            get {
                return this.failedField;
            }
            set {
                this.failedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool failedSpecified {
            get {
                return this.failedFieldSpecified;
            }
            set {
                this.failedFieldSpecified = value;
            }
        }
        
        public bool held {
            get {
                return this.heldField;
            }
            set {
                this.heldField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool heldSpecified {
            get {
                return this.heldFieldSpecified;
            }
            set {
                this.heldFieldSpecified = value;
            }
        }
        
        public bool networkCapabilitiesChanged {
            get {
                return this.networkCapabilitiesChangedField;
            }
            set {
                this.networkCapabilitiesChangedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool networkCapabilitiesChangedSpecified {
            get {
                return this.networkCapabilitiesChangedFieldSpecified;
            }
            set {
                this.networkCapabilitiesChangedFieldSpecified = value;
            }
        }
        
        public bool networkReached {
            get {
                return this.networkReachedField;
            }
            set {
                this.networkReachedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool networkReachedSpecified {
            get {
                return this.networkReachedFieldSpecified;
            }
            set {
                this.networkReachedFieldSpecified = value;
            }
        }
        
        public bool offered {
            get {
                return this.offeredField;
            }
            set {
                this.offeredField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool offeredSpecified {
            get {
                return this.offeredFieldSpecified;
            }
            set {
                this.offeredFieldSpecified = value;
            }
        }
        
        public bool originated {
            get {
                return this.originatedField;
            }
            set {
                this.originatedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool originatedSpecified {
            get {
                return this.originatedFieldSpecified;
            }
            set {
                this.originatedFieldSpecified = value;
            }
        }
        
        public bool queued {
            get {
                return this.queuedField;
            }
            set {
                this.queuedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool queuedSpecified {
            get {
                return this.queuedFieldSpecified;
            }
            set {
                this.queuedFieldSpecified = value;
            }
        }
        
        public bool retrieved {
            get {
                return this.retrievedField;
            }
            set {
                this.retrievedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool retrievedSpecified {
            get {
                return this.retrievedFieldSpecified;
            }
            set {
                this.retrievedFieldSpecified = value;
            }
        }
        
        public bool serviceInitiated {
            get {
                return this.serviceInitiatedField;
            }
            set {
                this.serviceInitiatedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool serviceInitiatedSpecified {
            get {
                return this.serviceInitiatedFieldSpecified;
            }
            set {
                this.serviceInitiatedFieldSpecified = value;
            }
        }
        
        public bool transferred {
            get {
                return this.transferredField;
            }
            set {
                this.transferredField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool transferredSpecified {
            get {
                return this.transferredFieldSpecified;
            }
            set {
                this.transferredFieldSpecified = value;
            }
        }
    }
}
