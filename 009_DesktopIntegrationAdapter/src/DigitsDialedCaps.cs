using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace DesktopIntegration.Adapter
{
    [Serializable]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [DesignerCategory("code")]
    public class DigitsDialedCaps
    {
        public bool servicesPermitted { get; set; }
        [XmlIgnore]
        public bool servicesPermittedSpecified { get; set; }

        public bool netwCallingDevice { get; set; }
        [XmlIgnore]
        public bool netwCallingDeviceSpecified { get; set; }

        public bool netwCalledDevice { get; set; }
        [XmlIgnore]
        public bool netwCalledDeviceSpecified { get; set; }

        public bool diallingConnectionInfo { get; set; }
        [XmlIgnore]
        public bool diallingConnectionInfoSpecified { get; set; }

        public bool callCharacteristics { get; set; }
        [XmlIgnore]
        public bool callCharacteristicsSpecified { get; set; }

        public bool languagePreferences { get; set; }
        [XmlIgnore]
        public bool languagePreferencesSpecified { get; set; }

        public bool privateData { get; set; }
        [XmlIgnore]
        public bool privateDataSpecified { get; set; }
    }
}
