/*
 * Classifies failures of the event WebSocket. WebSocketServiceException carries one
 * WebSocketServiceExceptionType, set by either constructor and read-only afterwards; the second
 * constructor also keeps the underlying exception as InnerException.
 */
using System;

namespace DesktopIntegration.Adapter
{
    public enum WebSocketServiceExceptionType
    {
        UnsupportedProtocol,
        UnsupportedScheme,
        UnableToConnect,
        InvalidHandshakeResponse,
        HandshakeNotComplete,
        ErrorWritingDataToStream,
        ErrorReadingDataFromStream,
        IncorrectURL,
        EndOfStreamException,
        NetworkFailure,
        SpecificIOException10054
    }

    /// <summary>A failure of the event WebSocket, with its kind.</summary>
    public class WebSocketServiceException : Exception
    {
        public WebSocketServiceExceptionType Type { get; private set; }

        /// <summary>
        /// Used when there is no underlying exception, so InnerException stays null.
        /// </summary>
        public WebSocketServiceException(string message, WebSocketServiceExceptionType type) : base(message)
        {
            Type = type;
        }

        public WebSocketServiceException(string message, Exception innerException, WebSocketServiceExceptionType type) : base(message, innerException)
        {
            Type = type;
        }
    }
}
