/*
 * Wraps a Lync client Contact behind the add-in's ILContact interface and forwards information
 * lookups, endpoint listing and the URI to the wrapped object. Each member checks the wrapped
 * contact for null first and then returns null, an empty list or an empty string. Equality and
 * hashing both go through the URI, so two wrappers of the same contact compare equal.
 */
using System;
using System.Collections.Generic;

using Galdevia.UCA.Logger;
using Microsoft.Lync.Model;

namespace Lync2013Addin
{
    public class LNContact : LyncAddin.LyncNativeInterfaces.ILContact
    {
        // use log tag with format "<classname>:" to
        // easily filter logs
        private const string LOGTAG = "LNContact: ";
        public Contact NativeContact { get; set; }
        public LNContact(Contact client)
        {
            NativeContact = client;
        }
        /// <summary>
        /// Returns the Lync Native Contact object
        /// </summary>
        public object NativeObject
        {
            get { return NativeContact; }
        }
        /// <summary>
        /// Returns the information about the Lync contact
        /// </summary>
        /// <param name="contactInformationType"></param>
        /// <returns></returns>
        public object GetContactInformation(int contactInformationType)
        {
            if (NativeContact != null)
            {
                try
                {
                    // The int is cast straight to ContactInformationType. Any exception from the
                    // lookup is swallowed, so the caller gets null, just as when no contact is
                    // wrapped.
                    return NativeContact.GetContactInformation((ContactInformationType)contactInformationType);
                }
                catch (Exception)
                {
                }
            }
            return null;
        }
        /// <summary>
        /// Returns all the endpoints of the contacts
        /// </summary>
        /// <returns></returns>
        public List<LyncAddin.LyncNativeInterfaces.ILContactEndpoint> GetContactEndPointInformation()
        {
            if (NativeContact != null)
            {
                // The result is cast to List<object>. Unlike GetContactInformation, this lookup
                // has no try block, so exceptions reach the caller.
                List<object> endpoints = (List<object>)NativeContact.GetContactInformation(ContactInformationType.ContactEndpoints);
                List<LyncAddin.LyncNativeInterfaces.ILContactEndpoint> endpointList = new List<LyncAddin.LyncNativeInterfaces.ILContactEndpoint>();
                foreach (object obj in endpoints)
                {
                    // Items that are not ContactEndpoint are skipped, so the returned list can be
                    // shorter than the source list.
                    if (obj is ContactEndpoint)
                    {
                        endpointList.Add(new LNContactEndPoint((ContactEndpoint)obj));
                    }

                }
                return endpointList;
            }
            // Callers get an empty list rather than null when no contact is wrapped.
            return new List<LyncAddin.LyncNativeInterfaces.ILContactEndpoint>();

        }
        /// <summary>
        /// Returns URI of the contact
        /// </summary>
        public string Uri
        {
            get
            {
                if (NativeContact != null)
                {
                    return NativeContact.Uri;
                }
                return string.Empty;
            }

        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equality compares URIs only. A wrapper with no contact is unequal to everything,
            // including itself.
            if (obj != null && obj is LNContact && NativeContact != null)
            {
                return NativeContact.Uri.Equals(((LNContact)obj).Uri);
            }
            return false;
        }
        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Returns zero when there is no contact or no URI, and otherwise hashes the same URI
            // that Equals compares.
            if (NativeContact != null && NativeContact.Uri != null)
            {
                return Uri.GetHashCode();
            }
            return 0;
        }

    }
}
