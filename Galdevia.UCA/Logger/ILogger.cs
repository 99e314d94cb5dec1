using System;
using System.Diagnostics;

namespace Galdevia.UCA.Logger
{
    /// <summary>
    /// The add-in's log: every part writes its trace lines through this interface,
    /// resolved with ServiceLocator.Current.GetInstance&lt;ILogger&gt;().
    /// </summary>
    public interface ILogger
    {
        /// <summary>Writes a line at the given level; args fill the message's format items.</summary>
        void Write(TraceEventType eventType, string message, params object[] args);

        /// <summary>Writes a line with an exception at the given level.</summary>
        void Write(TraceEventType eventType, Exception exception, string message, params object[] args);

        /// <summary>Lines less important than this level are dropped.</summary>
        void SetMaximumPriority(TraceEventType maximumPriority);

        /// <summary>Whether an exception's stack trace is written with it.</summary>
        bool DisplayExceptionStackTraces { set; }

        /// <summary>How each line is laid out.</summary>
        LogFormatter LogFormatter { set; }

        /// <summary>Closes the current log file and starts a new one, keeping the older ones.</summary>
        void RollLog();
    }
}
