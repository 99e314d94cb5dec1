using System;
using System.Collections.Generic;

namespace Galdevia.UCA.URIHandler
{
    /// <summary>
    /// The URI schemes the add-in can handle for the desktop
    /// </summary>
    public enum URIType
    {
        TEL,
        CALLTO,
        SIP,
        IM
    }

    /// <summary>
    /// The kinds of request a launch URI makes: a plain URI (NONE, the scheme decides), a call or a message
    /// </summary>
    public enum URIHandlerVerbType
    {
        NONE,
        CALL,
        MESSAGE
    }

    public enum URIHandlerCallingModeType
    {
        CALLING_MODE_AUDIO_CALL,
        CALLING_MODE_VIDEO_CALL
    }

    public enum URIHandlerLogMessageType
    {
        LOG_INFO,
        LOG_WARN,
        LOG_ERROR
    }

    /// <summary>
    /// A line for the application's log
    /// </summary>
    public class URIHandlerLogEventArgs : EventArgs
    {
        public URIHandlerLogEventArgs(URIHandlerLogMessageType logType, string message)
        {
            LogType = logType;
            Message = message;
        }

        public URIHandlerLogMessageType LogType { get; private set; }

        public string Message { get; private set; }
    }

    /// <summary>
    /// A request to call: the party as a tel: or sip: uri (a tel: uri may carry ",digits" to send once connected), the mode and the caller's context
    /// </summary>
    public class URIHandlerCallEventArgs : EventArgs
    {
        public URIHandlerCallEventArgs(string uri, URIHandlerCallingModeType callingMode, string context)
        {
            Uri = uri;
            CallingMode = callingMode;
            Context = context;
        }

        public string Uri { get; private set; }

        public URIHandlerCallingModeType CallingMode { get; private set; }

        public string Context { get; private set; }
    }

    /// <summary>
    /// A request to start an instant message conversation with the participants (sip: uris)
    /// </summary>
    public class URIHandlerMessageEventArgs : EventArgs
    {
        public URIHandlerMessageEventArgs(IList<string> participants, string context)
        {
            Participants = participants;
            Context = context;
        }

        public IList<string> Participants { get; private set; }

        public string Context { get; private set; }
    }
}
