/*
 * Converts phone numbers between a dialable form, which carries outside-line, long-distance or
 * international prefixes, and a canonical form starting with '+' and the country code. It uses
 * either regex rules read from an XML file or a fixed set of settings: country, area and exchange
 * codes, prefixes, and allowed extension and national lengths. NormalizeUri makes outgoing numbers
 * dialable first, then tries the incoming regex rules, and falls back to a long cascade of
 * setting-based branches. NormalizeToDialable tries the outgoing rules and falls back to the
 * setting-based dialable path. Property setters keep each setting and its Has flag in step, so
 * settings must be assigned through them (or Merge) before converting. Rules are loaded lazily
 * through HasPatternMatch: a successful load is kept, and a failed one is retried on the next
 * call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;

namespace Framework
{
    /// <summary>
    /// Holds one set of dialling settings plus two optional rule lists; an instance is configured
    /// through its properties or Merge and then queried with NormalizeUri, NormalizeToDialable or
    /// MightBeExtention.
    /// </summary>
    public class DiallingRules
    {
        private const string LOGTAG = "DiallingRules: ";

        /// <summary>
        /// Each Has flag is true only while its matching property holds a non-blank value; outside
        /// the constructors only the setters change them, and the conversion branches test these
        /// flags rather than the strings.
        /// </summary>
        private bool HasOutsideLinePrefix { get; set; }
        private bool HasCountryCode { get; set; }
        private bool HasAreaCode { get; set; }
        /// <summary>
        /// Set only by SetE164AreaCode: true when the area code starts with 0 and is longer than
        /// one character, in which case e164AreaCode holds it without the 0.
        /// </summary>
        private bool HasE164AreaCode { get; set; } 
        private bool HasExchangeCode { get; set; }
        private bool HasLongDistancePrefix { get; set; }
        private bool HasInternationalPrefix { get; set; }
        private bool HasExtensionLengths { get; set; }
        private bool HasNationalLengths { get; set; }
        private bool HasLocalCallPrefix { get; set; }

        private string outsideLinePrefix;
        private string countryCode;
        private string areaCode;
        private string e164AreaCode;
        private string exchangeCode;
        private string longDistancePrefix;
        private string internationalPrefix;
        /// <summary>
        /// Kept sorted ascending without duplicates by the ExtensionLengths setter; the code reads
        /// [0] or First() as the shortest extension length and Last() as the longest.
        /// </summary>
        private List<int> extensionLengthList = new List<int>();
        /// <summary>
        /// Canonical comma-separated text of extensionLengthList, such as 3,5, which Equals and
        /// GetHashCode compare instead of the list.
        /// </summary>
        private string extensionLengths;
        /// <summary>
        /// Sorted ascending and deduplicated by the NationalLengths setter; Last() is read as the
        /// longest national number length throughout the conversions.
        /// </summary>
        private List<int> nationalLengthList = new List<int>();
        private string nationalLengths;
        private string localCallPrefix;
        /// <summary>
        /// Separators accepted in the length settings; "4, 5" splits into "4", "" and "5", and the
        /// empty piece is dropped because it fails to parse.
        /// </summary>
        private char[] delimiterChars = { ' ', ',', ';' };
        /// <summary>
        /// Mirrors HasE164AreaCode and steers the dialable path: a 0 is put back after a removed
        /// country code, and ProcessNationalNumber picks its prefixes by it.
        /// </summary>
        private bool areaCodeWithZero;

        // User enable dialing rules
        private string userEnableDialingRules;
        /// <summary>
        /// Set together with userEnableDialingRules by its property; among the other members only
        /// IsEmpty reads it.
        /// </summary>
        private bool hasUserEnableDialingRules;

        /// <summary>
        /// Tag name looked up anywhere in the rules file; every element with this name is one rule,
        /// and the names of its child elements are matched against the keys below.
        /// </summary>
        private const string DIALING_RULES_PATTERN = "DialingRulesPattern";
        private const string TYPE = "type";                             // type of entry - 0=outgoing, otherwise incoming - entries without a type are ignored
        private const string DIALABLE_TYPE = "0";                       // outgoing pattern match rule
        private const string PATTERN = "pattern";                       // the pattern to match (required)
        private const string SUBSTRING = "subString";                   // string to be substituted for match (sanity check)
        private const string MINLENGTH = "minLength";                   // minimum length of string that will try to match (optional default 0)
        private const string MAXLENGTH = "maxLength";                   // maximum length of string = that will try to match (optional default 30)
        private const string DELETELENGTH = "deleteLength";		        // length of leading string to remove before adding substring (optional default 0)

        /// <summary>
        /// Both lists keep rules in file order, and GetTransformedString applies the first rule
        /// that matches, so earlier entries take priority.
        /// </summary>
        private List<PatternMatchRule> incomingRules = new List<PatternMatchRule>();
        private List<PatternMatchRule> outgoingRules = new List<PatternMatchRule>();

        /// <summary>
        /// True once at least one rule was read from the file, or when the list constructor
        /// supplied rules; NormalizeUri, NormalizeToDialable and both pattern-match methods skip
        /// the regex path while it is false.
        /// </summary>
        private bool hasPatternMatchRule;

        /// <summary>
        /// Taken from the first non-null manager passed in and then kept; its data path locates the
        /// rules file.
        /// </summary>
        private IConfigurationDataManager myConfigurationDataManager;

        /// <summary>
        /// Starts with every setting absent and tries to load the rules file at once; with a null
        /// manager nothing is read, and a later HasPatternMatch call with a manager can still load
        /// it.
        /// </summary>
        public DiallingRules(IConfigurationDataManager configDataMgr = null)
        {
            HasOutsideLinePrefix = false;
            HasCountryCode = false;
            HasAreaCode = false;
            HasE164AreaCode = false;
            HasExchangeCode = false;
            HasLongDistancePrefix = false;
            HasInternationalPrefix = false;
            HasExtensionLengths = false;
            HasNationalLengths = false;
            HasLocalCallPrefix = false;

            HasPatternMatch(configDataMgr);
        }

        /// <summary>
        /// Uses caller-supplied rule lists instead of the file; the flag is set true even if a list
        /// is empty or null, in which case GetTransformedString returns an empty string and callers
        /// fall back to the setting-based branches.
        /// </summary>
        public DiallingRules(List<PatternMatchRule> dialableRules, List<PatternMatchRule> normalizeRules)
        {
            HasOutsideLinePrefix = false;
            HasCountryCode = false;
            HasAreaCode = false;
            HasE164AreaCode = false;
            HasExchangeCode = false;
            HasLongDistancePrefix = false;
            HasInternationalPrefix = false;
            HasExtensionLengths = false;
            HasNationalLengths = false;
            HasLocalCallPrefix = false;
            hasPatternMatchRule = true;
            outgoingRules = dialableRules;
            incomingRules = normalizeRules;
        }

        /// <summary>
        /// A true result is cached, while a missing file, a read error or a file without valid
        /// rules leaves the flag false, so the next call tries again. Only the first non-null
        /// manager is remembered; later ones are ignored.
        /// </summary>
        public bool HasPatternMatch(IConfigurationDataManager configDataMgr = null)
        {
            if (!hasPatternMatchRule)
            {
                if (myConfigurationDataManager == null && configDataMgr != null)
                {
                    myConfigurationDataManager = configDataMgr;
                }

                if (myConfigurationDataManager != null)
                {
                    // The file name is joined to the data path with a backslash, the Windows
                    // directory separator.
                    String path = myConfigurationDataManager.OneXDataPath + "\\dialingRules.xml";
                    hasPatternMatchRule = ReadPatternRules(path);
                }
            }

            return hasPatternMatchRule;
        }

        /// <summary>
        /// True when no setting has a non-blank value; the E.164 area code is not checked because
        /// it only exists alongside an area code, and loaded regex rules do not count, so an
        /// instance with only rules still reports empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return !HasOutsideLinePrefix && 
                    !HasCountryCode && 
                    !HasAreaCode && 
                    !HasExchangeCode &&
                    !HasLongDistancePrefix && 
                    !HasInternationalPrefix && 
                    !HasExtensionLengths && 
                    !HasNationalLengths &&
                    !HasLocalCallPrefix &&
                    !hasUserEnableDialingRules;
            }
        }

        #region ToString
        /// <summary>
        /// Prints only settings whose property is non-null, so a setting assigned blank text still
        /// appears with an empty value; an empty instance prints the tag followed by IsEmpty.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(LOGTAG);
            if (IsEmpty)
            {
                sb.Append(" IsEmpty");
            }
            else
            {
                if (OutsideLinePrefix != null)
                    sb.Append(" Outsideline Prefix: " + outsideLinePrefix);
                if (CountryCode != null)
                    sb.Append(" Country Code: " + countryCode);
                if (AreaCode != null)
                    sb.Append(" Area Code: " + areaCode);
                if (ExchangeCode != null)
                    sb.Append(" Exchange Code: " + exchangeCode);
                if (InternationalPrefix != null)
                    sb.Append(" International Prefix: " + internationalPrefix);
                if (LongDistancePrefix != null)
                    sb.Append(" Long Distance Prefix: " + longDistancePrefix);
                if (ExtensionLengths != null)
                    sb.Append(" Extension Length List: " + extensionLengths);
                if (NationalLengths != null)
                    sb.Append(" National Number Length List: " + nationalLengths);
                if (LocalCallPrefix != null)
                    sb.Append(" Local Call Prefix: " + localCallPrefix);
                if (UserEnableDialingRules != null)
                    sb.Append(" User Enable Dialing Rules: " + userEnableDialingRules);
            }

            return sb.ToString();
        }
        #endregion

        #region Normalization
        /// <summary>
        /// Produces the canonical form. Both directions run the incoming rules, on a number that
        /// for outgoing calls has already been made dialable; an empty result from the rules (no
        /// rules, no match or empty input) falls back to NumberToE164UsingSimpleRules1.
        /// </summary>
        public string NormalizeUri(string number, bool isIncoming)
        {
            string methodUsed = " using pattern match";
            string normalizedNumber = String.Empty;
            // This step runs the outgoing rules or the dialable fallback before the incoming
            // rules, so the number logged below for an outgoing call is the dialable form, not the
            // caller's input.
            if (!isIncoming)
                number = NormalizeToDialable(number);
            if (hasPatternMatchRule)
                normalizedNumber = NormalizeIncomingUsingPatternMatch(number);

            if (String.IsNullOrEmpty(normalizedNumber))
            {
                normalizedNumber = NumberToE164UsingSimpleRules1(number);
                methodUsed = " using default implementation";
                
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "DiallingRules: NormalizeUri: " + 
                (isIncoming == true ? "incoming" : "outgoing") + " number " + number + " to " + normalizedNumber + methodUsed);

            return normalizedNumber;
        }

        // Using simple rules which are deprecated 1.0.9.0
        private string NumberToE164UsingSimpleRules1(string cleanedNumber)
        {
            // Runs a cascade of branches in a fixed order; each later branch first checks that
            // e164Number is still empty, so the first one that fits decides. The traces below use
            // country code 44, area code 0123 (E.164 area code 123), exchange code 45, extension
            // length 4, national length 10, outside-line prefix 9, long-distance prefix 0 and
            // international prefix 00. Branches for numbers without the outside-line prefix come
            // first, then those that expect it, and finally the prefix is stripped.
            String e164Number = String.Empty;

            // If the input is already in E164 format, take it as is
            if (cleanedNumber.StartsWith(@"+", StringComparison.OrdinalIgnoreCase))
            {
                // A number beginning with '+' is returned unchanged, because every later branch
                // requires e164Number to be empty.
                e164Number = cleanedNumber;
            }
            else if (HasCountryCode && HasAreaCode && HasExchangeCode && HasExtensionLengths && ExtensionLengthList.Contains(cleanedNumber.Length))
            {
                // An extension-length number is expanded with the home area and exchange codes,
                // unless it starts with the outside-line prefix or '*'.
                if ((HasOutsideLinePrefix && !cleanedNumber.StartsWith(OutsideLinePrefix, StringComparison.OrdinalIgnoreCase)) || !HasOutsideLinePrefix)
                {
                    if (!cleanedNumber.StartsWith(@"*", StringComparison.OrdinalIgnoreCase))
                    {
                        if (HasNationalLengths)
                        {
                            // The home area and exchange codes are the digits an extension is
                            // missing; with the sample settings this is 012345, six digits.
                            String SameHomeExchangeNumber = AreaCode + ExchangeCode;
                            // National lengths are tried longest first, and the first length that
                            // fits ends the loop.
                            foreach (int NationalLength in Enumerable.Reverse(this.NationalLengthList))
                            {
                                // OverHang is how many digits the number repeats from the end of
                                // the home prefix. With national length 10, "6789" gives 6+4-10 =
                                // 0 and becomes +44123456789; with national length 9, "5678" gives
                                // 1, its leading 5 matches the trailing 5 of 012345, and it
                                // becomes +4412345678.
                                int OverHang = SameHomeExchangeNumber.Length + cleanedNumber.Length - NationalLength;
                                if (OverHang == 0)
                                {
                                    e164Number = @"+" + CountryCode + (this.HasE164AreaCode ? this.e164AreaCode : this.AreaCode) + ExchangeCode + cleanedNumber;
                                    break;
                                }
                                else if (OverHang > 0 && OverHang <= SameHomeExchangeNumber.Length
                                    && OverHang <= cleanedNumber.Length
                                    && (SameHomeExchangeNumber.Substring(SameHomeExchangeNumber.Length - OverHang) == cleanedNumber.Substring(0, OverHang)))
                                {
                                    e164Number = @"+" + CountryCode + (this.HasE164AreaCode ? this.e164AreaCode : this.AreaCode) + ExchangeCode + cleanedNumber.Substring(OverHang);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Without national lengths there is nothing to measure the fit
                            // against, so the home area and exchange codes are simply prepended.
                            e164Number = @"+" + CountryCode + (this.HasE164AreaCode ? this.e164AreaCode : this.AreaCode) + ExchangeCode + cleanedNumber;
                        }
                    }
                }
            }

            if (String.IsNullOrEmpty(e164Number))
            {
                // A subscriber number that becomes national length once the area code is added,
                // and that starts with neither the international prefix, the long-distance prefix
                // nor '*': "567890" gives 4+6 = 10 and becomes +44123567890.
                if (HasCountryCode && HasNationalLengths && HasAreaCode && HasInternationalPrefix && HasLongDistancePrefix
                    && this.NationalLengthList.Contains(this.AreaCode.Length + cleanedNumber.Length)
                    && !cleanedNumber.StartsWith(this.internationalPrefix, StringComparison.OrdinalIgnoreCase) && !cleanedNumber.StartsWith(this.longDistancePrefix, StringComparison.OrdinalIgnoreCase) && !cleanedNumber.StartsWith(@"*", StringComparison.OrdinalIgnoreCase))
                {
                    e164Number = "+" + this.CountryCode + (this.HasE164AreaCode ? this.e164AreaCode : this.AreaCode) + cleanedNumber;
                }
                else if (String.IsNullOrEmpty(e164Number) && HasCountryCode && HasNationalLengths && HasInternationalPrefix && HasLongDistancePrefix
                    && NationalLengthList.Contains(cleanedNumber.Length - (this.HasE164AreaCode ? 0 : this.longDistancePrefix.Length)) && !cleanedNumber.StartsWith(internationalPrefix, StringComparison.OrdinalIgnoreCase) && cleanedNumber.StartsWith(longDistancePrefix, StringComparison.OrdinalIgnoreCase)
                    && (cleanedNumber.Length > longDistancePrefix.Length))
                {
                    // Reached for a number starting with the long-distance prefix whose length,
                    // less that prefix when the area code has no leading 0, is a national length;
                    // the prefix is swapped for the country code, so "0123567890" becomes
                    // +44123567890.
                    e164Number = "+" + CountryCode + cleanedNumber.Substring(longDistancePrefix.Length);
                }
                else if (String.IsNullOrEmpty(e164Number) && (this.HasInternationalPrefix && cleanedNumber.StartsWith(this.internationalPrefix, StringComparison.OrdinalIgnoreCase))
                    && !NationalLengthList.Contains(cleanedNumber.Length - ((this.HasE164AreaCode || !this.HasLongDistancePrefix) ? 0 : this.longDistancePrefix.Length) - (this.HasOutsideLinePrefix ? this.OutsideLinePrefix.Length : 0))
                    && cleanedNumber.Length > internationalPrefix.Length)
                {
                    // An international-prefix number is read as carrying its own country code,
                    // unless its length is a national length after removing the outside-line
                    // prefix length (and the long-distance prefix length when the area code has no
                    // leading 0): "0033123456789" gives 13-0-1 = 12, not 10, and becomes
                    // +33123456789.
                    e164Number = "+" + cleanedNumber.Substring(internationalPrefix.Length);
                }
                else if (String.IsNullOrEmpty(e164Number) && HasCountryCode && HasNationalLengths && HasInternationalPrefix && HasLongDistancePrefix
                    && this.NationalLengthList.Contains(cleanedNumber.Length)
                    && !cleanedNumber.StartsWith(this.internationalPrefix, StringComparison.OrdinalIgnoreCase) && !cleanedNumber.StartsWith(@"*", StringComparison.OrdinalIgnoreCase))
                {
                    // A number already of national length that starts with neither the
                    // international prefix nor '*' gets only the country code: "1234567890"
                    // becomes +441234567890, while with the sample settings "0123567890" was
                    // already taken by the long-distance branch.
                    e164Number = "+" + this.CountryCode + cleanedNumber;
                }
                else if (String.IsNullOrEmpty(e164Number) && HasNationalLengths && cleanedNumber.Length > this.NationalLengthList.Last() && HasOutsideLinePrefix
                    && !cleanedNumber.StartsWith(this.OutsideLinePrefix, StringComparison.OrdinalIgnoreCase) && !cleanedNumber.StartsWith(@"*", StringComparison.OrdinalIgnoreCase))
                {
                    // A number longer than the longest national length that starts with neither
                    // the outside-line prefix nor '*' is read as international without a prefix:
                    // "33123456789" becomes +33123456789. This branch only applies when an
                    // outside-line prefix is configured.
                    e164Number = "+" + cleanedNumber;
                }
                else if (String.IsNullOrEmpty(e164Number) && HasCountryCode && HasAreaCode && HasExchangeCode && HasExtensionLengths
                    && cleanedNumber.Length > this.ExtensionLengthList.Last() && HasNationalLengths && cleanedNumber.Length < this.NationalLengthList.Last() - this.AreaCode.Length)
                {
                    // Covers numbers longer than the longest extension but shorter than a local
                    // number (longest national length less the area code), which may share leading
                    // digits with the exchange code: with the sample settings only 5-digit numbers
                    // qualify, and "51234" has OverHang 6+5-10 = 1, its 5 matching the end of
                    // 012345, giving +44123451234.
                    if ((HasOutsideLinePrefix && !cleanedNumber.StartsWith(OutsideLinePrefix, StringComparison.OrdinalIgnoreCase)) || !HasOutsideLinePrefix)
                    {
                        String SameHomeExchangeNumber = AreaCode + ExchangeCode;
                        foreach (int NationalLength in Enumerable.Reverse(this.NationalLengthList))
                        {
                            int OverHang = SameHomeExchangeNumber.Length + cleanedNumber.Length - NationalLength;
                            if (OverHang > 0 && OverHang <= SameHomeExchangeNumber.Length && OverHang <= cleanedNumber.Length
                                && (SameHomeExchangeNumber.Substring(SameHomeExchangeNumber.Length - OverHang) == cleanedNumber.Substring(0, OverHang)))
                            {
                                e164Number = @"+" + CountryCode + (this.HasE164AreaCode ? this.e164AreaCode : this.AreaCode) + ExchangeCode + cleanedNumber.Substring(OverHang);
                                break;
                            }
                        }
                    }
                }

                // A separate if, not part of the chain above, for numbers between local length and
                // the longest national length that overlap the end of the area code: "3567890" is
                // 7 digits, OverHang 4+7-10 = 1, its 3 matches the last digit of 0123, and it
                // becomes +44123567890.
                if (String.IsNullOrEmpty(e164Number) && HasCountryCode && HasAreaCode && HasNationalLengths && cleanedNumber.Length < this.NationalLengthList.Last()
                    && cleanedNumber.Length > this.NationalLengthList.Last() - this.AreaCode.Length)
                {
                    if ((HasOutsideLinePrefix && !cleanedNumber.StartsWith(OutsideLinePrefix, StringComparison.OrdinalIgnoreCase)) || !HasOutsideLinePrefix)
                    {
                        foreach (int NationalLength in Enumerable.Reverse(this.NationalLengthList))
                        {
                            int OverHang = AreaCode.Length + cleanedNumber.Length - NationalLength;
                            if (OverHang > 0 && OverHang <= AreaCode.Length && OverHang <= cleanedNumber.Length
                                && (AreaCode.Substring(AreaCode.Length - OverHang) == cleanedNumber.Substring(0, OverHang)))
                            {
                                e164Number = @"+" + CountryCode + (this.HasE164AreaCode ? this.e164AreaCode : this.AreaCode) + cleanedNumber.Substring(OverHang);
                                break;
                            }
                        }
                    }
                }

                // From here the same cases repeat for numbers carrying the outside-line prefix,
                // which is measured and stripped before building the result: "9567890" gives 4+7-1
                // = 10 and becomes +44123567890. Numbers where the outside-line prefix is followed
                // by the international or long-distance prefix are left to the next branches.
                if (String.IsNullOrEmpty(e164Number) && HasOutsideLinePrefix && HasCountryCode && HasNationalLengths && HasAreaCode && HasInternationalPrefix && HasLongDistancePrefix
                    && this.NationalLengthList.Contains(this.AreaCode.Length + cleanedNumber.Length - this.OutsideLinePrefix.Length)
                    && !cleanedNumber.StartsWith(this.OutsideLinePrefix + this.internationalPrefix, StringComparison.OrdinalIgnoreCase) && !cleanedNumber.StartsWith(this.OutsideLinePrefix + this.longDistancePrefix, StringComparison.OrdinalIgnoreCase)
                    && cleanedNumber.StartsWith(this.OutsideLinePrefix, StringComparison.OrdinalIgnoreCase))
                {
                    e164Number = "+" + this.CountryCode + (this.HasE164AreaCode ? this.e164AreaCode : this.AreaCode) + cleanedNumber.Substring(OutsideLinePrefix.Length);
                }
                else if (String.IsNullOrEmpty(e164Number) && HasOutsideLinePrefix && HasCountryCode && HasNationalLengths && HasInternationalPrefix && HasLongDistancePrefix
                    && NationalLengthList.Contains(cleanedNumber.Length - (this.HasE164AreaCode ? 0 : this.longDistancePrefix.Length) - this.OutsideLinePrefix.Length)
                    && !cleanedNumber.StartsWith(this.OutsideLinePrefix + this.internationalPrefix, StringComparison.OrdinalIgnoreCase) && cleanedNumber.StartsWith(this.OutsideLinePrefix + this.longDistancePrefix, StringComparison.OrdinalIgnoreCase)
                    && (cleanedNumber.Length > this.OutsideLinePrefix.Length + longDistancePrefix.Length))
                {
                    // Outside-line plus long-distance prefix: "90123567890" keeps 11-0-1 = 10
                    // digits, so both prefixes are replaced by the country code, giving
                    // +44123567890.
                    e164Number = "+" + CountryCode + cleanedNumber.Substring(this.OutsideLinePrefix.Length + longDistancePrefix.Length);
                }
                else if (String.IsNullOrEmpty(e164Number) && HasOutsideLinePrefix && HasInternationalPrefix && cleanedNumber.StartsWith(this.OutsideLinePrefix + this.internationalPrefix, StringComparison.OrdinalIgnoreCase)
                    && cleanedNumber.Length > this.OutsideLinePrefix.Length + internationalPrefix.Length)
                {
                    // Outside-line plus international prefix: both are dropped and '+' added, so
                    // "90033123456789" becomes +33123456789.
                    e164Number = "+" + cleanedNumber.Substring(this.OutsideLinePrefix.Length + internationalPrefix.Length);
                }
                else if (String.IsNullOrEmpty(e164Number) && HasOutsideLinePrefix && HasCountryCode && HasNationalLengths && HasInternationalPrefix && HasLongDistancePrefix
                        && this.NationalLengthList.Contains(cleanedNumber.Length - this.OutsideLinePrefix.Length)
                        && !cleanedNumber.StartsWith(this.OutsideLinePrefix + this.internationalPrefix, StringComparison.OrdinalIgnoreCase) 
                        && cleanedNumber.StartsWith(this.OutsideLinePrefix))
                {
                    // Outside-line prefix followed by a full national number not starting with the
                    // international prefix: "91234567890" leaves 10 digits and becomes
                    // +441234567890.
                    e164Number = "+" + CountryCode + cleanedNumber.Substring(this.OutsideLinePrefix.Length);
                }
                else if (String.IsNullOrEmpty(e164Number) && HasNationalLengths && cleanedNumber.Length > this.NationalLengthList.Last() && HasOutsideLinePrefix
                    && cleanedNumber.StartsWith(this.OutsideLinePrefix, StringComparison.OrdinalIgnoreCase))
                {
                    // When the country code itself begins with the outside-line prefix, the
                    // leading digits are taken as the country code and kept; otherwise the prefix
                    // is swapped for '+', so with the sample settings "933123456789" becomes
                    // +33123456789.
                    if (this.CountryCode.StartsWith(this.OutsideLinePrefix, StringComparison.OrdinalIgnoreCase))
                    {
                        e164Number = "+" + cleanedNumber.ToString();    // already canonical, prefix CountryCode with "+"
                    }
                    else
                    {
                        e164Number = "+" + cleanedNumber.Substring(this.OutsideLinePrefix.Length);    // prefix with "+" instead of OutsideLinePrefix 
                    }
                }
                else if (String.IsNullOrEmpty(e164Number) && HasCountryCode && HasAreaCode && HasExchangeCode && HasOutsideLinePrefix
                    && cleanedNumber.StartsWith(this.OutsideLinePrefix, StringComparison.OrdinalIgnoreCase) && cleanedNumber.Length > this.OutsideLinePrefix.Length
                    && HasExtensionLengths && (cleanedNumber.Length - this.OutsideLinePrefix.Length > this.ExtensionLengthList.Last())
                    && HasNationalLengths && cleanedNumber.Length - this.OutsideLinePrefix.Length < this.NationalLengthList.Last() - this.AreaCode.Length)
                {
                    // The extension-overlap case again, with the outside-line prefix skipped both
                    // in the arithmetic and in the comparison: "951234" has 5 digits after the
                    // prefix, OverHang 6+6-1-10 = 1, and the 5 at index 1 matches, giving
                    // +44123451234.
                    String SameHomeExchangeNumber = AreaCode + ExchangeCode;
                    foreach (int NationalLength in Enumerable.Reverse(this.NationalLengthList))
                    {
                        int OverHang = SameHomeExchangeNumber.Length + cleanedNumber.Length - this.OutsideLinePrefix.Length - NationalLength;
                        if (OverHang > 0 && OverHang <= SameHomeExchangeNumber.Length && OverHang <= cleanedNumber.Length - this.OutsideLinePrefix.Length
                            && (SameHomeExchangeNumber.Substring(SameHomeExchangeNumber.Length - OverHang) == cleanedNumber.Substring(this.OutsideLinePrefix.Length, OverHang)))
                        {
                            e164Number = @"+" + CountryCode + (this.HasE164AreaCode ? this.e164AreaCode : this.AreaCode) + ExchangeCode + cleanedNumber.Substring(OverHang + this.OutsideLinePrefix.Length);
                            break;
                        }
                    }
                }

                if (String.IsNullOrEmpty(e164Number) && HasCountryCode && HasAreaCode && HasNationalLengths && HasOutsideLinePrefix
                    && cleanedNumber.StartsWith(this.OutsideLinePrefix, StringComparison.OrdinalIgnoreCase) && cleanedNumber.Length > this.OutsideLinePrefix.Length
                    && cleanedNumber.Length - this.OutsideLinePrefix.Length < this.NationalLengthList.Last() && cleanedNumber.Length - this.OutsideLinePrefix.Length > this.NationalLengthList.Last() - this.AreaCode.Length)
                {
                    // The area-code overlap case after the outside-line prefix: "93567890" has 7
                    // digits after it, OverHang 4+8-1-10 = 1, its 3 matches the end of 0123, and
                    // the result is +44123567890.
                    foreach (int NationalLength in Enumerable.Reverse(this.NationalLengthList))
                    {
                        int OverHang = AreaCode.Length + cleanedNumber.Length - this.OutsideLinePrefix.Length - NationalLength;
                        if (OverHang > 0 && OverHang <= AreaCode.Length && OverHang <= cleanedNumber.Length - this.OutsideLinePrefix.Length
                            && (AreaCode.Substring(AreaCode.Length - OverHang) == cleanedNumber.Substring(this.OutsideLinePrefix.Length, OverHang)))
                        {
                            e164Number = @"+" + CountryCode + (this.HasE164AreaCode ? this.e164AreaCode : this.AreaCode) + cleanedNumber.Substring(OverHang + this.OutsideLinePrefix.Length);
                            break;
                        }
                    }
                }

                // Last resort: a number still unconverted that starts with the outside-line prefix
                // loses only that prefix and gets no '+', so "912" becomes 12.
                if (String.IsNullOrEmpty(e164Number) && HasOutsideLinePrefix && cleanedNumber.StartsWith(this.OutsideLinePrefix, StringComparison.OrdinalIgnoreCase) && cleanedNumber.Length > this.OutsideLinePrefix.Length)
                {
                    e164Number = cleanedNumber.Substring(this.OutsideLinePrefix.Length);
                }
                else if (String.IsNullOrEmpty(e164Number))
                {
                    // Insufficient information to convert OneX number into E164. Leave number as is
                    e164Number = cleanedNumber;
                }
            }
            return e164Number;
        }
        #endregion
        #region DIALABLE
        /// <summary>
        /// Uses the outgoing regex rules when loaded and falls back to the settings when they give
        /// an empty result; an empty input passes through both paths unchanged.
        /// </summary>
        public string NormalizeToDialable(string number)
        {
            string methodUsed = " using pattern match";
            string normalizedNumber = String.Empty;
            if (hasPatternMatchRule)
                normalizedNumber = NormalizeOutgoingUsingPatternMatch(number);

            if (String.IsNullOrEmpty(normalizedNumber))
            {
                normalizedNumber = NumberToDialableUsingSimpleRules(number);
                methodUsed = " using default implementation";
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "DiallingRules: NormalizeToDialable: " + number + " to " + normalizedNumber + methodUsed);
            return normalizedNumber;
        }

        // Using simple rules which are deprecated 1.0.9.0
        private string NumberToDialableUsingSimpleRules(string cleanedNumber)
        {
            // An empty string is returned as is before the first character is indexed below.
            if (cleanedNumber.Length == 0)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: MakeDialable - input string is empty");
                return cleanedNumber;
            }

            string dialableNum = String.Empty;

            // A leading '+' marks a canonical number: it is removed and the rest handled as
            // international; any other number is treated as national or local.
            if (cleanedNumber[0] == '+')
            {
                dialableNum = DialableInternationalNum(cleanedNumber.Substring(1));
            }
            else
            {
                dialableNum = DialableNationalNum(cleanedNumber);
            }

            return dialableNum;
        }

        /// <summary>
        /// Handles numbers that arrive with a plus (own country code removed) or that are longer
        /// than the longest national length. Each national length is tried in ascending order:
        /// without a plus, numbers already carrying outside-line plus long-distance, long-distance
        /// only, or outside-line only prefixes of the right total length are accepted; an exact
        /// national length goes to ProcessNationalNumber; with a plus and an area code starting
        /// with 0, a number one digit short that lacks a leading 0 gets one.
        /// </summary>
        private string DialableNationalNumPlus(string sNumber, int nNumberLen, bool bHasPlus)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: DialableNationalNumPlus input number " + sNumber + " len=" +
                 nNumberLen);
            if (HasNationalLengths)
            {
                for (int i = 0; i < nationalLengthList.Count; i++)
                {
                    if (!bHasPlus && HasOutsideLinePrefix && HasLongDistancePrefix)
                    {
                        // Sample settings: "90123567890" is 11 digits, so the 12-digit check
                        // fails, the long-distance check fails because it starts with 9, and the
                        // outside-line check (1+10 = 11) returns it unchanged; "01235678901"
                        // matches the long-distance check and becomes 901235678901.
                        int nLen = OutsideLinePrefix.Length + LongDistancePrefix.Length + nationalLengthList[i];
                        if (nNumberLen == nLen && sNumber.Substring(0, OutsideLinePrefix.Length + LongDistancePrefix.Length) == OutsideLinePrefix + LongDistancePrefix)
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: DialableNationalNumPlus has ARS + NDD return number as is " + sNumber);
                            return sNumber;
                        }

                        nLen = LongDistancePrefix.Length + nationalLengthList[i];
                        if (nNumberLen == nLen && sNumber.Substring(0, LongDistancePrefix.Length) == LongDistancePrefix)
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: DialableNationalNumPlus has NDD return number as is ARS + " + sNumber);
                            return OutsideLinePrefix + sNumber;
                        }

                        nLen = OutsideLinePrefix.Length + nationalLengthList[i];
                        if (nNumberLen == nLen && sNumber.Substring(0, OutsideLinePrefix.Length) == OutsideLinePrefix)
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: DialableNationalNumPlus has ARS return number as is " + sNumber);
                            return sNumber;
                        }
                    }
                    if (nNumberLen == nationalLengthList[i])
                    {
                        return ProcessNationalNumber(sNumber);
                    }

                    // Restores the 0 the E.164 form drops: with a plus and area code 0123,
                    // "123567890" (9 digits, one short of 10) becomes 0123567890 before
                    // ProcessNationalNumber.
                    if (bHasPlus && areaCodeWithZero && nNumberLen + 1 == nationalLengthList[i] && sNumber[0] != '0')
                    {
                        string sNum0 = @"0" + sNumber; // national numbers processing checks for a leading 0 anyway.
                        return ProcessNationalNumber(sNum0);
                    }
                }
            }

            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: DialableNationalNumPlus return number + ARS");
            // Concatenating a null OutsideLinePrefix adds nothing, so without that setting the
            // number comes back unchanged.
            return OutsideLinePrefix + sNumber;
        }

        /// <summary>
        /// Returns the area code length when the number starts with the area code and is longer
        /// than it, else 0, so the result is both a test and the split point: "0123567890" gives 4.
        /// </summary>
        private int CheckLocalCall(String sNumber, int nLen)
        {
            if (HasAreaCode)
            {
                int nAreaCodeLen = AreaCode.Length;
                if (nLen > nAreaCodeLen && sNumber.Substring(0, nAreaCodeLen) == AreaCode)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, @"DiallingRules: CheckLocalCall: " + sNumber +
                        @" matches area code " + AreaCode);
                    return nAreaCodeLen;
                }
            }
            return 0;
        }

        /// <summary>
        /// Length-only test: true when the area code plus nLen digits make the given national
        /// length, such as 4 + 6 = 10, meaning the number looks like a local subscriber number.
        /// </summary>
        private bool CheckLocalCall(int nLen, int nationalNumberLen)
        {
            if (HasAreaCode)
            {
                int nAreaCodeLen = AreaCode.Length;
                if (nAreaCodeLen + nLen == nationalNumberLen)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A local number counts as an extension only if it begins with the exchange code and has
        /// more digits than the code. If its digit count equals the shortest extension length it is
        /// returned whole; otherwise the exchange code is dropped when the remaining count is an
        /// extension length. With exchange code 45 and length 4, "4567" stays 4567, "456789" gives
        /// 6789 and "4512345" gives an empty string, which callers read as no extension.
        /// </summary>
        private string CheckExtension(String sNumber, String sOrigNumber)
        {
            String res = String.Empty;

            int nLen = CountDigits(sNumber);

            if (HasExchangeCode && HasExtensionLengths && nLen > ExchangeCode.Length
                && (sNumber.Substring(0, ExchangeCode.Length) == ExchangeCode))
            {
                int nCnt = 0;
                if (nLen == ExtensionLengthList[0])
                {
                    return sNumber;
                }
                else
                {
                    nCnt = nLen - ExchangeCode.Length;
                    for (int i = 0; i < extensionLengthList.Count; i++)
                    {
                        if (nCnt == extensionLengthList[i])
                        {
                            return sNumber.Substring(ExchangeCode.Length);
                        }
                    }
                    return String.Empty;
                }
            }
            return res;
        }

        /// <summary>
        /// Turns a national-length number into a dialable one. A number starting with the area code
        /// is cut to its local part, which is either returned as an extension or dialled through
        /// the outside line; other numbers get outside-line and long-distance prefixes by the
        /// branches below, and if none applies the number is returned unchanged.
        /// </summary>
        private string ProcessNationalNumber(String sNumber)
        {
            String sDialable = sNumber;

            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: ProcessNationalNumber sNumber=" + sNumber);
            int nLen = sNumber.Length;
            int nAreaCode;

            if (HasAreaCode && (nAreaCode = CheckLocalCall(sNumber, nLen)) > 0)
            {
                // Sample settings: "0123456789" gives local part 456789, which CheckExtension
                // reduces to 6789; "0123567890" gives 567890, which is no extension, so the result
                // is 9567890.
                String sLocal = sNumber.Substring(nAreaCode);
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: processNationalNumber: sLocalNumber: " + sLocal);
                String sExt = CheckExtension(sLocal, sNumber);
                if (sExt.Length > 0)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "processNationalNumber: local extension: " + sExt);
                    return sExt;
                }
                else
                {
                    // Canonicalise...
                    if (HasLocalCallPrefix && HasOutsideLinePrefix)
                    {
                        // We're actually simulating the numberto dialable number here, so adding a wrong OutsideLinePrefix won't use be email or calendar, that's why it caused a bug.
                        // To be noted that PBX who have a LocalCallPrefix are working with both anyway.
                        sDialable = OutsideLinePrefix + sNumber;
                    }
                    else
                    {
                        // Without a local call prefix, the area code is dropped and only the local
                        // part is dialled through the outside line.
                        sDialable = OutsideLinePrefix + sLocal;
                    }
                }
            }
            else if (areaCodeWithZero && HasOutsideLinePrefix)
            {
                // 081305 convert number with trailing 0 to outsideline + NDD + number
                // E.g. "096654321" became "+44096654321" or "986654321" in OneX logs, this caused failure to make calls or send emails.
                if (LongDistancePrefix == "0" && sNumber[0] == '0')
                {
                    // If the LongDistancePrefix is 0 (in UK) and the number is a national number which already contains the 0 (like 086654321)
                    // Then it doesn't need to be prefixed with an LogicalLongDistanceDialingCode (0).
                    sDialable = OutsideLinePrefix + sNumber;
                }
                else
                {
                    // Otherwise both prefixes are added, so with area code 0123 and long-distance
                    // prefix 0, "987654321" becomes 90987654321.
                    sDialable = OutsideLinePrefix + LongDistancePrefix + sNumber;
                }
            }
            else if (HasLongDistancePrefix)
            {
                // Reached when the area code has no leading 0 or no outside-line prefix is set; a
                // null outside-line prefix adds nothing here.
                sDialable = OutsideLinePrefix + LongDistancePrefix + sNumber;
            }
            
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: ProcessNationalNum returning " + sDialable);
            return sDialable;
        }

        /// <summary>
        /// Receives the number after its '+'. When it begins with the configured country code and
        /// is longer than it, the country code is removed, a 0 is put back if the area code starts
        /// with 0, and national handling runs with bHasPlus set; otherwise the outside-line and
        /// international prefixes are added. Sample settings: "44123567890" becomes 0123567890 and
        /// ends as 9567890, while "33123456789" becomes 90033123456789.
        /// </summary>
        private string DialableInternationalNum(String sNumber)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: DialableInternationalNum entered " + sNumber);
            String res;
            String sNum = String.Empty;

            if (HasCountryCode && sNumber.Length > CountryCode.Length)
            {
                sNum = sNumber.Substring(0, CountryCode.Length);
            }

            if (HasCountryCode && sNum == CountryCode)
            {
                String restOfNumber = sNumber.Substring(CountryCode.Length);
                // The first remaining digit is checked so an existing 0 is not doubled.
                if (areaCodeWithZero && restOfNumber[0] != '0')
                {
                    restOfNumber = @"0" + restOfNumber;
                }
                res = DialableNationalNum(restOfNumber, true);
            }
            else
            {
                res = OutsideLinePrefix + InternationalPrefix + sNumber;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: DialableInternationalNum return " + res);
            return res;
        }

        /// <summary>
        /// With a single extension length, any shorter number also counts as an extension; with
        /// several lengths only an exact match does. Lengths [4]: 2 digits is an extension; lengths
        /// [3,5]: 4 digits is not. A zero or negative length never is.
        /// </summary>
        private bool IsInternalExtension(String sNumber, int nLen)
        {
            if (nLen <= 0)
                return false;
            if (HasExtensionLengths)
            {
                if (extensionLengthList.Count == 1 && nLen <= extensionLengthList[0])
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: IsInternalExtension: internal PBX extension: " + sNumber);
                    return true;
                }

                for (int i = 0; i < extensionLengthList.Count; i++)
                {
                    if (nLen == extensionLengthList[i])
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: IsInternalExtension: internal PBX extension: "
                            + sNumber + " (len= " + nLen + ")");
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Main path for numbers without '+', and for the national part of '+' numbers when
        /// bHasPlus is set. Order matters: extensions are returned untouched first, then plus or
        /// over-long numbers go to DialableNationalNumPlus, then the local call prefix check, then
        /// a pass over national lengths as given, then a pass that strips a long-distance prefix,
        /// and finally a default.
        /// </summary>
        private string DialableNationalNum(String sInputNumber, bool bHasPlus = false)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: DialableNationalNum: input number " + sInputNumber);
            String res = sInputNumber;
            bool bLongDistancePrefixMatch = false;

            String sNumber = sInputNumber;
            // nLen counts digits, '*' and a leading '+' only, so spaces or dashes do not change
            // which length rules match.
            int nLen = CountDigits(sNumber);

            // First check for internal extension numbers
            if (!bHasPlus && IsInternalExtension(sNumber, nLen))
            {
                return sNumber;         // no mods for extensions
            }

            if (HasNationalLengths)
            {
                // The longest national length is Last() because the setter sorts the list
                // ascending.
                if (bHasPlus || nLen > nationalLengthList.Last())
                {
                    return DialableNationalNumPlus(sNumber, nLen, bHasPlus);
                }
            }

            // -------------------------------------------------------------------
            // Is this number a local call?
            // If the local call prefix is set then check using that
            // Otherwise it is handled in the loop below
            // -------------------------------------------------------------------
            if (HasLocalCallPrefix && CheckLocalCall(sNumber, nLen) > 0)
            {
                // With a local call prefix set, a number starting with the area code goes straight
                // to ProcessNationalNumber, which, when the outside-line prefix is also set,
                // prepends it to the whole number.
                return ProcessNationalNumber(sNumber);
            }

            if (HasNationalLengths)
            {
                        // First pass over national lengths in ascending order. Sample settings:
                        // "567890" is not 10 digits, but 4 + 6 = 10 makes it local; it does not
                        // start with exchange code 45, so the result is 9567890.
                        for (int i = 0; i < nationalLengthList.Count; i++)
                        {
                            if (nLen == nationalLengthList[i])
                            {
                                // will have to modify it to add outside line and/or NDD prefixes
                                if (!HasAreaCode && HasOutsideLinePrefix && HasLongDistancePrefix)
                                {
                                    // Without an area code no local case can be detected, so every
                                    // national-length number is dialled as a long-distance call.
                                    res = OutsideLinePrefix + LongDistancePrefix + sNumber;
                                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: DialableNationalNum - no area code returning " + res);
                                    return res;
                                }

                                // seems to be working - check for the local number, etc.
                                return ProcessNationalNumber(sNumber);
                            }
                            // No need to check for nationalLen if LocalCallPrefix is set
                            // We use LocalCallPrefix to indicate a local call
                            if (!HasLocalCallPrefix && HasAreaCode)
                            {
                                if (CheckLocalCall(nLen, nationalLengthList[i]))
                                {
                                    // Allow access to local extensions
                                    String sExt = CheckExtension(sNumber, sInputNumber);
                                    if (sExt.Length > 0)
                                        return sExt;

                                    res = OutsideLinePrefix + sNumber;
                                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: DialableNationalNum local call returning " + res);
                                    return res;
                                }
                            }
                            else
                                if (HasLocalCallPrefix)
                                {
                                    // Needs both prefixes; the local call prefix goes between the
                                    // outside-line prefix and the number.
                                    if (CheckLocalCall(nLen, nationalLengthList[i]) && HasOutsideLinePrefix && HasLocalCallPrefix)
                                    {
                                        // Convert from
                                        // 1704SDCC-extension to
                                        // 9+4-digit-local-call-prefix
                                        // 091704
                                        // This is done in order to allow dialling around the fact that with Galdevia Voicemail system
                                        // If you are calling from a SIP client then SDCCs may be enabled
                                        // But in that situation it is not possible to leave a voicemail
                                        // Because we cannot dial the number which will leave us a voicemail message
                                        res = OutsideLinePrefix + LocalCallPrefix + sNumber;
                                        ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: DialableNationalNum local call returning " + res);
                                        return res;
                                    }
                                }
                        }

                        // Second pass, for numbers with a long-distance prefix on top of a shorter
                        // national length. With national lengths 8 and 10, "012345678" (9 digits)
                        // fits neither first-pass rule, loses its 0 here to leave 8 digits, and
                        // ProcessNationalNumber turns 12345678 into 9012345678. Once stripped,
                        // sNumber and nLen stay shortened for the remaining iterations.
                        for (int i = 0; i < nationalLengthList.Count; i++)
                        {
                            if (HasLongDistancePrefix && nLen == nationalLengthList[i] + LongDistancePrefix.Length
                                && sNumber.Substring(0, LongDistancePrefix.Length) == LongDistancePrefix)
                            {
                                sNumber = sNumber.Substring(LongDistancePrefix.Length);
                                nLen -= LongDistancePrefix.Length;
                                bLongDistancePrefixMatch = true;
                            }

                            if (nLen == nationalLengthList[i])
                            {
                                // will have to modify it to add outside line and/or NDD prefixes
                                if (!HasAreaCode && HasOutsideLinePrefix && HasLongDistancePrefix)
                                {
                                    res = OutsideLinePrefix + LongDistancePrefix + sNumber;
                                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: DialableNationalNum - no area code returning " + res);
                                    return res;
                                }

                                // seems to be working - check for the local number, etc.
                                return ProcessNationalNumber(sNumber);
                            }
                            if (!HasLocalCallPrefix && HasAreaCode)
                            {
                                if (CheckLocalCall(nLen, nationalLengthList[i]))
                                {
                                    String sExt = CheckExtension(sNumber, sInputNumber);
                                    if (sExt.Length > 0)
                                        return sExt;
                                    // The outside-line prefix is added only when configured;
                                    // otherwise res still holds the original input.
                                    if (HasOutsideLinePrefix)
                                        res = OutsideLinePrefix + sNumber;
                                    ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: DialableNationalNum local call returning " + res);
                                    return res;
                                }
                            }
                        }
                    }
                // Fallback after both passes, and the only path when no national lengths are set:
                // a stripped long-distance number gets its prefix back behind the outside-line
                // prefix; otherwise an exchange-code extension is tried before simply prepending
                // the outside-line prefix.
                if (bLongDistancePrefixMatch && HasOutsideLinePrefix && HasLongDistancePrefix)
                {
                    res = OutsideLinePrefix + LongDistancePrefix + sNumber;
                }
                else
                {
                    res = CheckExtension(sNumber, sInputNumber);
                    if (res.Length == 0)
                        res = OutsideLinePrefix + sNumber;        // default
                }
                ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "DiallingRules: DialableNationalNum return " + res);
                return res;
}
        #endregion

        #region Properties
        /// <summary>
        /// Every string setting follows the same rule: null stores null and clears the flag, blank
        /// or whitespace-only text stores an empty string and clears the flag, and anything else is
        /// stored as given and sets the flag. Keeping null apart from empty lets Merge and
        /// ToDictionary tell an unset value from one set to blank.
        /// </summary>
        public string OutsideLinePrefix
        {
            get
            {
                return outsideLinePrefix;
            }
            set
            {
                if (value == null)
                {
                    outsideLinePrefix = null;
                    HasOutsideLinePrefix = false;
                }
                else if (String.IsNullOrEmpty(value) || value.Trim().Length == 0)
                {
                    outsideLinePrefix = String.Empty;
                    HasOutsideLinePrefix = false;
                }
                else
                {
                    outsideLinePrefix = value;
                    HasOutsideLinePrefix = true;
                }
            }
        }

        public string CountryCode
        {
            get
            {
                return countryCode;
            }
            set
            {
                if (value == null)
                {
                    countryCode = null;
                    HasCountryCode = false;
                }
                else if (String.IsNullOrEmpty(value) || value.Trim().Length == 0)
                {
                    countryCode = String.Empty;
                    HasCountryCode = false;
                }
                else
                {
                    countryCode = value;
                    HasCountryCode = true;
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this one also refreshes the E.164 area code and leading-zero
        /// flag through SetE164AreaCode, so they always follow the area code.
        /// </summary>
        public string AreaCode
        {
            get
            {
                return areaCode;
            }
            set
            {
                if (value == null)
                {
                    areaCode = null;
                    HasAreaCode = false;
                }
                else if (String.IsNullOrEmpty(value) || value.Trim().Length == 0)
                {
                    areaCode = String.Empty;
                    HasAreaCode = false;
                }
                else
                {
                    areaCode = value;
                    HasAreaCode = true;
                }
                SetE164AreaCode();
            }
        }

        /// <summary>
        /// Area code 0123 gives E.164 area code 123 and sets both flags; a lone 0, or a code
        /// without a leading 0 such as 123, leaves no E.164 area code, so the converters use the
        /// area code as it is.
        /// </summary>
        private void SetE164AreaCode()
        {
            if (HasAreaCode)
            {
                if ((areaCode.Length > 1) && areaCode.StartsWith("0", StringComparison.OrdinalIgnoreCase))
                {
                    e164AreaCode = areaCode.Substring(1);
                    HasE164AreaCode = true;
                    areaCodeWithZero = true;
                }
                else
                {
                    e164AreaCode = null;
                    HasE164AreaCode = false;
                    areaCodeWithZero = false;
                }
            }
            else
            {
                e164AreaCode = null;
                HasE164AreaCode = false;
                areaCodeWithZero = false;
            }
        }

        public string ExchangeCode
        {
            get
            {
                return exchangeCode;
            }
            set
            {
                if (value == null)
                {
                    exchangeCode = null;
                    HasExchangeCode = false;
                }
                else if (String.IsNullOrEmpty(value) || value.Trim().Length == 0)
                {
                    exchangeCode = String.Empty;
                    HasExchangeCode = false;
                }
                else
                {
                    exchangeCode = value;
                    HasExchangeCode = true;
                }
            }
        }

        public string LongDistancePrefix
        {
            get
            {
                return longDistancePrefix;
            }
            set
            {
                if (value == null)
                {
                    longDistancePrefix = null;
                    HasLongDistancePrefix = false;
                }
                else if (String.IsNullOrEmpty(value) || value.Trim().Length == 0)
                {
                    longDistancePrefix = String.Empty;
                    HasLongDistancePrefix = false;
                }
                else
                {
                    longDistancePrefix = value;
                    HasLongDistancePrefix = true;
                }
            }
        }

        public string InternationalPrefix
        {
            get
            {
                return internationalPrefix;
            }
            set
            {
                if (value == null)
                {
                    internationalPrefix = null;
                    HasInternationalPrefix = false;
                }
                else if (String.IsNullOrEmpty(value) || value.Trim().Length == 0)
                {
                    internationalPrefix = String.Empty;
                    HasInternationalPrefix = false;
                }
                else
                {
                    internationalPrefix = value;
                    HasInternationalPrefix = true;
                }
            }
        }

        /// <summary>
        /// Parses the text into a deduplicated, sorted list and stores a rebuilt canonical string
        /// rather than the input: "5; 3,5" gives list [3,5] and text 3,5. Pieces that are not
        /// integers are skipped; if none parse, the text becomes empty and the flag is cleared, and
        /// null stores null. The list is replaced on every assignment.
        /// </summary>
        public string ExtensionLengths
        {
            get
            {
                return extensionLengths;
            }
            set
            {
                extensionLengthList = new List<int>();
                Dictionary<int, int> availableLengths = new Dictionary<int, int>();

                if (!String.IsNullOrEmpty(value))
                {
                    int length;
                    foreach (string lenString in value.Split(delimiterChars))
                    {
                        if (int.TryParse(lenString, out length) && !availableLengths.ContainsKey(length))
                        {
                            availableLengths.Add(length, 0);
                        }
                    }
                }

                if (value == null)
                {
                    extensionLengths = null;
                    HasExtensionLengths = false;
                }
                else if (availableLengths.Count == 0)
                {
                    extensionLengths = String.Empty;
                    HasExtensionLengths = false;
                }
                else
                {
                    extensionLengthList = availableLengths.Keys.ToList();
                    extensionLengthList.Sort();
                    List<string> sList = new List<String>();
                    foreach (int length in extensionLengthList)
                    {
                        sList.Add(length.ToString());
                    }

                    extensionLengths = String.Join(",", sList.ToArray());
                    HasExtensionLengths = true;
                }
            }
        }

        /// <summary>
        /// The converters read this as sorted ascending: [0] or First() is the shortest length and
        /// Last() the longest; it is empty while no lengths are set.
        /// </summary>
        public List<int> ExtensionLengthList
        {
            get
            {
                return extensionLengthList;
            }
        }

        /// <summary>
        /// Compares with the shortest extension length: with lengths [3,5], 2 gives true and 4
        /// gives false. Without extension lengths the answer is always false.
        /// </summary>
        public bool LengthLessThanExtentionLength(int length)
        {
            bool lessThanExtentionLength = false;
            if (HasExtensionLengths)
            {
                lessThanExtentionLength = length < extensionLengthList.First();
            }

            return lessThanExtentionLength;
        }

        /// <summary>
        /// Runs the full dialable conversion first, so a national number that reduces to an
        /// extension is caught too: with area code 0123, exchange code 45 and extension length 4,
        /// "0123456789" becomes 6789 and is returned. Returns null for empty input, for results
        /// starting with the outside-line prefix, or when the result's length is not an extension
        /// length.
        /// </summary>
        public string MightBeExtention(string number)
        {
            string extension = null;

            if (!String.IsNullOrEmpty(number))
            {
                number = NormalizeToDialable(number);
                if ((HasOutsideLinePrefix && !number.StartsWith(OutsideLinePrefix, StringComparison.OrdinalIgnoreCase)) || !HasOutsideLinePrefix)
                {
                    if (HasExtensionLengths && ExtensionLengthList.Contains(number.Length))
                    {
                        extension = number;
                    }
                }
            }

            return extension;
        }

        /// <summary>
        /// Same parsing as ExtensionLengths; the converters take Last() of the resulting list as
        /// the longest national length, so the sorting matters for every over-length and
        /// under-length test.
        /// </summary>
        public string NationalLengths
        {
            get
            {
                return nationalLengths;
            }
            set
            {
                nationalLengthList = new List<int>();
                Dictionary<int, int> availableLengths = new Dictionary<int, int>();

                if (!String.IsNullOrEmpty(value))
                {
                    int length;
                    foreach (string lenString in value.Split(delimiterChars))
                    {
                        if (int.TryParse(lenString, out length) && !availableLengths.ContainsKey(length))
                        {
                            availableLengths.Add(length, 0);
                        }
                    }
                }

                if (value == null)
                {
                    nationalLengths = null;
                    HasNationalLengths = false;
                }
                else if (availableLengths.Count == 0)
                {
                    nationalLengths = String.Empty;
                    HasNationalLengths = false;
                }
                else
                {
                    nationalLengthList = availableLengths.Keys.ToList();
                    nationalLengthList.Sort();
                    List<string> sList = new List<String>();
                    foreach (int length in nationalLengthList)
                    {
                        sList.Add(length.ToString());
                    }

                    nationalLengths = String.Join(",", sList.ToArray());
                    HasNationalLengths = true;
                }
            }
        }

        public List<int> NationalLengthList
        {
            get
            {
                return nationalLengthList;
            }
        }

        /// <summary>
        /// When set, DialableNationalNum detects local calls by the area code at the start of the
        /// number instead of by length, and ProcessNationalNumber keeps the whole number behind the
        /// outside-line prefix when that prefix is also set.
        /// </summary>
        public string LocalCallPrefix
        {
            get
            {
                return localCallPrefix;
            }
            set
            {
                if (value == null)
                {
                    localCallPrefix = null;
                    HasLocalCallPrefix = false;
                }
                else if (String.IsNullOrEmpty(value) || value.Trim().Length == 0)
                {
                    localCallPrefix = String.Empty;
                    HasLocalCallPrefix = false;
                }
                else
                {
                    localCallPrefix = value;
                    HasLocalCallPrefix = true;
                }
            }
        }

        /// <summary>
        /// Stored like the other settings but read only by IsEmpty, ToString and Merge; the
        /// conversions, Equals, GetHashCode and ToDictionary ignore it.
        /// </summary>
        public string UserEnableDialingRules
        {
            get
            {
                return userEnableDialingRules;
            }
            set
            {
                if (value == null)
                {
                    userEnableDialingRules = null;
                    hasUserEnableDialingRules = false;
                }
                else if (String.IsNullOrEmpty(value) || value.Trim().Length == 0)
                {
                    userEnableDialingRules = String.Empty;
                    hasUserEnableDialingRules = false;
                }
                else
                {
                    userEnableDialingRules = value;
                    hasUserEnableDialingRules = true;
                }
            }
        }
        #endregion Properties

        #region Merge
        /// <summary>
        /// Copies every non-null setting from updatedRules through the setters, so flags and the
        /// E.164 area code are recomputed. A setting that is blank in the update clears it here,
        /// while a null one leaves it as is; regex rules are not merged.
        /// </summary>
        public void Merge(DiallingRules updatedRules)
        {
            if (updatedRules.OutsideLinePrefix != null)
                OutsideLinePrefix = updatedRules.OutsideLinePrefix;
            if (updatedRules.CountryCode != null)
                CountryCode = updatedRules.CountryCode;
            if (updatedRules.AreaCode != null)
                AreaCode = updatedRules.AreaCode;
            if (updatedRules.ExchangeCode != null)
                ExchangeCode = updatedRules.ExchangeCode;
            if (updatedRules.InternationalPrefix != null)
                InternationalPrefix = updatedRules.InternationalPrefix;
            if (updatedRules.LongDistancePrefix != null)
                LongDistancePrefix = updatedRules.LongDistancePrefix;
            if (updatedRules.ExtensionLengths != null)
                ExtensionLengths = updatedRules.ExtensionLengths;
            if (updatedRules.NationalLengths != null)
                NationalLengths = updatedRules.NationalLengths;
            if (updatedRules.LocalCallPrefix != null)
                LocalCallPrefix = updatedRules.LocalCallPrefix;
            if (updatedRules.UserEnableDialingRules != null)
                UserEnableDialingRules = updatedRules.UserEnableDialingRules;
        }
        #endregion

        /// <summary>
        /// Maps each non-null setting to the key name taken from settingsNameMap; blank settings
        /// are written as empty strings, and UserEnableDialingRules is not written.
        /// </summary>
        public StringStringDictionary ToDictionary(SettingsNameMap settingsNameMap)
        {
            StringStringDictionary dictionary = new StringStringDictionary();
            if (OutsideLinePrefix != null)
                dictionary.Add(settingsNameMap.OutsideLinePrefix, OutsideLinePrefix);
            if (CountryCode != null)
                dictionary.Add(settingsNameMap.CountryCode, CountryCode);
            if (AreaCode != null)
                dictionary.Add(settingsNameMap.AreaCode, AreaCode);
            if (ExchangeCode != null)
                dictionary.Add(settingsNameMap.ExchangeCode, ExchangeCode);
            if (InternationalPrefix != null)
                dictionary.Add(settingsNameMap.InternationalPrefix, InternationalPrefix);
            if (LongDistancePrefix != null)
                dictionary.Add(settingsNameMap.LongDistancePrefix, LongDistancePrefix);
            if (ExtensionLengths != null)
                dictionary.Add(settingsNameMap.ExtensionLengths, ExtensionLengths);
            if (NationalLengths != null)
                dictionary.Add(settingsNameMap.NationalLengths, NationalLengths);
            if (LocalCallPrefix != null)
                dictionary.Add(settingsNameMap.LocalCallPrefix, LocalCallPrefix);
            return dictionary;
        }

        /// <summary>
        /// Compares the nine settings by their flags first: two unset values match whether they are
        /// null or empty, and set values are compared with ordinal, case-sensitive string equality.
        /// Length lists are compared through their canonical text, so "5,3" and "3;5" are equal.
        /// UserEnableDialingRules and the regex rules take no part.
        /// </summary>
        public override bool Equals(object obj)
        {
            DiallingRules other = obj as DiallingRules;
            if (other == null)
                return false;

            if ((HasOutsideLinePrefix && other.HasOutsideLinePrefix && !OutsideLinePrefix.Equals(other.OutsideLinePrefix))
                || (HasOutsideLinePrefix && !other.HasOutsideLinePrefix)
                || (!HasOutsideLinePrefix && other.HasOutsideLinePrefix))
                return false;

            if ((HasCountryCode && other.HasCountryCode && !CountryCode.Equals(other.CountryCode))
                || (HasCountryCode && !other.HasCountryCode)
                || (!HasCountryCode && other.HasCountryCode))
                return false;

            if ((HasAreaCode && other.HasAreaCode && !AreaCode.Equals(other.AreaCode))
                || (HasAreaCode && !other.HasAreaCode)
                || (!HasAreaCode && other.HasAreaCode))
                return false;

            if ((HasExchangeCode && other.HasExchangeCode && !ExchangeCode.Equals(other.ExchangeCode))
                || (HasExchangeCode && !other.HasExchangeCode)
                || (!HasExchangeCode && other.HasExchangeCode))
                return false;

            if ((HasLongDistancePrefix && other.HasLongDistancePrefix && !LongDistancePrefix.Equals(other.LongDistancePrefix))
                || (HasLongDistancePrefix && !other.HasLongDistancePrefix)
                || (!HasLongDistancePrefix && other.HasLongDistancePrefix))
                return false;

            if ((HasInternationalPrefix && other.HasInternationalPrefix && !InternationalPrefix.Equals(other.InternationalPrefix))
                || (HasInternationalPrefix && !other.HasInternationalPrefix)
                || (!HasInternationalPrefix && other.HasInternationalPrefix))
                return false;

            if ((HasExtensionLengths && other.HasExtensionLengths && !ExtensionLengths.Equals(other.ExtensionLengths))
                || (HasExtensionLengths && !other.HasExtensionLengths)
                || (!HasExtensionLengths && other.HasExtensionLengths))
                return false;

            if ((HasNationalLengths && other.HasNationalLengths && !NationalLengths.Equals(other.NationalLengths))
                || (HasNationalLengths && !other.HasNationalLengths)
                || (!HasNationalLengths && other.HasNationalLengths))
                return false;

            if ((HasLocalCallPrefix && other.HasLocalCallPrefix && !LocalCallPrefix.Equals(other.LocalCallPrefix))
                || (HasLocalCallPrefix && !other.HasLocalCallPrefix)
                || (!HasLocalCallPrefix && other.HasLocalCallPrefix))
                return false;

            return true;
        }

        /// <summary>
        /// Starts from the base object hash and folds in each non-blank setting with XOR.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            if (!String.IsNullOrEmpty(outsideLinePrefix))
                hash = hash ^ outsideLinePrefix.GetHashCode();
            if (!String.IsNullOrEmpty(countryCode))
                hash = hash ^ countryCode.GetHashCode();
            if (!String.IsNullOrEmpty(areaCode))
                hash = hash ^ areaCode.GetHashCode();
            if (!String.IsNullOrEmpty(exchangeCode))
                hash = hash ^ exchangeCode.GetHashCode();
            if (!String.IsNullOrEmpty(longDistancePrefix))
                hash = hash ^ longDistancePrefix.GetHashCode();
            if (!String.IsNullOrEmpty(internationalPrefix))
                hash = hash ^ internationalPrefix.GetHashCode();
            if (!String.IsNullOrEmpty(extensionLengths))
                hash = hash ^ extensionLengths.GetHashCode();
            if (!String.IsNullOrEmpty(nationalLengths))
                hash = hash ^ nationalLengths.GetHashCode();
            if (!String.IsNullOrEmpty(localCallPrefix))
                hash = hash ^ localCallPrefix.GetHashCode();

            return hash;
        }

        #region PatternMatch
        /// <summary>
        /// Applies the incoming rules; returns an empty string when rules are not loaded, when the
        /// input is null or empty, or when no rule matches, and NormalizeUri treats that empty
        /// result as the cue to fall back.
        /// </summary>
        public String NormalizeIncomingUsingPatternMatch(string number)
        {
            if (hasPatternMatchRule)
            {
                if (!String.IsNullOrEmpty(number))
                {
                    return GetTransformedString(incomingRules, number);
                }
                else
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "DiallingRules: NormalizeIncomingUsingPatternMatch - input string is empty");
                }
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "DiallingRules: NormalizeIncomingUsingPatternMatch - not initialized");
            }

            return string.Empty;
        }

        /// <summary>
        /// Outgoing counterpart with the same empty-result cases; NormalizeToDialable falls back to
        /// the settings on an empty result.
        /// </summary>
        public String NormalizeOutgoingUsingPatternMatch(string number)
        {
            if (hasPatternMatchRule)
            {
                if (!String.IsNullOrEmpty(number))
                {
                    return GetTransformedString(outgoingRules, number);
                }
                else
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "DiallingRules: NormalizeOutgoingUsingPatternMatch - input string is empty");
                }
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "DiallingRules: NormalizeOutgoingUsingPatternMatch - not initialized");
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks rules in list order and applies the first one whose length window holds the
        /// counted length and whose regex matches anywhere in the input, since no anchors are
        /// added. The match keeps the input minus deleteLength leading characters and prepends
        /// subString. Example: deleteLength 1 and subString +44 turn "0123567890" (length 10) into
        /// +44123567890.
        /// </summary>
        private String GetTransformedString(List<PatternMatchRule> rules, string inputNumber)
        {
            String result = String.Empty;

            if (rules == null || rules.Count == 0)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "DiallingRules: GetTransformedString: no rules defined");
                return result;
            }

            int length = CountDigits(inputNumber);
            foreach (PatternMatchRule rule in rules)
            {
                if (length >= rule.MinLength && length <= rule.MaxLength)
                {
                    if (rule.Pattern.IsMatch(inputNumber))
                    {
                        if (rule.DeleteLength > 0)
                        {
                            if (length >= rule.DeleteLength)
                            {
                                // A deleteLength larger than the counted length keeps nothing, so
                                // the result is just subString, or empty without one.
                                result = inputNumber.Substring(rule.DeleteLength, length - rule.DeleteLength);
                            }
                        }
                        else
                        {
                            result = inputNumber;
                        }

                        if (!String.IsNullOrEmpty(rule.SubString))
                        {
                            result = rule.SubString + result;
                        }

                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "DiallingRules: GetTranformedString: matched rule: " + rule.Pattern);
                        break;                              // The FIRST match is the one that counts
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Counts the characters that matter for the length windows: digits, '*', and '+' only as
        /// the first character; Char.IsDigit also accepts non-ASCII decimal digits. Example: "+44
        /// (0)123" counts 7.
        /// </summary>
        private int CountDigits(string number)
        {
            int length = 0;
            for (int i = 0; i < number.Length; i++)
            {
                if (Char.IsDigit(number[i]) || (number[i] == '*'))
                {
                    length++;
                }
                else if ((i == 0) && (number[i] == '+'))
                {
                    length++;
                }
            }
            return length;
        }


        /// <summary>
        /// Returns false when the file does not exist, when it yields no usable rule, or when
        /// reading throws (logged), and true when at least one rule for either direction was added.
        /// Out-of-memory errors are rethrown instead of logged.
        /// </summary>
        private Boolean ReadPatternRules(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    XmlDocument doc = new XmlDocument();
                    // A null XmlResolver stops the loader from fetching external DTDs or entities
                    // referenced by the file.
                    doc.XmlResolver = null;
                    doc.Load(filePath);
                    XmlNodeList nodes = doc.GetElementsByTagName(DIALING_RULES_PATTERN);

                    // Each DialingRulesPattern element becomes a dictionary of child element name
                    // to text; type 0 goes to the outgoing list, any other type to the incoming
                    // list, and elements with no type child are skipped.
                    foreach (XmlNode node in nodes)
                    {
                        StringStringDictionary ruleElements = new StringStringDictionary();
                        foreach (XmlNode child in node)
                        {
                            ruleElements.Add(child.Name, child.InnerText);
                        }

                        if (ruleElements.ContainsKey(TYPE))
                        {
                            if (ruleElements[TYPE] == DIALABLE_TYPE)
                            {
                                AddToList(outgoingRules, ruleElements);
                            }
                            else
                            {
                                AddToList(incomingRules, ruleElements);
                            }
                        }
                    }

                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "DiallingRules: ReadPatternRules succeeded using file '" + filePath + "' - "
                        + outgoingRules.Count + " outgoing rules defined; " + incomingRules.Count + " incoming rules defined.");

                    if (outgoingRules.Count + incomingRules.Count > 0)
                    {
                        return true;
                    }
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "DiallingRules: ReadPatternRules failed using file '" + filePath + "' - " + e.Message);
            }

            return false;
        }

        /// <summary>
        /// Validates one rule and appends it only if every check passes; each rejection is logged
        /// and drops just this rule. A pattern is required and must compile; minLength, maxLength
        /// and deleteLength must be non-negative integers when present, defaulting to 0, 30 and 0;
        /// an unexpected subString only triggers a warning.
        /// </summary>
        private void AddToList(List<PatternMatchRule> rules, StringStringDictionary ruleElements)
        {
            string pattern = String.Empty;
            if (ruleElements.ContainsKey(PATTERN))
            {
                pattern = ruleElements[PATTERN];
            }

            if (String.IsNullOrEmpty(pattern))
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "DiallingRules: Missing pattern, rule ignored by Addin. Note: rule is not necessarily ignored by OneX");
                return;
            }

            string subString = string.Empty;
            if (ruleElements.ContainsKey(SUBSTRING))
            {
                subString = ruleElements[SUBSTRING];
            }

            if (!String.IsNullOrEmpty(subString))
            {
                // Allows digits, '+', '#' and commas only: +44 passes silently, while 44* logs a
                // warning but the rule is still kept.
                Regex digits = new Regex(@"^[0-9,\+\#]+$");
                if (!digits.IsMatch(subString))
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "DiallingRules: Warning: Substring contains non-digit characters, '" + subString + "' - this rule MAY cause unexpected behaviour by Addin or OneX");
                }
            }

            Regex regex;
            try
            {
                regex = new Regex(pattern);
            }
            catch (ArgumentException ae)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "DiallingRules: Invalid regular expression pattern '" + pattern + "' - " + ae.Message + ", rule ignored by Addin. Note: rule is not necessarily ignored by OneX");
                return;
            }

            int minLength = 0;            // default
            if (ruleElements.ContainsKey(MINLENGTH))
            {
                // Parses trimmed text, so " 7 " is accepted, while "7a" or -1 drops the rule.
                if (!Int32.TryParse(ruleElements[MINLENGTH].Trim(), out minLength) || minLength < 0)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "DiallingRules: Invalid minLength: " + ruleElements[MINLENGTH] + ", rule ignored by Addin. Note: rule is not necessarily ignored by OneX");
                    return;
                }
            }

            int maxLength = 30;            // default
            if (ruleElements.ContainsKey(MAXLENGTH))
            {
                if (!Int32.TryParse(ruleElements[MAXLENGTH].Trim(), out maxLength) || maxLength < 0)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "DiallingRules: Invalid maxLength: " + ruleElements[MAXLENGTH] + ", rule ignored by Addin. Note: rule is not necessarily ignored by OneX");
                    return;
                }
            }

            int deleteLength = 0;            // default
            if (ruleElements.ContainsKey(DELETELENGTH))
            {
                if (!Int32.TryParse(ruleElements[DELETELENGTH].Trim(), out deleteLength) || deleteLength < 0)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "DiallingRules: Invalid deleteLength: " + ruleElements[DELETELENGTH] + ", rule ignored by Addin. Note: rule is not necessarily ignored by OneX");
                    return;
                }
                else if (ruleElements.ContainsKey(MAXLENGTH) && deleteLength > maxLength)
                {
                    // The deleteLength bound is checked only when maxLength was given explicitly,
                    // so deleteLength 40 with the default 30 is accepted.
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "DiallingRules: Invalid deleteLength: " + ruleElements[DELETELENGTH] +
                        " cannot be greater than maxLength: " + ruleElements[MAXLENGTH] + ", rule ignored by Addin. Note: rule is not necessarily ignored by OneX");
                    return;
                }
            }

            rules.Add(new PatternMatchRule(regex, subString, minLength, maxLength, deleteLength));
        }
        #endregion
    }
}
