// Stand-in for the engine API's SparkConfig (Galdevia.UCA.SparkManager): the names of the configuration parameters
// that the engine's discovery hands out.
using System;

namespace Galdevia.UCA.SparkManager
{
    public static class SparkConfig
    {
        public enum etConfigParameter
        {
            Unknown,
            SIPControllerList,
            SIPDomain,
            EnableDialingRules,
            EnableVideo,
            AreaCode,
            CountryCode,
            ExtensionLengthList,
            InternatPrefix,
            LocalCallPrefix,
            LongDistancePrefix,
            PhoneNumLengthList,
            PhoneNumPrefix,
            ShortPhoneNumberPrefix
        }

        /// <summary>The parameter a name stands for (case-insensitive); Unknown for any other name.</summary>
        public static etConfigParameter GetParamEnumFromParamName(string name)
        {
            etConfigParameter param;
            if (!string.IsNullOrEmpty(name) && Enum.TryParse(name.Trim(), true, out param) && Enum.IsDefined(typeof(etConfigParameter), param))
            {
                return param;
            }
            return etConfigParameter.Unknown;
        }
    }
}
