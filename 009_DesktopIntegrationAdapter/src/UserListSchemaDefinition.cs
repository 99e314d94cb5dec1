using System;
using System.Xml.Serialization;

namespace DesktopIntegration.Adapter
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdevia.com/ipoffice/userlist")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.galdevia.com/ipoffice/userlist", IsNullable=false)]
    public class user_list {
        
        private string data_sourceField;
        
        private user_listContent contentField;
        
        private System.DateTime modifiedField;
        
        private user_listList listField;
        
        public string data_source {
            get {
                return this.data_sourceField;
            }
            set {
                this.data_sourceField = value;
            }
        }
        
        public user_listContent content {
            get {
                return this.contentField;
            }
            set {
                this.contentField = value;
            }
        }
        
        public System.DateTime modified {
            get {
                return this.modifiedField;
            }
            set {
                this.modifiedField = value;
            }
        }
        
        public user_listList list {
            get {
                return this.listField;
            }
            set {
                this.listField = value;
            }
        }
        
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdevia.com/ipoffice/userlist")]
    public class user_listList {
        
        private user_listListUser[] userField;
        
        [System.Xml.Serialization.XmlElementAttribute("user")]
        public user_listListUser[] user {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdevia.com/ipoffice/userlist")]
    public class user_listListUser {
        
        private byte[] gUIDField;
        
        private string nameField;
        
        private string extnField;
        
        private string fnameField;
        
        private bool xdirField;
        
        private bool xdirFieldSpecified;
        
        private user_listListUserPmt pmtField;
        
        private bool pmtFieldSpecified;
        
        private byte[] phashField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="hexBinary")]
        public byte[] GUID {
            get {
                return this.gUIDField;
            }
            set {
                this.gUIDField = value;
            }
        }
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string extn {
            get {
                return this.extnField;
            }
            set {
                this.extnField = value;
            }
        }
        
        public string fname {
            get {
                return this.fnameField;
            }
            set {
                this.fnameField = value;
            }
        }
        
        public bool xdir {
            get {
                return this.xdirField;
            }
            set {
                this.xdirField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool xdirSpecified {
            get {
                return this.xdirFieldSpecified;
            }
            set {
                this.xdirFieldSpecified = value;
            }
        }
        
        public user_listListUserPmt pmt {
            get {
                return this.pmtField;
            }
            set {
                this.pmtField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pmtSpecified {
            get {
                return this.pmtFieldSpecified;
            }
            set {
                this.pmtFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="hexBinary")]
        public byte[] phash {
            get {
                return this.phashField;
            }
            set {
                this.phashField = value;
            }
        }
    }
}
