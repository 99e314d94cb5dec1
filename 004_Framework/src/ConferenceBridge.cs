using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;

namespace Framework
{
    /// <summary>
    /// A conference bridge read from HKCU\SOFTWARE\Contoso\Collaboration\ConferenceDetails\BridgeN:
    /// values Description, HostCode, ParticipantCode, HostWebCollaborationUrl, WebCollaborationUrl, DefaultAccessNumber
    /// and one sub key AccessNumberN per dial-in number.
    /// </summary>
    public class ConferenceBridge
    {
        private const string LOGTAG = "ConferenceBridge: ";

        private const string AccessNumberKeyPrefix = "AccessNumber";
        private static readonly Regex AccessNumberKeyMatch = new Regex(string.Format(@"^{0}\d+$", AccessNumberKeyPrefix), RegexOptions.IgnoreCase);

        public string Name { get; set; }

        public string Description { get; set; }

        public string HostCode { get; set; }

        public string ParticipantCode { get; set; }

        /// <summary>The link by which the host opens the web collaboration</summary>
        public string HostWebCollaborationUrl { get; set; }

        /// <summary>The link by which a participant joins the web collaboration</summary>
        public string WebCollaborationUrl { get; set; }

        public List<AccessNumber> AccessNumbers { get; private set; }

        public ConferenceBridge()
        {
            AccessNumbers = new List<AccessNumber>();
        }

        /// <summary>
        /// Loads the bridge with all its access numbers
        /// </summary>
        public void LoadFromRegistry(RegistryKey bridgeKey)
        {
            if (bridgeKey == null)
            {
                return;
            }

            Name = bridgeKey.Name.Substring(bridgeKey.Name.LastIndexOf('\\') + 1);
            Description = bridgeKey.GetValue("Description") as string;
            HostCode = bridgeKey.GetValue("HostCode") as string;
            ParticipantCode = bridgeKey.GetValue("ParticipantCode") as string;
            HostWebCollaborationUrl = bridgeKey.GetValue("HostWebCollaborationUrl") as string ?? string.Empty;
            WebCollaborationUrl = bridgeKey.GetValue("WebCollaborationUrl") as string ?? string.Empty;

            List<AccessNumber> numbers = new List<AccessNumber>();
            foreach (string subKeyName in bridgeKey.GetSubKeyNames())
            {
                if (AccessNumberKeyMatch.IsMatch(subKeyName))
                {
                    using (RegistryKey numberKey = bridgeKey.OpenSubKey(subKeyName))
                    {
                        AccessNumber number = new AccessNumber();
                        number.LoadFromRegistry(numberKey);
                        if (!string.IsNullOrEmpty(number.Number))
                        {
                            numbers.Add(number);
                        }
                    }
                }
            }
            AccessNumbers = numbers;
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Loaded " + Name + " with " + numbers.Count + " access numbers");
        }

        /// <summary>
        /// Loads the default bridge: only its default access number (value DefaultAccessNumber) if it names one, else all of them
        /// </summary>
        public void LoadDefaultFromRegistry(RegistryKey bridgeKey)
        {
            LoadFromRegistry(bridgeKey);
            string defaultNumber = bridgeKey == null ? null : bridgeKey.GetValue("DefaultAccessNumber") as string;
            if (!string.IsNullOrEmpty(defaultNumber))
            {
                List<AccessNumber> numbers = AccessNumbers.FindAll(n => n.Number == defaultNumber);
                if (numbers.Count > 0)
                {
                    AccessNumbers = numbers;
                }
            }
        }
    }
}
