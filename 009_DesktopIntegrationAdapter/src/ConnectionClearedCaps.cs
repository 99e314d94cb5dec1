using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace DesktopIntegration.Adapter
{
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [DebuggerStepThrough]
    public class ConnectionClearedCaps
    {
        public bool correlatorData { get; set; }
        [XmlIgnore]
        public bool correlatorDataSpecified { get; set; }

        public bool userData { get; set; }
        [XmlIgnore]
        public bool userDataSpecified { get; set; }

        public bool chargingInfo { get; set; }
        [XmlIgnore]
        public bool chargingInfoSpecified { get; set; }

        public bool numberUnitsNumberOfChargingUnits { get; set; }
        [XmlIgnore]
        public bool numberUnitsNumberOfChargingUnitsSpecified { get; set; }

        public bool numberUnitsTypeOfUnits { get; set; }
        [XmlIgnore]
        public bool numberUnitsTypeOfUnitsSpecified { get; set; }

        public bool numberUnitsNumberOfCurrencyUnits { get; set; }
        [XmlIgnore]
        public bool numberUnitsNumberOfCurrencyUnitsSpecified { get; set; }

        public bool typeOfChargingInfoSubTotal { get; set; }
        [XmlIgnore]
        public bool typeOfChargingInfoSubTotalSpecified { get; set; }

        public bool typeOfChargingInfoTotal { get; set; }
        [XmlIgnore]
        public bool typeOfChargingInfoTotalSpecified { get; set; }

        public bool chargingMultiplierAThousandth { get; set; }
        [XmlIgnore]
        public bool chargingMultiplierAThousandthSpecified { get; set; }

        public bool chargingMultiplierAHundredth { get; set; }
        [XmlIgnore]
        public bool chargingMultiplierAHundredthSpecified { get; set; }

        public bool chargingMultiplierATenth { get; set; }
        [XmlIgnore]
        public bool chargingMultiplierATenthSpecified { get; set; }

        public bool chargingMultiplierOne { get; set; }
        [XmlIgnore]
        public bool chargingMultiplierOneSpecified { get; set; }

        public bool chargingMultiplierTen { get; set; }
        [XmlIgnore]
        public bool chargingMultiplierTenSpecified { get; set; }

        public bool chargingMultiplierHundred { get; set; }
        [XmlIgnore]
        public bool chargingMultiplierHundredSpecified { get; set; }

        public bool chargingMultiplierThousand { get; set; }
        [XmlIgnore]
        public bool chargingMultiplierThousandSpecified { get; set; }

        public bool servicesPermitted { get; set; }
        [XmlIgnore]
        public bool servicesPermittedSpecified { get; set; }

        public bool mediaCallCharacteristics { get; set; }
        [XmlIgnore]
        public bool mediaCallCharacteristicsSpecified { get; set; }

        public bool callCharacteristics { get; set; }
        [XmlIgnore]
        public bool callCharacteristicsSpecified { get; set; }

        public bool droppedConnectionInfo { get; set; }
        [XmlIgnore]
        public bool droppedConnectionInfoSpecified { get; set; }

        public bool callLinkageData { get; set; }
        [XmlIgnore]
        public bool callLinkageDataSpecified { get; set; }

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
