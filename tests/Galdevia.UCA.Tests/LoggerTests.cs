/*
 * Checks the file logger end to end. The test writes lines at several levels to the process's log
 * file, then reads them back, picking out only the lines that carry a unique marker. It then rolls
 * the log and checks where those lines end up.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Galdevia.UCA.Logger;
using Xunit;

namespace Galdevia.UCA.Tests
{
    public class LoggerTests
    {
        /// <summary>
        /// The path the test expects the logger to write to: the process name plus .log, under a
        /// fixed folder in local application data. The test reads the file directly rather than
        /// asking the logger where it is.
        /// </summary>
        private static string LogFile()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Avaya", "Galdevia Communicator for Microsoft Lync", "log", Process.GetCurrentProcess().ProcessName + ".log");
        }

        [Fact]
        public void WritesLevelTimeAndFormattedText_DropsLinesPastMaximumPriority_AndRolls()
        {
            ILogger logger = new Galdevia.UCA.Logger.Logger();
            logger.RollLog();
            // A fresh GUID marker picks out this test's lines from whatever else the shared file
            // already holds.
            string marker = Guid.NewGuid().ToString("N");
            logger.SetMaximumPriority(TraceEventType.Information);
            logger.Write(TraceEventType.Information, "info {0} {1}", marker, 42);
            // Verbose lies past the Information maximum, so this line must be dropped, which is
            // why two matching lines are expected rather than three.
            logger.Write(TraceEventType.Verbose, "verbose " + marker);
            logger.DisplayExceptionStackTraces = false;
            // The text has braces but no arguments, and the expected line keeps them literally.
            // With stack traces off, only the exception's type and message follow the text.
            logger.Write(TraceEventType.Error, new InvalidOperationException("boom"), "error {braces} " + marker);

            string[] lines = File.ReadAllLines(LogFile()).Where(l => l.Contains(marker)).ToArray();
            Assert.Equal(2, lines.Length);
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} \[Information\] .*info " + marker + " 42$", lines[0]);
            Assert.Contains("[Error]", lines[1]);
            Assert.Contains("error {braces} " + marker + " InvalidOperationException: boom", lines[1]);

            logger.RollLog();
            // After a roll the marker's lines live in the .1 file, so the current file is either
            // gone or holds none of them.
            Assert.True(!File.Exists(LogFile()) || !File.ReadAllText(LogFile()).Contains(marker));
            Assert.Contains(marker, File.ReadAllText(LogFile() + ".1"));
        }
    }
}
