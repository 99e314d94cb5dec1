/*
 * Contract for a contact: name, title, SIP URI, device name and work, mobile, home and other Tel
 * numbers. It offers lookups by phone type, by number and by hierarchy, plus self, native and
 * handled flags.
 */
using System;

namespace Framework
{
    public interface IContact
    {
        String Name { get; set; }
        String Title { get; set; }
        AddinURI SipUri { get; set; }
        String DeviceName { get; set; }
        Tel WorkTelUri { get; set; }
        Tel MobileTelUri { get; set; }
        Tel HomeTelUri { get; set; }
        Tel OtherTelUri { get; set; }
        bool IsSelf { get; }

        bool IsNativeContact { get; }
        void ClearNativeContact();

        bool HasBeenHandled { get; set; }

        Tel GetPhoneNumberByType(PhoneNumberType type);

        String GetDeviceTypeByNumber( AddinURI uri );

        string GetDeviceTypeByHierarchy();

        /// <summary>
        /// Any class satisfies this through the public ToString inherited from object.
        /// </summary>
        String ToString();

        String DTMFString { get; set; }

        String Email { get; }

        String CompanyName { get; }
    }

}
