/*
 * Returns the full text of a file compiled as a WPF resource into the executing assembly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Resources;

namespace DesktopIntegration.Adapter
{
    public static class ResourceContentReader
    {
        public static string  ReadContent(string folder, string fileName)
        {
            // Folder "Data" and file "a.txt" give "/<assembly name>;component/Data/a.txt", a
            // relative resource URI.
            Uri uri = new Uri("/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/" + folder + "/" + fileName, UriKind.Relative);
            StreamResourceInfo info = Application.GetResourceStream(uri);
            StreamReader reader = new StreamReader(info.Stream);
            return reader.ReadToEnd();
        }
    }
}
