using System;
using System.Xml.Serialization;

namespace DesktopIntegration.Adapter
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://openapi.common.galdevia.com/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://openapi.common.galdevia.com/", IsNullable=false)]
    public class ValidateCallbackUrlRequest {
        
        private string[] callbackUrlsField;
        
        [System.Xml.Serialization.XmlElementAttribute("callbackUrls", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] callbackUrls {
            get {
                return this.callbackUrlsField;
            }
            set {
                this.callbackUrlsField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://openapi.common.galdevia.com/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://openapi.common.galdevia.com/", IsNullable=false)]
    public class ValidateCallbackUrlResponse {
        
        private string callbackUrlField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string callbackUrl {
            get {
                return this.callbackUrlField;
            }
            set {
                this.callbackUrlField = value;
            }
        }
    }
}
