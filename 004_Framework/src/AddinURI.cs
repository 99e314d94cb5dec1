using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Framework
{
    /// <summary>
    /// The address of a contact or call party: a sip: uri (SipURI) or a phone number (Tel).
    /// Create() builds the right kind from the strings Lync, the engine and the user hand in.
    /// Two AddinURIs are equal when they address the same party, so they key the participant dictionaries.
    /// </summary>
    public abstract class AddinURI
    {
        /// <summary>
        /// Tag in front of an extension ("+13035557373x18888")
        /// </summary>
        public const string EXT = "x";

        public const string SIP = "sip:";

        private static readonly Regex CalleeSeparator = new Regex(@"[;,\s]+(?=(?:sips?|tel|im|pres):)", RegexOptions.IgnoreCase);

        /// <summary>
        /// The add-in's bootstrapper, for the parts of the uri logic that depend on the running add-in
        /// </summary>
        public static IBootstrapper Bootstrapper { get; set; }

        /// <summary>
        /// The uri as a string ("sip:user@domain", "tel:+13035551234x18888")
        /// </summary>
        public abstract string Uri { get; }

        /// <summary>
        /// The uri without trailing hash digits
        /// </summary>
        public virtual string NoHashUri
        {
            get { return Uri; }
        }

        /// <summary>
        /// A name for the party when nothing better is known
        /// </summary>
        public abstract string FriendlyName { get; }

        /// <summary>
        /// Nothing to address
        /// </summary>
        public abstract bool IsEmpty { get; }

        public bool IsTel
        {
            get { return this is Tel; }
        }

        public bool IsSip
        {
            get { return this is SipURI; }
        }

        /// <summary>
        /// Description for the log
        /// </summary>
        public virtual string Debug
        {
            get { return GetType().Name + "[" + Uri + "]"; }
        }

        /// <summary>
        /// Equal, or the same party written another way (for phone numbers: the same dialable number)
        /// </summary>
        public virtual bool IntelligentEquals(AddinURI other)
        {
            return Equals(other);
        }

        public bool IntelligentEquals(string uri)
        {
            return IntelligentEquals(Create(uri));
        }

        public override string ToString()
        {
            return Uri;
        }

        public static bool IsNullOrEmpty(AddinURI uri)
        {
            return uri == null || uri.IsEmpty;
        }

        /// <summary>
        /// sip: uris and user@domain become a SipURI, tel: uris a TelURI, anything else is taken as a phone number (TelString).
        /// Null when the string is empty.
        /// </summary>
        public static AddinURI Create(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                return null;
            }
            uri = uri.Trim();
            if (uri.StartsWith(SIP, StringComparison.OrdinalIgnoreCase) || uri.StartsWith("sips:", StringComparison.OrdinalIgnoreCase))
            {
                return new SipURI(uri);
            }
            if (uri.StartsWith(Tel.TEL, StringComparison.OrdinalIgnoreCase))
            {
                return new TelURI(uri);
            }
            if (uri.Contains("@"))
            {
                return new SipURI(SIP + uri);
            }
            return new TelString(uri);
        }

        /// <summary>
        /// The parties of a callee string (uris separated by ';', ',' or blanks)
        /// </summary>
        public static List<AddinURI> ParseCalleeString(string calleeString)
        {
            List<AddinURI> list = new List<AddinURI>();
            if (string.IsNullOrWhiteSpace(calleeString))
            {
                return list;
            }
            foreach (string part in CalleeSeparator.Split(calleeString.Trim()))
            {
                AddinURI uri = Create(part.Trim(' ', ';', ','));
                if (!IsNullOrEmpty(uri))
                {
                    list.Add(uri);
                }
            }
            return list;
        }

        public static string getStringAddinURIList(List<AddinURI> list)
        {
            return list == null ? string.Empty : string.Join(", ", list.Select(u => u == null ? "null" : u.Debug));
        }
    }
}
