/*
 * Defines a serializable exception whose message from each public constructor ends in one fixed
 * text about unacceptable height and width values.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace CallaLia {
    [Serializable]
    public class NortaToInvalidSizeException : Exception {
        private static readonly string m_sBaseMeassage =
            "Unacceptable Height and Width values \u200B\u200Bfor the WPFConrol.";

        public NortaToInvalidSizeException()
            : base(m_sBaseMeassage) {
        }

        /// <summary>
        /// A caller message "X" yields "X " plus the fixed text; a null message still gets the
        /// leading space, since string concatenation treats null as empty.
        /// </summary>
        public NortaToInvalidSizeException(string message)
            : base(message + " " + m_sBaseMeassage) {
        }

        public NortaToInvalidSizeException(string message, Exception inner)
            : base(message + " " + m_sBaseMeassage, inner) {
        }

        /// <summary>
        /// Used during deserialization, restoring the stored message rather than appending the
        /// fixed text again.
        /// </summary>
        protected NortaToInvalidSizeException(
                         SerializationInfo info,
                         StreamingContext context)
            : base(info, context) {
        }
    }
}
