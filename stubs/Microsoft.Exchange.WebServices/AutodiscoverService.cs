// Stands in for the EWS Managed API's autodiscover client (Microsoft.Exchange.WebServices.Autodiscover): it answers
// the user settings of a mailbox from ExchangeServer.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Exchange.WebServices.Data;

namespace Microsoft.Exchange.WebServices.Autodiscover
{
    public delegate bool AutodiscoverRedirectionUrlValidationCallback(string redirectionUrl);

    public enum AutodiscoverErrorCode
    {
        NoError,
        InvalidUser
    }

    public enum UserSettingName
    {
        SupportedExchangeVersions
    }

    public class GetUserSettingsResponse
    {
        public GetUserSettingsResponse()
        {
            Settings = new Dictionary<UserSettingName, object>();
        }

        public AutodiscoverErrorCode ErrorCode { get; internal set; }

        public IDictionary<UserSettingName, object> Settings { get; private set; }
    }

    public class AutodiscoverService
    {
        public AutodiscoverRedirectionUrlValidationCallback RedirectionUrlValidationCallback { get; set; }

        public bool UseDefaultCredentials { get; set; }

        /// <summary>Answers the requested settings of the user's mailbox.</summary>
        public GetUserSettingsResponse GetUserSettings(string userSmtpAddress, params UserSettingName[] userSettingNames)
        {
            // Unlike the EWS client, which sends an autodiscover request over the network, this
            // stub looks the address up in the in-memory ExchangeServer and never calls
            // RedirectionUrlValidationCallback.
            var response = new GetUserSettingsResponse();
            Mailbox mailbox = ExchangeServer.FindMailbox(userSmtpAddress);
            if (mailbox == null)
            {
                response.ErrorCode = AutodiscoverErrorCode.InvalidUser;
                return response;
            }
            if (userSettingNames.Contains(UserSettingName.SupportedExchangeVersions))
            {
                // every version up to the mailbox server's own
                response.Settings[UserSettingName.SupportedExchangeVersions] = string.Join(", ",
                    Enum.GetValues(typeof(ExchangeVersion)).Cast<ExchangeVersion>().Where(v => v <= mailbox.Version));
            }
            return response;
        }
    }
}
