using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;
using System.IO.Packaging; //to extract Content of .chm file
using System.Text;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /// <summary>
    /// This class is used to launch the html help file.
    /// It will launch the Windows default html viewer. Currently IE.
    /// </summary>
    public static class OnlineHelp
    {
        private static string LOGTAG = "OnlineHelp: ";
        
        /// <summary>
        /// Any failure to start the viewer is logged and shown to the user through the
        /// bootstrapper's popup manager. It is not rethrown.
        /// </summary>
        public static void LaunchHelp(IBootstrapper bootstrapper)
        {           
            if (!HtmlViewerExists())
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Viewer for .html files not defined, unable to launch help");
                return;
            }

            string curLocale = bootstrapper.LanguageManager.CurrentUICultureName;
            string filePath = HelpFilePath(curLocale);
            try
            {
                // Disposing releases only the Process object, not the launched viewer. The using
                // block also accepts the null that Process.Start can return when no new process is
                // created.
                using (Process process = Process.Start("file:///" + filePath + "index.html"))
                {                    
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Help page loaded." + "file:///" + filePath + "index.html");
                }
            }
			catch (OutOfMemoryException) {
				// Out-of-memory is rethrown so that only ordinary failures reach the logging
				// branch below.
				throw;
			}
			catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "HelpButton_Click; path=" + filePath + "\n" + e);
                bootstrapper.PopupManager.ShowErrorMsg(bootstrapper.LanguageManager.GetDisplayText("String_HelpUnavailable"));
            }            
        }        

        private static char[] invalidChars = Path.GetInvalidFileNameChars();

        /// <summary>
        /// Turns a package part URI into a flat file name. For example, "/images/a.png" loses its
        /// leading slash, and each character invalid in a file name, including '/', becomes '_',
        /// giving "images_a.png".
        /// </summary>
        private static string CreateFilenameFromUri(Uri uri)
        {
            string s = uri.OriginalString.TrimStart('/');
            StringBuilder filename = new StringBuilder(s.Length);

            foreach (char ch in s)
            {
                filename.Append(Array.IndexOf(invalidChars, ch) < 0 ? ch : '_');
            }

            return filename.ToString();
        }

        /// <summary>
        /// True only when HKEY_CLASSES_ROOT has an ".html" subkey. The key's contents are not
        /// inspected.
        /// </summary>
        public static bool HtmlViewerExists()
		{
			using(RegistryKey key = Registry.ClassesRoot.OpenSubKey(".html"))
			{
				return (key != null);
			}				
        }

        private static string defaultLocale = "en-US";
        private static string baseDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        public static string HelpFilePath(string locale)
        {
            string locale_norm = SettingsWindow.NormanizeLocaleFormat(locale);
            // The default locale maps to baseDir\help\, and any other normalized locale, for
            // example "fr-CA", maps to baseDir\fr-CA\help\.
            string path = baseDir + "\\" + (locale_norm == defaultLocale ? string.Empty : locale_norm + "\\") + "help\\";
            try
            {
                if (Directory.Exists(path))
                {
                    if (File.Exists(path + "index.html"))
                    {
                        return path;
                    }
                    else
                    {
                        string helpPackage = string.Empty;
                        // Takes the first matching zip in the order GetFiles returns. If none
                        // matches, helpPackage stays empty and the File.Exists check below fails.
                        foreach (FileInfo file in new DirectoryInfo(path).GetFiles())
                        {
                            var name = file.Name;
                            if (name.StartsWith("NN10850") && name.EndsWith(".zip"))
                            {
                                helpPackage = path + name;
                                break;
                            }
                        }
                        if (File.Exists(helpPackage))
                        {
                            // Free space is measured on the drive named by the first two
                            // characters of baseDir, such as "C:". Below 500000 bytes nothing is
                            // extracted, and control falls through to the not-found log.
                            long freeBytesAvailable = new DriveInfo(baseDir.Substring(0, 2)).AvailableFreeSpace;
                            if (freeBytesAvailable < 500000)
                                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Insufficient free space to install help files; free=" + freeBytesAvailable + "; path=" + path);
                            else
                            {
                                using (var pkg = Package.Open(helpPackage, FileMode.Open, FileAccess.Read))
                                {
                                    foreach (PackagePart part in pkg.GetParts())
                                    {
                                        string syncFilename = Path.Combine(path, CreateFilenameFromUri(part.Uri));
                                        using (Stream partStream = part.GetStream(FileMode.Open, FileAccess.Read))
                                        {
                                            using (Stream syncFileStream = File.OpenWrite(syncFilename))
                                            {
                                                byte[] data = new byte[4096];
                                                int byteRead;
                                                while ((byteRead = partStream.Read(data, 0, data.Length)) > 0)
                                                {
                                                    syncFileStream.Write(data, 0, byteRead);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Returns the folder after extraction without checking again that
                                // index.html now exists.
                                return path;
                            }
                        }
                    }
                }
                // Reached when the folder is missing, when it holds neither index.html nor a
                // matching package, or when free space is too low.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Help files not found; path=" + path);
            }
			catch (OutOfMemoryException) {
				throw;
			}
			catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information,  LOGTAG + "Failed to install help files; path="+ path + "\n"+ex);
            }
            return null;
        }
    }
}
