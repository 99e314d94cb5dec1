/*
 * Reports which telephony features are available for one platform. Most answers are fixed. Call
 * forwarding, message waiting, and the phone and telecommuter modes are worked out on every read
 * from the preferred-device manager's active provider or active platform configuration. As a
 * result, those answers follow whichever device or platform is active at that moment.
 */
using System;


namespace Framework
{
    public class IPOFeaturePolicy : IFeaturePolicy
    {
        private IConfigurationDataManager configurationDataManager;
        PreferredDeviceManager deviceManager;

        public IPOFeaturePolicy(IConfigurationDataManager conMgr, PreferredDeviceManager pdm)
        {
            configurationDataManager = conMgr;
            deviceManager = pdm;
        }

        public bool IsWebCollaborationSupported { get { return false; } }

        public bool ShowWebCollabImage { get { return false; } }

        public bool IsConferenceSupported { get { return false; } }

        /// <summary>
        /// Re-evaluated on every read: forwarding is offered only while the active provider's
        /// device type is "phone", and message waiting only while it is "computer".
        /// </summary>
        public bool IsCallForwardSupported { get { return deviceManager.ActiveProvider.DeviceType.Equals("phone"); } }

        public bool IsCallHistorySupported { get { return false; } }

        public bool IsExtRequestSupported { get { return false; } }

        public bool IsCallTransferSupported { get { return true; } }

        public bool IsMWISupported { get { return deviceManager.ActiveProvider.DeviceType.Equals("computer"); } }

        public bool ShowMWIImage { get { return false; } }

        public bool IsVideoSupported { get { return false; } }

        public bool IsComputerModeSupported { get { return false; } }

        /// <summary>
        /// Asks the active platform configuration rather than the active provider, so phone and
        /// telecommuter modes can be offered while another device type is in use.
        /// </summary>
        public bool IsPhoneModeSupported { get { return deviceManager.ActivePlatformConfig.SupportsDeviceType("phone"); } }

        public bool IsTelecommuterSupported { get { return deviceManager.ActivePlatformConfig.SupportsDeviceType("telecommuter"); } }
    }
}
