/*
 * Renders the dictionary as one line of text. An empty dictionary gives a fixed message; otherwise
 * every entry is written as key='value'; in enumeration order.
 */
using System.Collections.Generic;
using System.Text;

namespace Framework
{
    /// <summary>
    /// DictionaryGenericWrapper
    /// </summary>
    public class StringIntDictionary : Dictionary<string, int>
    {
        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            if (this.Count == 0)
                return "The integer dictionary is empty. ";
            
            foreach (KeyValuePair<string, int> a in this)
            {
                // Each entry ends with "; ", so {a=1, b=2} renders as "a='1'; b='2'; " with a
                // trailing space.
                s.Append(a.Key).Append("='").Append(a.Value.ToString()).Append("'; ");
            }
            return s.ToString();

        }
    }
}
