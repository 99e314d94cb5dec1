/*
 * Manages up to three providers (computer, phone and telecommuter), each created from one shared
 * factory only when its provider type is listed in configuration. Initialize sets up the factory,
 * builds the providers and picks ActiveProvider from the configured active type, and it throws if
 * that choice has no provider. GetProviderType maps device-type strings to provider types.
 * SwitchMode hands the result to the active provider, which changes its login mode itself rather
 * than being swapped for another object. ChangeProviderTypeOnEnable falls back from computer to
 * phone when computer mode is not available.
 */
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using OneXSparkXMLProvider;
using System.Collections.Generic;
using System.Diagnostics;

namespace Framework
{
    public class AuraService : IPlatformService
    {
        private const string LOGTAG = "AuraConfig: ";

        private IConfigurationDataManager configurationDataManager;
        private ILanguageManager languageManager;
        private PreferredDeviceManager deviceManager;

        private IProviderFactory provFactory = null;
        private IProvider computerProvider = null;
        private IProvider phoneProvider = null;
        private IProvider telecommuterProvider = null;

        public IProvider ActiveProvider { get; set; }

        public IFeaturePolicy FeaturePolicy { get; private set; }

        public AuraService(IBootstrapper bootstrapper, OneXProcessManager oneXProcessManager, IFeaturePolicy fp)
        {
            deviceManager = bootstrapper.PreferredDeviceManager;
            configurationDataManager = bootstrapper.ConfigurationDataManager;
            languageManager = bootstrapper.LanguageManager;
            provFactory = new OneXProviderFactory(bootstrapper, oneXProcessManager);
            FeaturePolicy = fp;
        }

        public void Initialize()
        {
            provFactory.Initialize();
            DefineProviders();
        }

        /// <summary>
        /// Returns null both for an unrecognised type and for a known type whose provider was not
        /// configured.
        /// </summary>
        public IProvider GetProvider(ProviderType providerType)
        {
            if (providerType == ProviderType.GetProviderType(CM.CM323))
            {
                return computerProvider;
            }
            else if (providerType == ProviderType.GetProviderType(CM.C323SC))
            {
                return phoneProvider;
            }
            else if (providerType == ProviderType.GetProviderType(CM.CM_TELECOMMUTER))
            {
                return telecommuterProvider;
            }

            return null;
        }

        private void DefineProviders()
        {
            IList<ProviderType> providerTypes = configurationDataManager.GetProviderTypes();

            // Only create providers we are configured to use.
            if (providerTypes.Contains(ProviderType.GetProviderType(CM.CM323)))
                computerProvider = provFactory.CreateProvider();
            // Each listed type gets its own provider instance from the same factory.
            if (providerTypes.Contains(ProviderType.GetProviderType(CM.C323SC)))
                phoneProvider = provFactory.CreateProvider();
            if (providerTypes.Contains(ProviderType.GetProviderType(CM.CM_TELECOMMUTER)))
                telecommuterProvider = provFactory.CreateProvider();

            // If the configured active provider type is bogus, set it
            // to one of what we are configured to use.
            if (!providerTypes.Contains(configurationDataManager.ActiveProviderType))
                configurationDataManager.ChangeActiveProviderTypeToDefault();

            // CM.CM323 selects the computer provider, CM.CM_TELECOMMUTER selects the telecommuter
            // provider, and any other type falls through to the phone provider. For example, a
            // configuration listing only CM.C323SC with active type CM.C323SC gives the phone
            // provider.
            if (configurationDataManager.ActiveProviderType == ProviderType.GetProviderType(CM.CM323))
            {
                ActiveProvider = computerProvider;
            }
            else if (configurationDataManager.ActiveProviderType == ProviderType.GetProviderType(CM.CM_TELECOMMUTER))
            {
                ActiveProvider = telecommuterProvider;
            }
            else
            {
                ActiveProvider = phoneProvider;
            }

            // Reached when the chosen provider was never created. One case is a listed active type
            // that is none of the three known ones while no phone provider exists. Startup then
            // fails with a localized message.
            if (ActiveProvider == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "active provider null.");
                throw new System.NullReferenceException(languageManager.GetDisplayText("String_CannotStartDueToError"));
            }
        }

