/*
 * Maps each setting of the base SettingsNameMap to the parameter name the Spark engine uses for
 * it. Code that holds only a SettingsNameMap can then read or write dialling, codec and media
 * settings under the engine's names. Every member returns a fixed string, and the class keeps no
 * state.
 */
using Framework;

namespace OneXSparkXMLProvider
{
    /// <summary>
    /// The names under which the Spark engine takes the dialling, codec and media settings
    /// (the engine's own configuration parameter names), and the identity certificate's.
    /// </summary>
    public class SparkXMLSettingsNameMap : SettingsNameMap
    {
        /// <summary>
        /// The engine name differs from the property name, so code that writes engine settings has
        /// to go through this map.
        /// </summary>
        public override string OutsideLinePrefix { get { return "ShortPhoneNumberPrefix"; } }
        public override string CountryCode { get { return "CountryCode"; } }
        public override string AreaCode { get { return "AreaCode"; } }
        /// <summary>
        /// ExchangeCode is another setting whose engine name does not match its property name.
        /// </summary>
        public override string ExchangeCode { get { return "PhoneNumPrefix"; } }
        public override string InternationalPrefix { get { return "InternatPrefix"; } }
        public override string LongDistancePrefix { get { return "LongDistancePrefix"; } }
        public override string ExtensionLengths { get { return "ExtensionLengthList"; } }
        public override string NationalLengths { get { return "PhoneNumLengthList"; } }
        public override string LocalCallPrefix { get { return "LocalCallPrefix"; } }
        public override string ChkEnableISAC { get { return "EnableISAC"; } }
        public override string ChkISACSWBSupport { get { return "ISACSWBSupport"; } }
        public override string ChkEnableG722 { get { return "EnableG722"; } }
        public override string ChkEnableG729 { get { return "EnableG729"; } }
        public override string ChkEnableCN { get { return "EnableCN"; } }
        public override string ChkEnableG711Alaw { get { return "EnableG711Alaw"; } }
        public override string ChkEnableG711mulaw { get { return "EnableG711mulaw"; } }
        public override string MediaEncryptionParameters { get { return "MediaEncryption"; } }
        public override string EnableDialingRules { get { return "EnableDialingRules"; } }
        /// <summary>
        /// This is not an override, so the name can be reached only through a
        /// SparkXMLSettingsNameMap reference and not through the base type.
        /// </summary>
        public string IdentityCertificate { get { return "IdentityCertificate"; } }
    }
}
