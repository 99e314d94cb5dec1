using System;

namespace Framework
{
    /// <summary>
    /// A contact of the add-in: a name, a SIP address and the four phone numbers (work, mobile, home, other) it can be
    /// called on. The client-specific contact (LyncAddinContact) fills it from the client's contact.
    /// </summary>
    public abstract class AddinContact : IContact
    {
        /// <summary>
        /// The device type of a number that is none of the contact's.
        /// </summary>
        public const string UnknownDeviceType = "Unknown";

        protected AddinContact()
        {
        }

        public string Name { get; set; }

        public string Title { get; set; }

        public AddinURI SipUri { get; set; }

        public string DeviceName { get; set; }

        public Tel WorkTelUri { get; set; }

        public Tel MobileTelUri { get; set; }

        public Tel HomeTelUri { get; set; }

        public Tel OtherTelUri { get; set; }

        public bool HasBeenHandled { get; set; }

        public string DTMFString { get; set; }

        public abstract bool IsSelf { get; }

        public abstract bool IsNativeContact { get; }

        public abstract void ClearNativeContact();

        public virtual string Email
        {
            get { return string.Empty; }
        }

        public virtual string CompanyName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The number of the device type (work, mobile, home or other); null if the contact has none
        /// </summary>
        public Tel GetPhoneNumberByType(PhoneNumberType type)
        {
            if (type == null)
            {
                return null;
            }
            switch (type.ToString())
            {
                case "WORK":
                    return WorkTelUri;
                case "MOBILE":
                    return MobileTelUri;
                case "HOME":
                    return HomeTelUri;
                case "OTHER":
                    return OtherTelUri;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The device type (Work, Mobile, Home, Other) of one of the contact's numbers; Unknown if the number is none of them
        /// </summary>
        public string GetDeviceTypeByNumber(AddinURI uri)
        {
            if (AddinURI.IsNullOrEmpty(uri))
            {
                return UnknownDeviceType;
            }
            if (Matches(WorkTelUri, uri)) return Tel.DEFAULTWORKSTRING;
            if (Matches(MobileTelUri, uri)) return Tel.DEFAULTMOBILESTRING;
            if (Matches(HomeTelUri, uri)) return Tel.DEFAULTHOMESTRING;
            if (Matches(OtherTelUri, uri)) return Tel.DEFAULTOTHERSTRING;
            return UnknownDeviceType;
        }

        /// <summary>
        /// The device type to call the contact on: the first number it has of work, mobile, home, other
        /// </summary>
        public string GetDeviceTypeByHierarchy()
        {
            if (!AddinURI.IsNullOrEmpty(WorkTelUri)) return Tel.DEFAULTWORKSTRING;
            if (!AddinURI.IsNullOrEmpty(MobileTelUri)) return Tel.DEFAULTMOBILESTRING;
            if (!AddinURI.IsNullOrEmpty(HomeTelUri)) return Tel.DEFAULTHOMESTRING;
            if (!AddinURI.IsNullOrEmpty(OtherTelUri)) return Tel.DEFAULTOTHERSTRING;
            return UnknownDeviceType;
        }

        private static bool Matches(Tel number, AddinURI uri)
        {
            return !AddinURI.IsNullOrEmpty(number) && number.IntelligentEquals(uri);
        }

        public override string ToString()
        {
            return Name + " <" + SipUri + ">";
        }
    }
}
