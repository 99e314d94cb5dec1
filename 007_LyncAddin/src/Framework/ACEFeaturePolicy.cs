/*
 * Reports which features the add-in offers on this platform. Every flag is fixed to false except
 * the three device-mode flags, which ask the preferred-device manager's active platform
 * configuration whether it supports the named device type.
 */
namespace Framework
{
	public class ACEFeaturePolicy : IFeaturePolicy
	{
		IConfigurationDataManager configurationDataManager;
		PreferredDeviceManager deviceManager;

		public ACEFeaturePolicy(IConfigurationDataManager conMgr, PreferredDeviceManager pdm)
		{
			configurationDataManager = conMgr;
			deviceManager = pdm;
		}

		public bool IsWebCollaborationSupported
		{
			get { return false; }
		}

        public bool ShowWebCollabImage
        {
            get { return false; }
        }

		public bool IsCallForwardSupported
		{
			get { return false; }
		}

		public bool IsCallHistorySupported
		{
			get { return false; }
		}

		public bool IsExtRequestSupported
		{
			get { return false; }
		}


        public bool IsConferenceSupported
        {
            get { return false; }
        }


        // the CS1K REST server offers no transfer action on its calls
        public bool IsCallTransferSupported
        {
            get { return false; }
        }


        public bool IsMWISupported
        {
            get { return false; }
        }


        public bool ShowMWIImage
        {
            get { return false; }
        }


        public bool IsVideoSupported
        {
            get { return false; }
        }


        /// <summary>
        /// Read again on each access rather than cached at construction, so this follows whichever
        /// platform configuration is active when it is asked. The same holds for the phone and
        /// telecommuter flags below, which differ only in the device-type string passed.
        /// </summary>
        public bool IsComputerModeSupported
        {
            get { return deviceManager.ActivePlatformConfig.SupportsDeviceType("computer"); }
        }


        public bool IsPhoneModeSupported
        {
            get { return deviceManager.ActivePlatformConfig.SupportsDeviceType("phone"); }
        }


        public bool IsTelecommuterSupported
        {
            get { return deviceManager.ActivePlatformConfig.SupportsDeviceType("telecommuter"); }
        }
    }
}
