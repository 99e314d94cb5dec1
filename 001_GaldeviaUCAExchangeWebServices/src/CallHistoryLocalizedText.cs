/*
 * Holds the caption strings that TemplateOperations writes into the call history HTML templates.
 * Each property is a plain settable string with no validation. The number, email, IM, duration and
 * start time labels are copied into the templates once, when InitializeTemplates runs, so later
 * changes to them do not reach templates already loaded.
 */
using Galdevia.UCA.Logger;
using Microsoft.Exchange.WebServices.Autodiscover;
using Microsoft.Exchange.WebServices.Data;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Timers;

namespace Galdevia.UCA.ExchangeWebServices
{
    /// <summary>
    /// Localized labels used in the call history templates
    /// </summary>
    public class CallHistoryLocalizedText : ICallHistoryLocalizedText
    {
        /// <summary>
        /// Get/Set label for the dialable number.
        /// </summary>
        public string NumberLabel
        {
            get;
            set;
        }

        public string EmailLabel
        {
            get;
            set;
        }

        public string ImLabel
        {
            get;
            set;
        }

        public string DurationLabel
        {
            get;
            set;
        }

        public string StartTimeLabel
        {
            get;
            set;
        }

        /// <summary>
        /// Written in place of the duration for missed calls. Unlike the other labels, it is read
        /// each time an item is built and is inserted without HTML encoding.
        /// </summary>
        public string MissedLabel
        {
            get;
            set;
        }
    }
}
