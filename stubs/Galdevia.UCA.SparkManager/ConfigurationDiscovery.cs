// Stand-in for the engine API's configuration discovery (Galdevia.UCA.SparkManager.ConfigurationDiscovery and
// .Helpers): reads the settings-file URL from the registry, fetches the file (file: or http: URL) and hands out its
// "SET name value" lines as discovery parameters; Directory* lines form the search directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Microsoft.Win32;

namespace Galdevia.UCA.SparkManager.Helpers
{
    public class DiscoverStoppedEventArgs : EventArgs
    {
        public int ReturnCode { get; set; }
        public string Directory { get; set; }
        public string EndState { get; set; }

        public override string ToString()
        {
            return "ReturnCode=" + ReturnCode + " Directory=" + Directory + " EndState=" + EndState;
        }
    }

    public class Discovery
    {
        public event EventHandler<DiscoverStoppedEventArgs> DiscoverStopped;

        internal void RaiseStopped(DiscoverStoppedEventArgs args)
        {
            EventHandler<DiscoverStoppedEventArgs> handler = DiscoverStopped;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}

namespace Galdevia.UCA.SparkManager.ConfigurationDiscovery
{
    using Galdevia.UCA.SparkManager.Helpers;

    public class SearchSettingsUpdatedEventArgs : EventArgs
    {
        public SearchDirectory SearchDirectory { get; set; }
    }

    public class DiscoveryParametersUpdatedEventArgs : EventArgs
    {
        public IEnumerable<KeyValuePair<string, string>> Parameters { get; set; }
    }

    public interface IConfigurationDiscovery
    {
        event EventHandler<SearchSettingsUpdatedEventArgs> DiscoverySearchSettingsUpdated;
        event EventHandler<DiscoveryParametersUpdatedEventArgs> DiscoveryParametersUpdated;
        Discovery CreateDiscoveryInstance();
        void StartAutoDiscovery(string regPath, string valueName, etSignalProtocol signalProtocol);
    }

    public class UriConfigurationDiscovery : IConfigurationDiscovery
    {
        private Discovery discovery;

        public event EventHandler<SearchSettingsUpdatedEventArgs> DiscoverySearchSettingsUpdated;
        public event EventHandler<DiscoveryParametersUpdatedEventArgs> DiscoveryParametersUpdated;

        public Discovery CreateDiscoveryInstance()
        {
            discovery = new Discovery();
            return discovery;
        }

        public void StartAutoDiscovery(string regPath, string valueName, etSignalProtocol signalProtocol)
        {
            if (regPath == null || valueName == null)
            {
                throw new ArgumentNullException(regPath == null ? "regPath" : "valueName");
            }
            string url = ReadUrl(regPath, valueName);
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                throw new FormatException("Settings file URL is not valid: " + url);
            }
            new Thread(() => Discover(uri)) { IsBackground = true }.Start();
        }

        private static string ReadUrl(string regPath, string valueName)
        {
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey key = root.OpenSubKey(regPath))
                {
                    object value = key == null ? null : key.GetValue(valueName);
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
            }
            return null;
        }

        private void Discover(Uri uri)
        {
            DiscoverStoppedEventArgs stopped = new DiscoverStoppedEventArgs { Directory = uri.ToString(), EndState = "completed" };
            try
            {
                string text;
                using (WebClient client = new WebClient())
                {
                    text = client.DownloadString(uri);
                }
                List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
                SearchDirectory directory = null;
                foreach (string rawLine in text.Split('\n'))
                {
                    string[] parts = rawLine.Trim().Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 2 || !parts[0].Equals("SET", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    string value = parts.Length == 3 ? parts[2].Trim().Trim('"') : string.Empty;
                    if (parts[1].StartsWith("Directory", StringComparison.OrdinalIgnoreCase))
                    {
                        directory = directory ?? new SearchDirectory();
                        if (parts[1].Equals("DirectoryServer", StringComparison.OrdinalIgnoreCase)) directory.server = value;
                        else if (parts[1].Equals("DirectoryPort", StringComparison.OrdinalIgnoreCase)) int.TryParse(value, out directory.port);
                        else if (parts[1].Equals("DirectorySearchBase", StringComparison.OrdinalIgnoreCase)) directory.searchBase = value;
                    }
                    else
                    {
                        parameters.Add(new KeyValuePair<string, string>(parts[1], value));
                    }
                }
                if (directory != null && DiscoverySearchSettingsUpdated != null)
                {
                    DiscoverySearchSettingsUpdated(this, new SearchSettingsUpdatedEventArgs { SearchDirectory = directory });
                }
                if (DiscoveryParametersUpdated != null)
                {
                    DiscoveryParametersUpdated(this, new DiscoveryParametersUpdatedEventArgs { Parameters = parameters });
                }
            }
            catch (Exception e)
            {
                stopped.ReturnCode = 1;
                stopped.EndState = "failed: " + e.Message;
            }
            if (discovery != null)
            {
                discovery.RaiseStopped(stopped);
            }
        }
    }
}
