/*
 * Wraps a single REST-backed phone provider behind the platform service contract. The constructor
 * takes its managers from the bootstrapper and reads the switch delay. Initialize must then run to
 * initialize the factory and create the provider; until then ActiveProvider has no provider behind
 * it. SwitchMode and ChangeProviderTypeOnEnable move ActiveProvider, re-register event handlers
 * through the preferred device manager and enable the provider, with the phone provider as the
 * only possible target.
 */
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using OneXSparkXMLProvider;
using RestProvider;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Framework
{
    public class ACEService : IPlatformService
    {
        /// <summary>
        /// Prefix put in front of this class's log messages.
        /// </summary>
        private const string LOGTAG = "CSK1Config: ";

        private IConfigurationDataManager configurationDataManager;
        private PreferredDeviceManager deviceManager;

        private IProviderFactory restProvFactory = null;

        private IProvider phoneProvider = null;

        /// <summary>
        /// Number of milliseconds AddSwitchModeDelay sleeps after a mode switch that ends on the
        /// phone device type.
        /// </summary>
        private int switchModeTimer;

        public IProvider ActiveProvider { get; set; }

        public IFeaturePolicy FeaturePolicy { get; private set; }

        public ACEService(IBootstrapper bootstrapper, OneXProcessManager oneXProcessManager, IFeaturePolicy fp)
        {
            deviceManager = bootstrapper.PreferredDeviceManager;
            configurationDataManager = bootstrapper.ConfigurationDataManager;
            restProvFactory = new RestProviderFactory(bootstrapper);
            FeaturePolicy = fp;

            // int.Parse throws if the configured value is null or not a whole number, so a bad
            // setting stops construction.
            switchModeTimer = int.Parse(configurationDataManager.SwitchModeTimer);
        }

        public void Initialize()
        {
            restProvFactory.Initialize();
            // The factory must be initialized before providers can be created from it.
            DefineProviders();
        }

        private void DefineProviders()
        {
            IList<ProviderType> providerTypes = configurationDataManager.GetProviderTypes();
            // The provider is created only when the configured types include "restcm" or "rest";
            // otherwise phoneProvider and ActiveProvider stay null.
            if (providerTypes.Contains(ProviderType.GetProviderType("restcm")) || providerTypes.Contains(ProviderType.GetProviderType("rest")))
                phoneProvider = restProvFactory.CreateProvider();

            ActiveProvider = phoneProvider;
        }

        public bool IsActiveConfig
        {
            get
            {
                IList<ProviderType> providerTypes = configurationDataManager.GetProviderTypes();
                // Reads the configuration again on every call with the same test DefineProviders
                // used, so the answer can differ from whether a provider was actually created.
                return providerTypes.Contains(ProviderType.GetProviderType("restcm")) || providerTypes.Contains(ProviderType.GetProviderType("rest"));
            }
        }

        public string Type
        {
            get
            {
                return "cs1k";
            }
        }

        public bool SupportsMultipleModes
        {
            get
            {
                return false;
            }
        }

        public bool SupportsDeviceType(string deviceType)
        {
            // Only "phone" is accepted, and only after Initialize has created the provider.
            return ("phone".Equals(deviceType) && phoneProvider != null);
        }

        private IProvider GetProvider(string newDeviceType)
        {
            // The device type is ignored, and every request resolves to the single phone provider.
            return phoneProvider;
        }

        public ProviderType GetProviderType(string newDeviceType)
        {
            return ProviderType.GetProviderType("rest");
        }

        public bool SwitchMode(string newDeviceType, Tel telecommuterNumber)
        {
            // Enable is attempted only if this disable succeeds; a failed disable goes straight to
            // the delay and returns true.
            bool bDisabled = ActiveProvider.Disable();

            IProvider oldActiveProvider = ActiveProvider;
            ActiveProvider = GetProvider(newDeviceType);
            if (bDisabled)
            {
                deviceManager.SetEventHandlers();
            }

            // When enabling fails, the device manager first gets to handle a restart or login
            // error, and either one counts as a handled switch that returns true; otherwise the
            // previous provider is restored and re-enabled, and false is returned.
            if (bDisabled && !ActiveProvider.Enable())
            {
                //Enable Error
                ActiveProvider.Disable();

                if (deviceManager.HandleRestartRequired(ActiveProvider))
                {
                    return true;
                }
                else if (deviceManager.HandleLoginErrors(ActiveProvider))
                {
                    return true;
                }
                else
                {
                    //Restore old active provider.
                    ActiveProvider = oldActiveProvider;
                    // Handlers are re-registered before the restored provider is enabled.
                    deviceManager.SetEventHandlers();
                    ActiveProvider.Enable();

                    AddSwitchModeDelay();

                    return false;
                }
            }
            else
            {
                //Switch successful
                AddSwitchModeDelay();

                return true;
            }
        }

        private void AddSwitchModeDelay()
        {
            // The sleep blocks the calling thread, and it happens only when the active provider
            // ends up on the phone device type.
            if (ActiveProvider.DeviceType.Equals(UDC.AGENT_DEVICE_TYPE_PHONE))
            {
                Thread.Sleep(switchModeTimer);
            }
        }

        public bool ChangeProviderTypeOnEnable()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "CM/rest");
            // Acts only when the active provider is on the computer device type and a phone
            // provider exists; the configuration is set to "rest" before enabling, and the result
            // of Enable becomes the return value.
            if (ActiveProvider.DeviceType.Equals(UDC.AGENT_DEVICE_TYPE_COMPUTER) && phoneProvider != null)
            {
                ActiveProvider = phoneProvider;

                configurationDataManager.ActiveProviderType = GetProviderType(UDC.AGENT_DEVICE_TYPE_PHONE);
                deviceManager.SetEventHandlers();

                if (ActiveProvider.Enable())
                    return true;
            }

            return false;
        }

        public IProvider GetProvider(ProviderType providerType)
        {
            // Lookup by provider type is not supported here and gives null for every input.
            return null;
        }
    }
}
