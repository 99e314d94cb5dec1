using System;
using System.Text;

namespace Framework
{
    /// <summary>
    /// A phone number: an E164 number and/or an extension, each with optional trailing hash digits
    /// (internal representation E164 + Hash, Ext + ExtHash; Original is the uri it was read from).
    /// The subclasses read it from a string (TelString) or a tel: uri (TelURI); numbers that are not E164 yet
    /// are normalized with the user's dialling rules (MyDiallingRules).
    /// Two Tels are equal when they reach the same number: the same E164 number, or, without one, the same extension.
    /// </summary>
    public abstract class Tel : AddinURI
    {
        public const string TEL = "tel:";

        /// <summary>
        /// The number given to a call party the engine could not name ("#...")
        /// </summary>
        public const string UnknownNumberTelString = "+0";

        public const string DEFAULTWORKSTRING = "Work";
        public const string DEFAULTMOBILESTRING = "Mobile";
        public const string DEFAULTHOMESTRING = "Home";
        public const string DEFAULTOTHERSTRING = "Other";

        public delegate void DiallingRulesChangedHandler(EventArgs args);

        /// <summary>
        /// Raised when the user's dialling rules are replaced
        /// </summary>
        public static event DiallingRulesChangedHandler DiallingRulesChanged;

        private static DiallingRules myDiallingRules;

        private int hashValue;
        private int originalLength;

        static Tel()
        {
            // The labels start from the DEFAULT constants until localized ones are assigned.
            WorkString = DEFAULTWORKSTRING;
            MobileString = DEFAULTMOBILESTRING;
            HomeString = DEFAULTHOMESTRING;
            OtherString = DEFAULTOTHERSTRING;
        }

        protected Tel()
        {
        }

        protected Tel(Tel tel)
        {
            if (tel != null)
            {
                E164 = tel.E164;
                Hash = tel.Hash;
                Ext = tel.Ext;
                ExtHash = tel.ExtHash;
                Original = tel.Original;
            }
            // A null source leaves every part null, so the copy is empty and its Original is the
            // empty string.
            SetVal(false);
        }

        #region Statics
        public static readonly Tel EMPTY = new TelString((string)null);

        public static readonly Tel UNKNOWNNUMBERTEL = new TelString(UnknownNumberTelString);

        /// <summary>
        /// The user's own (work) number
        /// </summary>
        public static Tel MyNumber { get; set; }

        /// <summary>
        /// The user's own extension: the extension of MyNumber, or its number when the dialling rules say it is one
        /// </summary>
        public static string MyNumberExtension
        {
            get
            {
                Tel me = MyNumber;
                if (IsNullOrEmpty(me))
                {
                    return null;
                }
                if (!string.IsNullOrEmpty(me.Ext))
                {
                    return me.Ext;
                }
                DiallingRules rules = MyDiallingRules;
                // Null when no dialling rules are set.
                return rules == null ? null : rules.MightBeExtention(me.E164);
            }
        }

