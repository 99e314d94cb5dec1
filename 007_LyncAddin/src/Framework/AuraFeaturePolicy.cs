/*
 * Call features answer true outright, web collaboration and video are read from the configuration
 * manager on every access, and computer, phone and telecommuter modes are asked of the device
 * manager's active platform config, so those answers can change while the add-in runs.
 */
namespace Framework
{
    /// <summary>
    /// The features of the Aura platform (one-X engine): all the call features, and those that depend on the
    /// configuration (web collaboration, conferencing, video) as the configuration sets them.
    /// </summary>
    public class AuraFeaturePolicy : IFeaturePolicy
    {
        private IConfigurationDataManager configurationDataManager;
        PreferredDeviceManager deviceManager;

        /// <summary>
        /// Neither manager is checked here; a null one throws a NullReferenceException only when a
        /// property that reads it is first used.
        /// </summary>
        public AuraFeaturePolicy(IConfigurationDataManager conMgr, PreferredDeviceManager pdm)
        {
            configurationDataManager = conMgr;
            deviceManager = pdm;
        }

        public bool IsWebCollaborationSupported { get { return configurationDataManager.WebCollaborationSupported; } }

        /// <summary>
        /// Reads the same flag as IsWebCollaborationSupported, so the image shows exactly when the
        /// feature is supported.
        /// </summary>
        public bool ShowWebCollabImage { get { return configurationDataManager.WebCollaborationSupported; } }

        public bool IsConferenceSupported { get { return true; } }

        public bool IsCallTransferSupported { get { return true; } }

        public bool IsMWISupported { get { return true; } }

        public bool ShowMWIImage { get { return true; } }

        public bool IsVideoSupported { get { return configurationDataManager.IsVideoSupported; } }

        public bool IsCallForwardSupported { get { return true; } }

        public bool IsCallHistorySupported { get { return true; } }

        public bool IsExtRequestSupported { get { return true; } }

        /// <summary>
        /// ActivePlatformConfig is fetched again on each read, so the answer follows whichever
        /// platform config is active at that moment.
        /// </summary>
        public bool IsComputerModeSupported { get { return deviceManager.ActivePlatformConfig.SupportsDeviceType("computer"); } }

        public bool IsPhoneModeSupported { get { return deviceManager.ActivePlatformConfig.SupportsDeviceType("phone"); } }

        public bool IsTelecommuterSupported { get { return deviceManager.ActivePlatformConfig.SupportsDeviceType("telecommuter"); } }
    }
}
