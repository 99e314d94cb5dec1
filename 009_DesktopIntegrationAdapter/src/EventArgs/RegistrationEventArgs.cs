/*
 * Event data carrying an error code and message, both set by the constructor and still writable
 * afterward.
 */
using System;

namespace DesktopIntegration.Adapter.EventArgs
{
    public class RegistrationEventArgs : System.EventArgs
    {
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }

        public RegistrationEventArgs(string errorCode, string errorMsg)
        {
            this.ErrorCode = errorCode;
            this.ErrorMessage = errorMsg;
        }
    }
}
