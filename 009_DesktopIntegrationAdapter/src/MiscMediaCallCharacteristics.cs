using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;

namespace DesktopIntegration.Adapter
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MiscMediaCallCharacteristics {
        
        private bool supportAdjustmentField;
        
        private bool supportAdjustmentFieldSpecified;
        
        /// <remarks/>
        public bool supportAdjustment {
            get {
                return this.supportAdjustmentField;
            }
            set {
                this.supportAdjustmentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool supportAdjustmentSpecified {
            get {
                return this.supportAdjustmentFieldSpecified;
            }
            set {
                this.supportAdjustmentFieldSpecified = value;
            }
        }
    }
}
