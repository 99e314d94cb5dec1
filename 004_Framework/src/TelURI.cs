/*
 * Parses a tel: URI string into the base Tel parts: E164 and Hash, Ext and ExtHash. It strips the
 * prefix, takes the extension from an ext= parameter or an x suffix, and passes the number and
 * then the extension to SetPart.
 */
using System;

namespace Framework
{
    /// <summary>
    /// A number read from a tel: uri as Lync writes them:
    /// tel:+13035551234 (E164), tel:+13035551234;ext=18888 (E164 and extension), tel:17373;phone-context=+13035551212 (extension).
    /// Numbers that are not E164 are normalized with the dialling rules.
    /// </summary>
    public class TelURI : Tel
    {
        private const string EXTPARAM = "ext=";

        public TelURI(string uri)
        {
            // A null URI becomes empty; SetPart then ignores the empty parts.
            string number = (uri ?? string.Empty).Trim();
            if (number.StartsWith(TEL, StringComparison.OrdinalIgnoreCase))
            {
                number = number.Substring(TEL.Length);
            }

            string ext = null;
            // Every parameter except ext= is ignored, phone-context included; if ext= appears more
            // than once, the last one wins.
            string[] parts = number.Split(';');
            number = parts[0];
            for (int i = 1; i < parts.Length; i++)
            {
                if (parts[i].StartsWith(EXTPARAM, StringComparison.OrdinalIgnoreCase))
                {
                    ext = parts[i].Substring(EXTPARAM.Length);
                }
            }

            // the x form of an extension ("+13035557373x18888")
            int x = number.IndexOf(EXT, StringComparison.OrdinalIgnoreCase);
            if (x >= 0)
            {
                // An ext= parameter takes precedence; the x suffix is still cut off the number.
                if (ext == null)
                {
                    ext = CleanExt(number.Substring(x));
                }
                number = number.Substring(0, x);
            }

            // The number part goes first so that its E164 value wins; the extension can only fill
            // E164 when the number gave none.
            SetPart(CleanNum(number), true);
            SetPart(CleanNum(ext), false);
            SetVal(false);
        }

        private void SetPart(string str, bool isNumber)
        {
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            string hash = null;
            // Everything from the first '#' on is kept as the hash of the part, and the digits
            // before it are normalized.
            int h = str.IndexOf('#');
            if (h >= 0)
            {
                hash = str.Substring(h);
                str = str.Substring(0, h);
            }
            if (str.Length == 0)
            {
                return;
            }
            string value = Normalize(str);
            // For example, a "+13035551234" number becomes E164, whereas a number that Normalize
            // does not turn into a "+" value becomes Ext in its raw, un-normalized form.
            if (value.StartsWith("+") && (isNumber || string.IsNullOrEmpty(E164)))
            {
                E164 = value;
                Hash = hash;
            }
            else if (string.IsNullOrEmpty(Ext))
            {
                Ext = isNumber ? str : value;
                ExtHash = hash;
            }
        }
    }
}
