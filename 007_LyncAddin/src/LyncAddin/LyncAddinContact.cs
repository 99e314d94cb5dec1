/*
 * Adapts a native Lync contact to the add-in's contact model. One constructor copies the name,
 * title, SIP URI and phone numbers from a native contact. The other builds a contact from a name,
 * a phone and a SIP address, with no native contact behind it. Email and company are read live
 * from the native contact on each access and fall back to empty strings when there is none.
 * ClearNativeContact removes that link, after which IsNativeContact is false.
 */
namespace LyncAddin
{
    using System.Collections.Generic;
    using Framework;
    using LyncNativeInterfaces;

    public class LyncAddinContact : AddinContact
    {
        private ILContact contact;
        private LyncAddinContactManager myLyncAddinContactManager;
        public LyncAddinContact(ILContact contact, LyncAddinContactManager contactManager)
            : base()
        {
            this.contact = contact;

            //set the contact details
            Name = contact.GetContactInformation(NativeAPI.ContactInformationType.DisplayName).ToString();
            Title = contact.GetContactInformation(NativeAPI.ContactInformationType.Title).ToString();
            SipUri = AddinURI.Create(contact.Uri);
            myLyncAddinContactManager = contactManager;
            DTMFString = null;

            //process the endpoints
            List<ILContactEndpoint> endpointList = contact.GetContactEndPointInformation();
            // Endpoints of other types are skipped. The IsNullOrEmpty checks keep the first
            // endpoint seen of each type: for two work phones listed A then B, WorkTelUri stays A.
            foreach (LyncAddin.LyncNativeInterfaces.ILContactEndpoint end in endpointList)
            {
                if (end.Type == NativeAPI.ContactEndpointType.WorkPhone)
                {
                    if (AddinURI.IsNullOrEmpty(WorkTelUri))
                    {
                        WorkTelUri = new TelURI(end.Uri);
                    }
                }
                else if (end.Type == NativeAPI.ContactEndpointType.MobilePhone)
                {
                    if (AddinURI.IsNullOrEmpty(MobileTelUri))
                    {
                        MobileTelUri = new TelURI(end.Uri);
                    }
                }
                else if (end.Type == NativeAPI.ContactEndpointType.HomePhone)
                {
                    if (AddinURI.IsNullOrEmpty(HomeTelUri))
                    {
                        HomeTelUri = new TelURI(end.Uri);
                    }
                }
                else if (end.Type == NativeAPI.ContactEndpointType.OtherPhone)
                {
                    if (AddinURI.IsNullOrEmpty(OtherTelUri))
                    {
                        OtherTelUri = new TelURI(end.Uri);
                    }
                }
            }
        }

        /// <summary>
        /// This constructor leaves contact and the manager null, so IsNativeContact and IsSelf are
        /// false, and Email and CompanyName return empty strings. The phone number goes into
        /// OtherTelUri only.
        /// </summary>
        public LyncAddinContact(string name, Tel tel, AddinURI sip)
        {
            Name = name;
            OtherTelUri = tel;
            SipUri = sip;
        }

        //Properties
        public override bool IsSelf
        {
            // Without a manager this is false. With a manager, the current native contact is
            // passed on, even after ClearNativeContact has set it to null.
            get { return myLyncAddinContactManager == null ? false : myLyncAddinContactManager.IsSelf(contact); }
        }

        public override bool IsNativeContact
        {
            get { return !(contact == null); }
        }

        public ILContact NativeContact 
        { 
            get { return contact; } 
        }

		public override void ClearNativeContact()
		{
			contact = null;
		}

        public override string Email
        {
            get
            {
                if (contact != null)
                {
                    // The cast requires the native value to be a string or null; any other type
                    // throws InvalidCastException. The same applies to the company value below.
                    return (string)contact.GetContactInformation(NativeAPI.ContactInformationType.PrimaryEmailAddress);
                }

                return string.Empty;
            }
        }

        public override string CompanyName
        {
            get
            {
                if (contact != null)
                {
                    return (string)contact.GetContactInformation(NativeAPI.ContactInformationType.Company);
                }

                return string.Empty;
            }
        }
    }
}
