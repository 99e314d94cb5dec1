using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace DesktopIntegration.Adapter
{
    [Serializable]
    [XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public class DeliveredCaps
    {
        public bool originatingNIDConnection { get; set; }
        [XmlIgnore]
        public bool originatingNIDConnectionSpecified { get; set; }

        public bool userData { get; set; }
        [XmlIgnore]
        public bool userDataSpecified { get; set; }

        public bool servicesPermitted { get; set; }
        [XmlIgnore]
        public bool servicesPermittedSpecified { get; set; }

        public bool netwCallingDevice { get; set; }
        [XmlIgnore]
        public bool netwCallingDeviceSpecified { get; set; }

        public bool netwCalledDevice { get; set; }
        [XmlIgnore]
        public bool netwCalledDeviceSpecified { get; set; }

        public bool mediaCallCharacteristics { get; set; }
        [XmlIgnore]
        public bool mediaCallCharacteristicsSpecified { get; set; }

        public bool callCharacteristics { get; set; }
        [XmlIgnore]
        public bool callCharacteristicsSpecified { get; set; }

        public bool connectionInfo { get; set; }
        [XmlIgnore]
        public bool connectionInfoSpecified { get; set; }

        public bool subjectOfCall { get; set; }
        [XmlIgnore]
        public bool subjectOfCallSpecified { get; set; }

        public bool messageInfo { get; set; }
        [XmlIgnore]
        public bool messageInfoSpecified { get; set; }

        public bool languagePreferences { get; set; }
        [XmlIgnore]
        public bool languagePreferencesSpecified { get; set; }

        public bool deviceHistory { get; set; }
        [XmlIgnore]
        public bool deviceHistorySpecified { get; set; }

        public bool privateData { get; set; }
        [XmlIgnore]
        public bool privateDataSpecified { get; set; }
    }
}
