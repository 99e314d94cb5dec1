/*
 * Turns a string-to-string dictionary into readable text. Each pair is written in enumeration
 * order, and an empty dictionary gives a fixed sentence.
 */
using System.Collections.Generic;
using System.Text;

namespace Framework
{
    /// <summary>
    /// DictionaryGenericWrapper
    /// </summary>
    public class StringStringDictionary : Dictionary<string, string>
    {
        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            if (this.Count == 0)
                return "The string dictionary is empty. ";

            foreach (KeyValuePair<string, string> a in this)
            {
                // For example, {a:1, b:2} gives "a='1'; b='2'; " with a trailing space. Values are
                // not escaped.
                s.Append(a.Key).Append("='").Append(a.Value).Append("'; ");
            }
            return s.ToString();
        }
    }
}
