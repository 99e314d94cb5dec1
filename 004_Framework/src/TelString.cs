using System.Text;

namespace Framework
{
    /// <summary>
    /// Normally used for outgoing
    /// Strips out everything which is not E164, Ext or Hash
    /// Internal representation is E164 + Hash , Ext + ExtHash
    /// Original is used with ToString()
    /// 
    /// returns null for Original , E164, Ext if not present
    /// 
    /// E164 = E164 number such as tel:+13035552222
    /// Ext = Extension such as tel:17373;phone-context=+13035551212
    /// 
    /// Example tel strings
    /// +13035557373x18888
    /// +13035557373x42#888
    /// 123/abc(c)x42##888
    /// </summary>
    public class TelString : Tel
    {
        private const string LOGTAG = "TelString: ";

        private const string EXT = "x";

        private TelString()
        {
        }

        public TelString(Tel tel) : base(tel)
        {
            
        }

        public TelString(string number)
        {
            SetTelFromString(number, true /* update original */);
        }

        public static TelString Clone(Tel tel)
        {
            return new TelString(tel);
        }

        /// <summary>
        /// Format can be like "5555551234xx44211x#23#" and is used to construct TelString
        /// All non digit characters are removed
        /// If number does not start with + then + is automatically assigned
        /// If no + and no extension then null values are assigned
        /// If x is repeated multiple times then only the first x is used as extension and 
        /// the rest of the digits are ignored
        /// </summary>
        private void SetTelFromString(string number, bool updateOriginal)
        {
            StringBuilder url = new StringBuilder();

            // reset values
            E164 = null;
            Hash = null;
            Ext = null;
            ExtHash = null;


            // first separate the extension
            if (!string.IsNullOrEmpty(number))
            {
                number = number.Trim();

                //This is a intereacting between subject and SIP Address which I think we could let the
                //interface provide a TEL string that prevents this.
                if (number.StartsWith("#"))
                {
                    number = UnknownNumberTelString;
                }
                
                
                // Extract extension, between xPhoneNumberExt and Hash
                int position = number.IndexOf(EXT, System.StringComparison.OrdinalIgnoreCase);
                // found an extension
                if (position >= 0)
                {
                    string hash = null;
                    string str = CleanExt(number.Substring(position) );

                    // add endpoint extension tag and extension, need this for AppSharing Url
                    if (!string.IsNullOrEmpty(str))
                    {
                        url.Append(AddinURI.EXT);
                        url.Append(str);
                    }

                    int x = str.IndexOf('#');
                    if (x >= 0)
                    {
                        hash = str.Substring(x);                        
                    }
                    
                    // if # is present, x is index of #
                    if (x == -1)
                    {
                        x = str.Length;
                    }

                    // found digits
                    if (x > 0)
                    {
                        string ext = Normalize(str.Substring(0, x));

                        if (ext.StartsWith("+"))
                        {
                            E164 = ext;
                            Hash = hash;
                        }
                        else
                        {
                            Ext = ext;
                            ExtHash = hash;
                        }
                    }
                }


                // if x is absent point at end of string
                if (position == -1)
                {
                    position = number.Length;
                }

                // Extract tel-number/sip-uri, all prior to x or end of string
                if (position > 0)
                {
                    string hash = null;
                    string str = CleanNum(number.Substring(0, position));

                    // add Url prefix to our url
                    if (!string.IsNullOrEmpty(str))
                    {
                        url.Insert(0, str);
                    }

                    int x = str.IndexOf('#');
                    if (x >= 0)
                    {
                        hash = str.Substring(x);
                    }
                    
                    // if # is present, x is index of #
                    if (x == -1)
                    {
                        x = str.Length;
                    }

                    // found digits
                    if (x > 0)
                    {
                        string extOrTel = Normalize(str.Substring(0, x));

                        if (extOrTel.StartsWith("+"))
                        {
                             // favor +NUM#HASH (NUM + HASH) over +NUM
                            if (string.IsNullOrEmpty(E164))
                            {
                                E164 = extOrTel;
                                Hash = hash;
                            }
                        }
                        else
                        {
                            // favor NUM#HASH (NUM + HASH) over NUM
                            if (string.IsNullOrEmpty(Ext))
                            {
                                Ext = extOrTel;
                                ExtHash = hash;
                            }
                        }
                    }
                }
            }

            // recalculate hashes and update Hash
            SetVal(updateOriginal);

            if (updateOriginal)
            {
                // prepend tel:
                if (url.Length > 0)
                {
                    url.Insert(0, TEL);
                }
                Original = url.ToString();
            }
        }
    }
}
