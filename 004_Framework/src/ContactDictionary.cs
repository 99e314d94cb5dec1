/*
 * Maps contact uris to participants and renders them as one line of uri='name' pairs, or a fixed
 * message when empty.
 */
using System.Collections.Generic;
using System.Text;

namespace Framework
{
    /// <summary>
    /// The participants of a conversation, keyed by their contact uri (IContact.SipUri)
    /// </summary>
    public class ContactDictionary : Dictionary<AddinURI, IContact>
    {
        public ContactDictionary()
        {
        }

        /// <summary>
        /// Copies the given entries; a null dictionary throws ArgumentNullException.
        /// </summary>
        public ContactDictionary(IDictionary<AddinURI, IContact> contacts) : base(contacts)
        {
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            if (this.Count == 0)
                return "The contact dictionary is empty. ";

            foreach (KeyValuePair<AddinURI, IContact> a in this)
            {
                // A null contact still gets its entry with an empty name, e.g. a uri with no
                // contact gives "uri=''; ".
                s.Append(a.Key).Append("='").Append(a.Value == null ? null : a.Value.Name).Append("'; ");
            }
            return s.ToString();
        }
    }
}
