/*
 * Loads conference settings from the current user's collaboration registry area into read-only
 * properties and answers host-credential lookups against them. ReadConferenceData drives the
 * loading: it reads the two size limits first, then the bridge list and the default bridge, which
 * are both filtered by those limits, and last it checks for a conference configuration key under
 * the classes root. Each loader opens or creates the same registry path on its own, so no key
 * handle is shared between calls. IsHostConferenceDetails reads ConferenceBridges, so
 * ReadConferenceData must have run before it.
 */
using System;
using System.Collections.Generic;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using Ionic.Zip;

namespace Framework
{
    public class ConferenceConfiguration
    {
        private const string LOGTAG = "ConferenceConfiguration: ";

        public List<ConferenceBridge> ConferenceBridges { get; private set; }

        public uint MaxNumberOfBridges { get; private set; }

        public uint MaxNumberOfAccessNumbers { get; private set; }

        public ConferenceBridge DefaultBridge { get; private set; }

        public bool ConferencingSupported { get; private set; }

        private enum ConferenceConfigurationRegistryElement
        {
            Version,
            MaxNumberOfBridges,
            MaxNumberOfAccessNumbers
        }

        /// <summary>
        /// Fallback limits, used when the registry has no value or its text does not parse as an
        /// unsigned integer.
        /// </summary>
        private const uint DefaultMaxNumberOfBridges = 10;
        private const uint DefaultMaxNumberOfAccessNumbers = 20;

        private const string BridgeKeyPrefix = "Bridge";
        private const string BridgeRegistryKeyFormat = BridgeKeyPrefix + "{0}";
        /// <summary>
        /// The pattern is not anchored, so Regex.IsMatch accepts any subkey name that contains
        /// Bridge followed by a digit, such as Bridge2 or Bridge2Old.
        /// </summary>
        private static readonly string BridgeKeyMatch = string.Format(@"{0}\d+", BridgeKeyPrefix);

