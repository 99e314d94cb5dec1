using System.Runtime.InteropServices;

namespace Framework
{
    /// <summary>
    /// The "send support e-mail through MAPI" helper: the recipient kinds and the MAPI recipient structure that Recipient fills.
    /// </summary>
    public class MapiMailMessage
    {
        /// <summary>
        /// MAPI recipient classes (MAPI_TO, MAPI_CC, MAPI_BCC)
        /// </summary>
        public enum RecipientType : int
        {
            To = 1,
            CC = 2,
            BCC = 3
        }

        internal class MAPIHelperInterop
        {
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
            public class MapiRecipDesc
            {
                public int Reserved;
                public int RecipientClass;
                public string Name;
                public string Address;
                public int eIDSize;
                public System.IntPtr EntryID;
            }
        }
    }
}
