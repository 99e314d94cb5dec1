/*
 * Provides the adapter's loggers. GetLogger returns a new TraceLogger on each call, tagged with
 * the application id and the class type. Each of its four Log methods passes a TraceEventType and
 * its arguments to Write, which emits one Trace.WriteLine line. DummmyLogger implements the same
 * interface with empty bodies and one shared Instance.
 */
using System;
using System.Diagnostics;

namespace DesktopIntegration.Adapter
{
    /// <summary>The adapter's logger: one line per call, naming the class and the method.</summary>
    public interface ILogger
    {
        Type ClassType { get; set; }
        void LogDebug(string method, params string[] messages);
        void LogInfo(string method, params string[] messages);
        void LogWarning(string method, params string[] messages);
        void LogError(string method, params string[] messages);
    }

    /// <summary>Gives the logger of an application: its lines go to the trace listeners, tagged with the application id.</summary>
    public static class LoggingService
    {
        public static ILogger GetLogger(Type classType, string applicationId)
        {
            // A new logger is made on every call and nothing is cached, so two callers never share
            // a ClassType.
            return new TraceLogger(applicationId) { ClassType = classType };
        }

        private class TraceLogger : ILogger
        {
            private readonly string applicationId;

            public TraceLogger(string applicationId)
            {
                this.applicationId = applicationId;
            }

            public Type ClassType { get; set; }

            public void LogDebug(string method, params string[] messages) { Write(TraceEventType.Verbose, method, messages); }
            public void LogInfo(string method, params string[] messages) { Write(TraceEventType.Information, method, messages); }
            public void LogWarning(string method, params string[] messages) { Write(TraceEventType.Warning, method, messages); }
            public void LogError(string method, params string[] messages) { Write(TraceEventType.Error, method, messages); }

            private void Write(TraceEventType level, string method, string[] messages)
            {
                // For applicationId "app", level Warning, ClassType Foo, method "Bar" and messages
                // "a" and "b", the line is "app [Warning] Foo.Bar: a b". A null ClassType leaves
                // the class part empty, giving "app [Warning] .Bar: a b". The level is only text:
                // Trace.WriteLine takes no level, so the listeners receive every line.
                Trace.WriteLine(string.Format("{0} [{1}] {2}.{3}: {4}", applicationId, level,
                    ClassType != null ? ClassType.Name : string.Empty, method, string.Join(" ", messages)));
            }
        }
    }

    /// <summary>The logger used when no logger can be had: it writes nothing.</summary>
    public class DummmyLogger : ILogger
    {
        public static readonly DummmyLogger Instance = new DummmyLogger();

        public Type ClassType { get; set; }
        public void LogDebug(string method, params string[] messages) { }
        public void LogInfo(string method, params string[] messages) { }
        public void LogWarning(string method, params string[] messages) { }
        public void LogError(string method, params string[] messages) { }
    }
}
