using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// Helpers shared by the add-in's parts: install path and process, files and directories, processes of this user, window placement.
    /// </summary>
    public static class Utilities
    {
        private const string LOGTAG = "Utilities: ";

        private static readonly Regex PhonePattern = new Regex(@"^\s*\+?[\d\s\-\.\(\)/]*\d[\d\s\-\.\(\)/]*(\s*(x|ext\.?)\s*\d+)?\s*$", RegexOptions.IgnoreCase);

        #region Installation
        /// <summary>
        /// The directory the add-in runs from
        /// </summary>
        public static string GetInstallationPath()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            string location = entry != null ? entry.Location : Assembly.GetExecutingAssembly().Location;
            return string.IsNullOrEmpty(location) ? AppDomain.CurrentDomain.BaseDirectory : Path.GetDirectoryName(location);
        }

        /// <summary>
        /// The name of the add-in's process (the executable without .exe)
        /// </summary>
        public static string GetProcName()
        {
            return Process.GetCurrentProcess().ProcessName;
        }

        /// <summary>
        /// Where the user's configuration files are kept
        /// </summary>
        public static string GetUserConfigDirectoryPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Avaya\Galdevia Communicator for Microsoft Lync\config";
        }
        #endregion

        #region Files and directories
        public static void CreateDirectoryIfNeeded(string directory)
        {
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Created directory " + directory);
            }
        }

        public static bool CheckFileExistsInDirectory(string directory, string searchPattern)
        {
            return Directory.Exists(directory) && Directory.GetFiles(directory, searchPattern).Length > 0;
        }

        /// <summary>
        /// Total size in bytes of the files in the directory and its sub directories whose name ends with filter (all files if filter is empty)
        /// </summary>
        public static long GetDirectorySize(string directory, string filter)
        {
            if (!Directory.Exists(directory))
            {
                return 0;
            }
            return new DirectoryInfo(directory).GetFiles("*" + filter, SearchOption.AllDirectories).Sum(f => f.Length);
        }

        /// <summary>
        /// Deletes the oldest file of the given extension in the directory.
        /// Returns the bytes freed; when no such file is left, nothing more can be freed and it returns the rest of the directory's size.
        /// </summary>
        public static long DeleteOldestFile(string directory, string extension, string logtag)
        {
            FileInfo oldest = Directory.Exists(directory)
                ? new DirectoryInfo(directory).GetFiles("*" + extension).OrderBy(f => f.LastWriteTimeUtc).FirstOrDefault()
                : null;
            if (oldest == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, logtag + "No " + extension + " file left to delete in " + directory);
                return Math.Max(GetDirectorySize(directory, string.Empty), 1);
            }

            long length = oldest.Length;
            oldest.Delete();
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, logtag + "Deleted " + oldest.FullName + " (" + length + " bytes)");
            return length;
        }
        #endregion

        #region Processes and system
        /// <summary>
        /// The running processes of that name that belong to this user (in a VDI environment other users run theirs on the same machine: only those of this session count)
        /// </summary>
        public static ArrayList ProcessInstancesByUserName(string processName, bool vdiEnvironment)
        {
            ArrayList list = new ArrayList();
            int mySession = Process.GetCurrentProcess().SessionId;
            foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(processName)))
            {
                if (!vdiEnvironment || process.SessionId == mySession)
                {
                    list.Add(process);
                }
            }
            return list;
        }

        /// <summary>
        /// An instance of the Lync client is running that this add-in does not work with (another version than the configured process)
        /// </summary>
        public static bool IsIncompatibleLyncRunning(string clientProcessName, bool vdiEnvironment)
        {
            string configured = Path.GetFileNameWithoutExtension(clientProcessName ?? string.Empty);
            foreach (string name in new[] { "communicator", "lync" })
            {
                if (!name.Equals(configured, StringComparison.OrdinalIgnoreCase) && ProcessInstancesByUserName(name, vdiEnvironment).Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public static void CheckPCMemory()
        {
            Process me = Process.GetCurrentProcess();
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Memory: working set " + me.WorkingSet64
                + " private " + me.PrivateMemorySize64 + " managed " + GC.GetTotalMemory(false) + (Environment.Is64BitOperatingSystem ? " (64 bit OS)" : " (32 bit OS)"));
        }

        /// <summary>
        /// "xp", "vista", "win7", "win8" or "win10"
        /// </summary>
        public static string CheckOSVersion()
        {
            Version v = Environment.OSVersion.Version;
            if (v.Major < 6) return "xp";
            if (v.Major == 6 && v.Minor == 0) return "vista";
            if (v.Major == 6 && v.Minor == 1) return "win7";
            if (v.Major == 6) return "win8";
            return "win10";
        }
        #endregion

        #region Text
        /// <summary>
        /// The text is a phone number (digits with the usual separators, an optional + and extension) rather than a name
        /// </summary>
        public static bool IsPhonePattern(string text)
        {
            return !string.IsNullOrEmpty(text) && PhonePattern.IsMatch(text);
        }
        #endregion

        #region Windows
        /// <summary>
        /// The device transform of the screen the visual is on (DPI scaling)
        /// </summary>
        public static Matrix GetPresentationMatrix(Visual visual)
        {
            PresentationSource source = PresentationSource.FromVisual(visual);
            if (source != null && source.CompositionTarget != null)
            {
                return source.CompositionTarget.TransformToDevice;
            }
            return Matrix.Identity;
        }

        /// <summary>
        /// Places the window at the offset from the element's top left corner
        /// </summary>
        public static void SetWindowPos(Window window, FrameworkElement element, Point offset)
        {
            Point screen = element.PointToScreen(offset);
            Matrix matrix = GetPresentationMatrix(element);
            window.Left = screen.X / matrix.M11;
            window.Top = screen.Y / matrix.M22;
        }
        #endregion
    }
}
