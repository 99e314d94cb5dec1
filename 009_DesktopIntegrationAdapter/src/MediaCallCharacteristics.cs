using System;
using System.Xml.Serialization;

namespace DesktopIntegration.Adapter
{
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [XmlType(Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4")]
    [XmlRoot("mediaCallCharacteristics", Namespace = "http://www.ecma-international.org/standards/ecma-323/csta/ed4", IsNullable = false)]
    public class MediaCallCharacteristics
    {
        private MediaClass mediaClassField;

        private long connectionRateField;

        private bool connectionRateFieldSpecified;

        private bitRateEnum bitRateField;

        private long delayToleranceField;

        private bool delayToleranceFieldSpecified;

        private switchingSubDomainCCIETypeEnum switchingSubDomainCCIETypeField;

        private bool switchingSubDomainCCIETypeFieldSpecified;

        private byte[] switchingSubDomainInformationElementsField;

        public MediaCallCharacteristics()
        {
            this.bitRateField = bitRateEnum.constant;
        }
        public MediaClass mediaClass
        {
            get { return this.mediaClassField; }
            set { this.mediaClassField = value; }
        }

        public long connectionRate
        {
            get { return this.connectionRateField; }
            set { this.connectionRateField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool connectionRateSpecified
        {
            get { return this.connectionRateFieldSpecified; }
            set { this.connectionRateFieldSpecified = value; }
        }

        [System.ComponentModel.DefaultValueAttribute(bitRateEnum.constant)]
        public bitRateEnum bitRate
        {
            get { return this.bitRateField; }
            set { this.bitRateField = value; }
        }
        public long delayTolerance
        {
            get { return this.delayToleranceField; }
            set { this.delayToleranceField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool delayToleranceSpecified
        {
            get { return this.delayToleranceFieldSpecified; }
            set { this.delayToleranceFieldSpecified = value; }
        }
        public switchingSubDomainCCIETypeEnum switchingSubDomainCCIEType
        {
            get { return this.switchingSubDomainCCIETypeField; }
            set { this.switchingSubDomainCCIETypeField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool switchingSubDomainCCIETypeSpecified
        {
            get { return this.switchingSubDomainCCIETypeFieldSpecified; }
            set { this.switchingSubDomainCCIETypeFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "hexBinary")]
        public byte[] switchingSubDomainInformationElements
        {
            get { return this.switchingSubDomainInformationElementsField; }
            set { this.switchingSubDomainInformationElementsField = value; }
        }
    }
}
