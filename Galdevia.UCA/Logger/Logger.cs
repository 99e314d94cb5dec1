/*
 * Appends each log line to one file per process under the user's local application data and keeps
 * up to five rolled copies of it. Write drops lines by level, builds the text from the message,
 * its arguments and any exception, lays it out with the current LogFormatter and hands it to
 * Append. Append and RollLog take the same lock, so a roll never runs in the middle of an append.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Galdevia.UCA.Logger
{
    /// <summary>
    /// Writes the add-in's log lines, with their level and time, to a log file under the user's
    /// local application data. Lines less important than the maximum priority are dropped.
    /// </summary>
    public class Logger : ILogger
    {
        #region Constants

        private const string LOG_DIR = "Avaya\\Galdevia Communicator for Microsoft Lync\\log";
        /// <summary>
        /// Highest suffix RollLog keeps: the log rolls through .1 to .5, and whatever was in .5 is
        /// overwritten.
        /// </summary>
        private const int MAX_OLD_LOGS = 5;

        #endregion

        #region Fields

        private readonly object sync = new object();
        private readonly string logFile;
        /// <summary>
        /// Lines whose level compares greater than this are dropped.
        /// </summary>
        private TraceEventType maximumPriority = TraceEventType.Information;
        private bool displayExceptionStackTraces;
        private LogFormatter formatter = new LogFormatter();

        #endregion

        public Logger()
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                LOG_DIR.Replace('\\', Path.DirectorySeparatorChar));
            logFile = Path.Combine(dir, Process.GetCurrentProcess().ProcessName + ".log");
        }

        #region ILogger

        public bool DisplayExceptionStackTraces
        {
            set { displayExceptionStackTraces = value; }
        }

        public LogFormatter LogFormatter
        {
            // A null formatter falls back to the default layout, so Write can always call Format.
            set { formatter = value ?? new LogFormatter(); }
        }

        public void SetMaximumPriority(TraceEventType maximumPriority)
        {
            this.maximumPriority = maximumPriority;
        }

        public void Write(TraceEventType eventType, string message, params object[] args)
        {
            Write(eventType, null, message, args);
        }

        public void Write(TraceEventType eventType, Exception exception, string message, params object[] args)
        {
            // TraceEventType values grow as importance falls (Critical 1, Error 2, Warning 4,
            // Information 8, Verbose 16), so with the default Information a Verbose line is
            // dropped and a Warning kept.
            if (eventType > maximumPriority)
            {
                return;
            }
            string text = message ?? string.Empty;
            if (args != null && args.Length > 0)
            {
                // Braces that do not match the arguments make string.Format throw, so the
                // arguments are appended after the raw message instead; e.g. "x {1}" with the one
                // argument 7 gives "x {1} 7".
                try
                {
                    text = string.Format(text, args);
                }
                catch (FormatException)
                {
                    text = text + " " + string.Join(" ", args);
                }
            }
            if (exception != null)
            {
                text += " " + exception.GetType().Name + ": " + exception.Message;
                if (displayExceptionStackTraces)
                {
                    // The line then spans several lines of the file.
                    text += Environment.NewLine + exception.StackTrace;
                }
            }
            Append(formatter.Format(DateTime.Now, eventType, text));
        }

        public void RollLog()
        {
            lock (sync)
            {
                if (!File.Exists(logFile))
                {
                    return;
                }
                // Runs from the highest suffix down so each copy moves up before its own slot is
                // overwritten: .4 to .5, then .3 to .4, down to .1 to .2, then the live log to .1.
                for (int i = MAX_OLD_LOGS - 1; i >= 1; i--)
                {
                    string older = logFile + "." + i;
                    if (File.Exists(older))
                    {
                        File.Copy(older, logFile + "." + (i + 1), true);
                    }
                }
                File.Copy(logFile, logFile + ".1", true);
                File.Delete(logFile);
            }
        }

        #endregion

        private void Append(string line)
        {
            lock (sync)
            {
                try
                {
                    // Created on every append, so logging resumes even if the folder was removed.
                    Directory.CreateDirectory(Path.GetDirectoryName(logFile));
                    // IO and access failures are ignored, so a failed write never throws out of
                    // Write.
                    File.AppendAllText(logFile, line + Environment.NewLine);
                }
                catch (IOException)
                {
                    // The log must never stop the add-in.
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