        private uint GetMaxNumberOfBridges()
        {
            uint maxNumberOfBridges = DefaultMaxNumberOfBridges;

            using (var collaboration = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Contoso\\Collaboration"))
            {
                using (var conferenceDetails = collaboration.CreateSubKey(ApplicationData.CollaborationRegistryElement.ConferenceDetails.ToString()))
                {
                    uint asUint;
                    // The default is passed in as text, so a missing value yields "10", which
                    // parses back to the default; stored text that is not a non-negative integer
                    // fails TryParse and also keeps the default.
                    if (uint.TryParse((string)conferenceDetails.GetValue(ConferenceConfigurationRegistryElement.MaxNumberOfBridges.ToString(), maxNumberOfBridges.ToString()), out asUint))
                    {
                        maxNumberOfBridges = asUint;
                    }
                }
            }

            return maxNumberOfBridges;
        }

        private uint GetMaxNumberOfAccessNumbers()
        {
            uint maxNumberOfAccessNumbers = DefaultMaxNumberOfAccessNumbers;

            using (var collaboration = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Contoso\\Collaboration"))
            {
                using (var conferenceDetails = collaboration.CreateSubKey(ApplicationData.CollaborationRegistryElement.ConferenceDetails.ToString()))
                {
                    uint asUint;
                    // Same lookup as for bridges: absent or unparsable text keeps 20 as the limit.
                    if (uint.TryParse((string)conferenceDetails.GetValue(ConferenceConfigurationRegistryElement.MaxNumberOfAccessNumbers.ToString(), maxNumberOfAccessNumbers.ToString()), out asUint))
                    {
                        maxNumberOfAccessNumbers = asUint;
                    }
                }
            }

            return maxNumberOfAccessNumbers;
        }

        public ConferenceConfiguration()
        {
        }

        // Read data from the registry into the object model
        public void ReadConferenceData()
        {
            // The limits must be read before the loaders, because the loaders compare counts
            // against them; left at zero, no bridge and no default bridge would pass the filter.
            MaxNumberOfBridges = GetMaxNumberOfBridges();
            MaxNumberOfAccessNumbers = GetMaxNumberOfAccessNumbers();
            LoadDataFromRegistry();
            LoadDefaultBridge();
            LoadConferenceSupported();
        }

        private void LoadConferenceSupported()
        {
            using (var collaboration = Registry.ClassesRoot.OpenSubKey("contoso-conference-config"))
            {
                // OpenSubKey returns null when the key is absent, so support means only that the
                // key is present; a using block accepts a null reference.
                ConferencingSupported = (collaboration != null);
            }
        }

        private void LoadDataFromRegistry()
        {
            using (var collaboration = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Contoso\\Collaboration"))
            {
                using (var conferenceDetails = collaboration.CreateSubKey(ApplicationData.CollaborationRegistryElement.ConferenceDetails.ToString()))
                {
                    // On this early return ConferenceBridges keeps its previous value, which is
                    // null if no earlier load succeeded.
                    if (conferenceDetails == null)
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Unable to find Conference details in registry");
                        return;
                    }

                    conferenceDetails.GetValue(ConferenceConfigurationRegistryElement.Version.ToString(), string.Empty);

                    List<ConferenceBridge> newConferenceBridges = new List<ConferenceBridge>();

                    // Subkeys are visited in the order the registry returns them, and that order
                    // decides which bridges survive the cap below.
                    foreach (string subKeyName in conferenceDetails.GetSubKeyNames())
                    {
                        if (Regex.IsMatch(subKeyName, BridgeKeyMatch))
                        {
                            using (var subKey = conferenceDetails.OpenSubKey(subKeyName))
                            {
                                var bridge = new ConferenceBridge();
                                bridge.LoadFromRegistry(subKey);
                                // A bridge is kept only while fewer than MaxNumberOfBridges have
                                // been accepted and it has from 1 to MaxNumberOfAccessNumbers
                                // access numbers. With the default limits, a bridge with 21
                                // numbers is dropped, and of twelve valid bridges only the first
                                // ten are kept.
                                if (null != bridge
                                    && newConferenceBridges.Count < MaxNumberOfBridges
                                    && null != bridge.AccessNumbers
                                    && bridge.AccessNumbers.Count > 0
                                    && bridge.AccessNumbers.Count <= MaxNumberOfAccessNumbers)
                                {
                                    newConferenceBridges.Add(bridge);
                                }
                            }
                        }
                    }

                    // The property is assigned once, after the loop, so readers never see a partly
                    // built list.
                    ConferenceBridges = newConferenceBridges;
                }
            }
        }

        private void LoadDefaultBridge()
        {
            using (var collaboration = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Contoso\\Collaboration"))
            {
                using (var conferenceDetails = collaboration.CreateSubKey(ApplicationData.CollaborationRegistryElement.ConferenceDetails.ToString()))
                {
                    if (conferenceDetails == null)
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Unable to find default bridge in Registry");
                        return;
                    }

                    conferenceDetails.GetValue(ConferenceConfigurationRegistryElement.Version.ToString(), string.Empty);

                    List<ConferenceBridge> newConferenceBridges = new List<ConferenceBridge>();
                    // The DefaultBridge value holds the name of a bridge subkey. If the value is
                    // missing, defaultBridge is null, no subkey name equals it, and DefaultBridge
                    // keeps its previous value.
                    string defaultBridge = (string)conferenceDetails.GetValue("DefaultBridge");

                    foreach (string subKeyName in conferenceDetails.GetSubKeyNames())
                    {
                        // string.Equals is ordinal and case-sensitive, so the stored name must
                        // match the subkey name exactly.
                        if (Regex.IsMatch(subKeyName, BridgeKeyMatch) && subKeyName.Equals(defaultBridge))
                        {
                            using (var subKey = conferenceDetails.OpenSubKey(subKeyName))
                            {
                                var bridge = new ConferenceBridge();
                                // The default bridge is loaded through LoadDefaultFromRegistry,
                                // but it must pass the same access-number bounds as the listed
                                // bridges.
                                bridge.LoadDefaultFromRegistry(subKey);
                                if (null != bridge
                                    && newConferenceBridges.Count < MaxNumberOfBridges
                                    && null != bridge.AccessNumbers
                                    && bridge.AccessNumbers.Count > 0
                                    && bridge.AccessNumbers.Count <= MaxNumberOfAccessNumbers)
                                {
                                    DefaultBridge = bridge;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks if the passed number and passcode is consistent with the host conferee details
        /// in any one of the bridges.
        /// </summary>
        public bool IsHostConferenceDetails(string number, string passcode)
        {
            // Both inputs must be non-empty; otherwise the method returns false without reading
            // ConferenceBridges.
            if (!String.IsNullOrEmpty(number) && !String.IsNullOrEmpty(passcode))
            {
                foreach (ConferenceBridge conf in ConferenceBridges)
                {
                    // The == comparisons are ordinal, and both values must come from the same
                    // bridge: a HostCode from one bridge paired with a number from another bridge
                    // returns false.
                    if (conf.HostCode == passcode)
                    {
                        foreach (AccessNumber ac in conf.AccessNumbers)
                        {
                            if (ac.Number == number)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
    }
}
