/*
 * Resolves contacts from AddinURI, Tel or SipURI values, searches asynchronously, and checks
 * duplicate phone numbers and contact URIs.
 */
using System;

namespace Framework
{
    public interface IContactManager : IManageable
    {
        IContact MyContact { get; }
        IContact GetContact(AddinURI uri);
        IContact BuildContactFromTel(Tel number);
        IContact BuildContactFromSip(SipURI uri);
        IContact TryGetContactFromMyContacts(AddinURI uri);
        bool InDuplicatePhoneNumbers(AddinURI uri);
        IContact TryGetContactFromDuplicatePhoneNumbers(AddinURI uri);
        /// <summary>
        /// Returns void, so the caller gets results through callBack, not a return value, with
        /// state passed along.
        /// </summary>
        void BeginGetContact(object searchValue, string searchField, AsyncCallback callBack, object state);
        bool HasContactDuplicate(string contactUri);

        void Suspend();
    }

}