        /// <summary>
        /// The dialling rules all numbers are normalized with; setting them raises DiallingRulesChanged
        /// </summary>
        public static DiallingRules MyDiallingRules
        {
            get { return myDiallingRules; }
            set
            {
                myDiallingRules = value;
                // The handler is copied first so an unsubscribe between the check and the call
                // cannot leave it null. It fires on every assignment, even of the same rules, and
                // after the field is set, so handlers read the new rules.
                DiallingRulesChangedHandler handler = DiallingRulesChanged;
                if (handler != null)
                {
                    handler(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Localized labels of the phone types
        /// </summary>
        public static string WorkString { get; set; }
        public static string MobileString { get; set; }
        public static string HomeString { get; set; }
        public static string OtherString { get; set; }

        public static bool IsNullOrEmpty(Tel tel)
        {
            return tel == null || tel.IsEmpty;
        }
        #endregion

        #region Parts
        public string E164 { get; protected set; }

        public string Hash { get; protected set; }

        public string Ext { get; protected set; }

        public string ExtHash { get; protected set; }

        /// <summary>
        /// The tel: uri the number was read from
        /// </summary>
        public string Original { get; protected set; }

        /// <summary>
        /// How many parts (E164, hash, extension, extension hash) the number holds
        /// </summary>
        public int OriginalLength
        {
            get { return originalLength; }
        }
        #endregion

        #region Forms
        public override string Uri
        {
            // The uri read in is preferred so its exact form round-trips; otherwise it is rebuilt
            // with the hash digits.
            get { return string.IsNullOrEmpty(Original) ? Build(true) : Original; }
        }

        public override string NoHashUri
        {
            get { return Build(false); }
        }

        public override bool IsEmpty
        {
            get { return string.IsNullOrEmpty(E164) && string.IsNullOrEmpty(Ext); }
        }

        /// <summary>
        /// What is dialled to reach the number: the E164 number in the dialling rules' dialable form (else the extension), with its hash digits
        /// </summary>
        public string DiallableNumber
        {
            get
            {
                if (!string.IsNullOrEmpty(E164))
                {
                    DiallingRules rules = MyDiallingRules;
                    string dialable = rules == null ? E164 : rules.NormalizeToDialable(E164);
                    // An empty result from the rules falls back to the plain E164 number; the hash
                    // digits are appended either way.
                    return (string.IsNullOrEmpty(dialable) ? E164 : dialable) + Hash;
                }
                if (!string.IsNullOrEmpty(Ext))
                {
                    return Ext + ExtHash;
                }
                return null;
            }
        }

        /// <summary>
        /// What is dialled on IP Office: the extension when there is one, else the dialable number
        /// </summary>
        public string IPODialableNumber
        {
            get { return string.IsNullOrEmpty(Ext) ? DiallableNumber : Ext + ExtHash; }
        }

        /// <summary>
        /// The number as shown to the user ("+13035557373x18888")
        /// </summary>
        public string DisplayNumber
        {
            get
            {
                // Without an E164 number only the extension is shown, which is null for an empty
                // Tel.
                if (string.IsNullOrEmpty(E164))
                {
                    return Ext;
                }
                return string.IsNullOrEmpty(Ext) ? E164 : E164 + EXT + Ext;
            }
        }

        public override string FriendlyName
        {
            get { return DisplayNumber; }
        }

        /// <summary>
        /// The number is shorter than an extension of the dialling rules (not a complete call party)
        /// </summary>
        public bool LengthLessThanExtentionLength
        {
            get
            {
                DiallingRules rules = MyDiallingRules;
                // The extension is measured when present, else the E164 number.
                string digits = (string.IsNullOrEmpty(Ext) ? E164 : Ext) ?? string.Empty;
                // A leading + is not counted, so "+1234" has length 4. Without dialling rules this
                // is always false.
                return rules != null && rules.LengthLessThanExtentionLength(digits.TrimStart('+').Length);
            }
        }

        public override string Debug
        {
            get { return GetType().Name + "[E164=" + E164 + " Hash=" + Hash + " Ext=" + Ext + " ExtHash=" + ExtHash + " Original=" + Original + "]"; }
        }

        private string Build(bool withHash)
        {
            if (IsEmpty)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder(TEL);
            if (!string.IsNullOrEmpty(E164))
            {
                sb.Append(E164);
                if (withHash) sb.Append(Hash);
            }
            if (!string.IsNullOrEmpty(Ext))
            {
                // The EXT separator only goes between the two parts; an extension-only Tel is
                // written as tel: followed by the extension.
                if (!string.IsNullOrEmpty(E164)) sb.Append(EXT);
                sb.Append(Ext);
                if (withHash) sb.Append(ExtHash);
            }
            return sb.ToString();
        }
        #endregion

        #region Equality
        public override bool Equals(object obj)
        {
            Tel other = obj as Tel;
            if (other == null)
            {
                return false;
            }
            // Once either side has an E164 number only E164 is compared and extensions are
            // ignored: +13035557373 with extension 1 equals +13035557373 with extension 2. A
            // number with E164 never equals one holding only an extension.
            if (!string.IsNullOrEmpty(E164) || !string.IsNullOrEmpty(other.E164))
            {
                return string.Equals(E164, other.E164);
            }
            // Two empty Tels compare equal here, since both extensions are null after SetVal.
            return string.Equals(Ext, other.Ext);
        }

        public override int GetHashCode()
        {
            return hashValue;
        }

        /// <summary>
        /// Equal, or dialled the same way, or the extension of one is the other's number
        /// </summary>
        public override bool IntelligentEquals(AddinURI other)
        {
            Tel tel = other as Tel;
            // Unlike Equals, an empty Tel never matches here, not even another empty one.
            if (IsNullOrEmpty(tel) || IsEmpty)
            {
                return false;
            }
            if (Equals(tel))
            {
                return true;
            }
            string mine = DiallableNumber;
            string theirs = tel.DiallableNumber;
            // The null check keeps two Tels with no dialable number from matching on null.
            if (mine != null && string.Equals(mine, theirs))
            {
                return true;
            }
            // An extension also matches the other side's extension or its whole dialable number,
            // in either direction.
            return (!string.IsNullOrEmpty(Ext) && (Ext == tel.Ext || Ext == theirs))
                || (!string.IsNullOrEmpty(tel.Ext) && tel.Ext == mine);
        }
        #endregion

        #region Helpers for the subclasses
        /// <summary>
        /// A number not in E164 form yet is turned into one with the dialling rules where they can; else it stays as it is
        /// </summary>
        protected static string Normalize(string number)
        {
            // A leading + marks a number already in E164 form, so it skips the rules; null becomes
            // the empty string.
            if (string.IsNullOrEmpty(number) || number.StartsWith("+"))
            {
                return number ?? string.Empty;
            }
            DiallingRules rules = MyDiallingRules;
            if (rules == null)
            {
                return number;
            }
            string normalized = rules.NormalizeUri(number, true);
            // When the rules give nothing back the input is kept unchanged rather than lost.
            return string.IsNullOrEmpty(normalized) ? number : normalized;
        }

        /// <summary>
        /// Keeps what belongs to a number: digits, a leading +, * and the # of the hash part
        /// </summary>
        protected static string CleanNum(string number)
        {
            StringBuilder sb = new StringBuilder();
            if (number != null)
            {
                foreach (char c in number)
                {
                    // A + survives only as the first kept character: "(+1) 303-555" becomes
                    // "+1303555", and "1+2" becomes "12".
                    if (char.IsDigit(c) || c == '#' || c == '*' || (c == '+' && sb.Length == 0))
                    {
                        sb.Append(c);
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The extension after the x tag: its digits (and hash) up to a repeated x
        /// </summary>
        protected static string CleanExt(string ext)
        {
            if (string.IsNullOrEmpty(ext))
            {
                return string.Empty;
            }
            // Example: "x123#x45" drops the leading x, is cut at the next x and keeps "123#".
            string rest = ext.TrimStart('x', 'X');
            int next = rest.IndexOfAny(new[] { 'x', 'X' });
            if (next >= 0)
            {
                rest = rest.Substring(0, next);
            }
            string cleaned = CleanNum(rest);
            return cleaned.StartsWith("+") ? cleaned : cleaned.TrimStart('+');
        }

        /// <summary>
        /// Recalculates the values that depend on the parts (hash code, part count); the Original is kept when the parts only got their first values from it
        /// </summary>
        protected void SetVal(bool updateOriginal)
        {
            // Empty parts become null so equality, the hash and the part count treat missing and
            // empty alike.
            if (string.IsNullOrEmpty(E164)) E164 = null;
            if (string.IsNullOrEmpty(Hash)) Hash = null;
            if (string.IsNullOrEmpty(Ext)) Ext = null;
            if (string.IsNullOrEmpty(ExtHash)) ExtHash = null;

            // The hash follows Equals: E164 when present, else Ext, so two Tels that compare equal
            // always hash alike. It is only refreshed here, so a subclass that sets a part must
            // call SetVal afterwards.
            hashValue = (E164 ?? Ext ?? string.Empty).GetHashCode();
            // Counts the non-null parts: +13035557373 with extension 18888 and no hash digits
            // gives 2.
            originalLength = (E164 != null ? 1 : 0) + (Hash != null ? 1 : 0) + (Ext != null ? 1 : 0) + (ExtHash != null ? 1 : 0);
            // The copy constructor passes false, so a copied Original survives; only an empty
            // Original is filled from the parts.
            if (updateOriginal || string.IsNullOrEmpty(Original))
            {
                Original = Build(true);
            }
        }
        #endregion
    }
}