        public bool IsActiveConfig
        {
            get
            {
                IList<ProviderType> providerTypes = configurationDataManager.GetProviderTypes();
                // Telecommuter alone does not make the configuration active; only CM.CM323 or
                // CM.C323SC does.
                return (providerTypes.Contains(ProviderType.GetProviderType(CM.CM323)) || providerTypes.Contains(ProviderType.GetProviderType(CM.C323SC))); ;
            }
        }

        public string Type
        {
            get
            {
                return CM.CM_PLATFORM_TYPE;
            }
        }

        public bool SupportsMultipleModes
        {
            get
            {
                // Counts the created providers. With computer and phone created the count is 2 and
                // the result is true; with only phone created it is 1 and the result is false.
                int numModes = 0;
                if (computerProvider != null)
                {
                    numModes++;
                }
                if (phoneProvider != null)
                {
                    numModes++;
                }
                if (telecommuterProvider != null)
                {
                    numModes++;
                }
                return numModes > 1;
            }
        }

        public bool SupportsDeviceType(string deviceType)
        {
            // Each device type string is supported only when its matching provider was created.
            return ((UDC.AGENT_DEVICE_TYPE_PHONE.Equals(deviceType) && phoneProvider != null)
                || (UDC.AGENT_DEVICE_TYPE_COMPUTER.Equals(deviceType) && computerProvider != null)
                || (UDC.AGENT_DEVICE_TYPE_TELECOMMUTER.Equals(deviceType) && telecommuterProvider != null));
        }

        public ProviderType GetProviderType(string newDeviceType)
        {
            if (UDC.AGENT_DEVICE_TYPE_COMPUTER.Equals(newDeviceType))
            {
                return ProviderType.GetProviderType(CM.CM323);
            }
            else if (UDC.AGENT_DEVICE_TYPE_TELECOMMUTER.Equals(newDeviceType))
            {
                return ProviderType.GetProviderType(CM.CM_TELECOMMUTER);
            }
            else
            {
                // Any other string, including the phone device type or null, maps to CM.C323SC.
                return ProviderType.GetProviderType(CM.C323SC);
            }
        }

        public bool SwitchMode(string newDeviceType, Tel telecommuterNumber)
        {
            if (UDC.AGENT_DEVICE_TYPE_TELECOMMUTER.Equals(newDeviceType))
            {
                // The telecommuter number is stored in both the device manager and the
                // configuration before switching, and only for the telecommuter device type.
                deviceManager.SelectedTelecommuterNumber = telecommuterNumber;
                configurationDataManager.TelecommuterNumber = telecommuterNumber;
            }

            // The current ActiveProvider performs the switch and its result is returned;
            // ActiveProvider itself is not replaced here.
            return ActiveProvider.SwitchLoginModeOnSpark(false, GetProviderType(newDeviceType), telecommuterNumber);
        }

        public bool ChangeProviderTypeOnEnable() // Only Aura.
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "CM/C323");

            if (ActiveProvider.DeviceType.Equals(UDC.AGENT_DEVICE_TYPE_COMPUTER) && phoneProvider != null)
            {
                // The fallback goes ahead only when enabling failed with ModeNotAvailable, and in
                // that case phone is also recorded as the preferred type. Any other error returns
                // false without changing providers.
                if (ActiveProvider.GetProviderEnableError() == ProviderEnableError.ModeNotAvailable)
                {
                    // Assume the error above comes only when we try to enable Computer mode (user cannot change mode), no
                    // other provider type would run into this error.
                    deviceManager.PreferredProviderType = ProviderType.GetProviderType(CM.C323SC);
                }
                else
                {
                    return false;
                }

                ActiveProvider = phoneProvider;
                configurationDataManager.ActiveProviderType = ProviderType.GetProviderType(CM.C323SC);
                // The configuration is updated and handlers are re-registered before the phone
                // provider is enabled, and its Enable result decides the return value.
                deviceManager.SetEventHandlers();

                if (ActiveProvider.Enable())
                    return true;
            }

            return false;
        }
    }
}
