/*
 * Declares eighteen abstract read-only string properties. They cover dialing rules (line, country,
 * area and exchange codes, prefixes and number lengths), codec check options, media encryption
 * parameters and the dialing-rules switch. Each concrete subclass must return a string for every
 * one of them. The class has no state or logic of its own, so callers always read these names
 * through a subclass instance.
 */
namespace Framework
{
    public abstract class SettingsNameMap
    {
        public abstract string OutsideLinePrefix { get; }
        public abstract string CountryCode { get; }
        public abstract string AreaCode { get; }
        public abstract string ExchangeCode { get; }
        public abstract string InternationalPrefix { get;}
        public abstract string LongDistancePrefix { get;}
        public abstract string ExtensionLengths { get; }
        public abstract string NationalLengths { get; }
        public abstract string LocalCallPrefix { get;}
        public abstract string ChkEnableISAC { get; }
        public abstract string ChkISACSWBSupport { get; }
        public abstract string ChkEnableG722 { get; }
        public abstract string ChkEnableG729 { get; }
        public abstract string ChkEnableCN { get; }
        public abstract string ChkEnableG711Alaw { get; }
        public abstract string ChkEnableG711mulaw { get; }
        public abstract string MediaEncryptionParameters { get; }
        public abstract string EnableDialingRules { get; }
    }
}
