namespace Galdevia.UCA.ExchangeWebServices
{
    /// <summary>
    /// structure holding data for distant user. special attributes needed mainly for extending exchange's call history hover action
    /// </summary>
    public interface ICallHistoryRemoteUser
    {
        /// <summary>
        /// Phone number without extension
        /// </summary>
        string FarEndAddress { get; set; }

        /// <summary>
        /// extension only otherwise empty string
        /// </summary>
        string FarEndExtension { get; set; }

        /// <summary>
        /// Personal name of remote user
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// personal company name of remote user
        /// </summary>
        string CompanyName { get; set; }

        /// <summary>
        /// email address of remote user
        /// </summary>
        string Email { get; set; }

        /// <summary>
        /// SIP URI of remote user
        /// </summary>
        string SipURI { get; set; }

        /// <summary>
        /// number user (manager or call control server) can dial
        /// </summary>
        string DiallableNumber { get; set; }
    }
}
