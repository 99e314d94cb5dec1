using System.Collections.Generic;
using System.Text;

namespace Framework
{
    /// <summary>
    /// DictionaryGenericWrapper of the call parties ("calling", "called") and their numbers
    /// </summary>
    public class StringTelDictionary : Dictionary<string, Tel>
    {
        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            if (this.Count == 0)
                return "The tel dictionary is empty. ";

            foreach (KeyValuePair<string, Tel> a in this)
            {
                s.Append(a.Key).Append("='").Append(a.Value).Append("'; ");
            }
            return s.ToString();
        }
    }
}
