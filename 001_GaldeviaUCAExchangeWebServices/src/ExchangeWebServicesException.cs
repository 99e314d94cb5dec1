using System;

namespace Galdevia.UCA.ExchangeWebServices
{
    /// <summary>
    /// base of the exceptions thrown by the exchange web services call history
    /// </summary>
    public class ExchangeWebServicesException : Exception
    {
        public ExchangeWebServicesException(string message) : base(message) { }

        public ExchangeWebServicesException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// connection to exchange (autodiscover, service) failed
    /// </summary>
    public class ExchangeConnectionException : ExchangeWebServicesException
    {
        public ExchangeConnectionException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// no default Conversation History folder found in the mailbox
    /// </summary>
    public class NoDefaultCallHistoryFolderException : ExchangeWebServicesException
    {
        public NoDefaultCallHistoryFolderException(string message) : base(message) { }
    }

    /// <summary>
    /// template files or brand image modified, removed or not found
    /// </summary>
    public class TemplateErrorException : ExchangeWebServicesException
    {
        public TemplateErrorException(string message) : base(message) { }
    }
}
