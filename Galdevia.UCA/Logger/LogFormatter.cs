using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace Galdevia.UCA.Logger
{
    /// <summary>
    /// Lays out one log line: time, level, thread and message.
    /// </summary>
    public class LogFormatter
    {
        public virtual string Format(DateTime time, TraceEventType eventType, string message)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] [{2}] {3}",
                time, eventType, Thread.CurrentThread.ManagedThreadId, message);
        }
    }
}
