/*
 * Plain data holder for the identity and contact details of a call's far end, filled in by whoever
 * builds the call history record. Every property is a settable auto-property with no checks, so
 * any of them stays null until it is set.
 */
namespace Galdevia.UCA.ExchangeWebServices
{
    /// <summary>
    /// The far end of a call in its call history record
    /// </summary>
    public class CallHistoryRemoteUser : ICallHistoryRemoteUser
    {
        public string FarEndAddress
        {
            get;
            set;
        }

        public string FarEndExtension
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string CompanyName
        {
            get;
            set;
        }

        public string Email
        {
            get;
            set;
        }

        public string SipURI
        {
            get;
            set;
        }

        public string DiallableNumber
        {
            get;
            set;
        }
    }
}
