/*
 * Wraps a SIP address string so that it always carries a scheme, and compares addresses without
 * regard to case. The constructor normalizes the text once, and the other members derive from it.
 */
using System;

namespace Framework
{
    /// <summary>
    /// A sip: address ("sip:user@domain"); compared without regard to case or the scheme's case.
    /// </summary>
    public class SipURI : AddinURI
    {
        private readonly string uri;

        public SipURI(string uri)
        {
            // This assigns the parameter, not the field; the field is set only at the end. A null
            // input becomes an empty string, which gets no prefix.
            uri = (uri ?? string.Empty).Trim();
            if (uri.Length > 0 && !uri.StartsWith(SIP, StringComparison.OrdinalIgnoreCase) && !uri.StartsWith("sips:", StringComparison.OrdinalIgnoreCase))
            {
                // For example, "alice@host" becomes the SIP prefix followed by "alice@host". Text
                // that starts with "sips:" is kept as it is.
                uri = SIP + uri;
            }
            else if (uri.StartsWith(SIP, StringComparison.OrdinalIgnoreCase))
            {
                // Rewrites a prefix in any casing to the constant's own casing.
                uri = SIP + uri.Substring(SIP.Length);
            }
            this.uri = uri;
        }

        public override string Uri
        {
            get { return uri; }
        }

        /// <summary>
        /// user@domain
        /// </summary>
        public string Address
        {
            // Takes the text after the first colon. With no colon, IndexOf gives -1, so the whole
            // string is returned.
            get { return uri.Substring(uri.IndexOf(':') + 1); }
        }

        public override string FriendlyName
        {
            get
            {
                string address = Address;
                int at = address.IndexOf('@');
                // For example, "alice@host" gives "alice". An address with no '@', or with '@'
                // first, is returned whole.
                return at > 0 ? address.Substring(0, at) : address;
            }
        }

        public override bool IsEmpty
        {
            get { return Address.Length == 0; }
        }

        public override bool Equals(object obj)
        {
            SipURI other = obj as SipURI;
            // Only the part after the scheme is compared, so sip: and sips: forms of one address
            // are equal.
            return other != null && string.Equals(Address, other.Address, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return Address.ToLowerInvariant().GetHashCode();
        }
    }
}
