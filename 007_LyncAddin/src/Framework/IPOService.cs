using System;

using System.Collections.Generic;


using System.Diagnostics;

using Galdevia.UCA.Logger;

using Galdevia.UCA.SparkManager;

using Microsoft.Practices.ServiceLocation;

namespace Framework
{
	/// <summary>
	/// Implements IP Office relationships among Spark providers
	/// </summary>
	public class IPOService : IPlatformService
	{
		#region Constants

		/// <summary>
		/// Holds string representing logging class identifier
		/// </summary>
		private const string LOGTAG = "IPOConfig: ";
		#endregion
		/// <summary>
		/// Configuration Data manager
		/// </summary>
		IConfigurationDataManager configurationDataManager;

		/// <summary>
		/// Language Manager
		/// </summary>
		ILanguageManager languageManager;

		/// <summary>
		/// Manager for switching devices
		/// </summary>
		PreferredDeviceManager deviceManager;

		/// <summary>
		/// Spark available providers
		/// </summary>
		IProviderFactory sparkProvFactory;

		/// <summary>
		/// IPO available providers
		/// </summary>
		IProviderFactory ipoRestProvFactory;

		/// <summary>
		/// Computer provider
		/// </summary>
		IProvider computerProvider;

		/// <summary>
		/// Phone Provider
		/// </summary>
		IProvider phoneProvider;

		/// <summary>
		/// current system provider
		/// </summary>
		public IProvider ActiveProvider { get; set; }

		/// <summary>
		/// current feature policy
		/// </summary>
		public IFeaturePolicy FeaturePolicy { get; private set; }

		public IPOService(IBootstrapper bootstrapper, OneXSparkXMLProvider.OneXProcessManager oneXProcessManager, IFeaturePolicy fp)
		{
			deviceManager = bootstrapper.PreferredDeviceManager;
			configurationDataManager = bootstrapper.ConfigurationDataManager;
			languageManager = bootstrapper.LanguageManager;
			sparkProvFactory = new OneXSparkXMLProvider.OneXProviderFactory(bootstrapper, oneXProcessManager);
			ipoRestProvFactory = new IPORestProvider.IPORestProviderFactory(bootstrapper);
			FeaturePolicy = fp;
		}

		/// <summary>
		/// Initialize the service
		/// </summary>
		public void Initialize()
		{
			sparkProvFactory.Initialize();
			ipoRestProvFactory.Initialize();
			DefineProviders();
		}

		/// <summary>
		/// Defines core providers using the remoteOffice flag if present
		/// </summary>
		private void DefineProviders()
		{
			IList<ProviderType> providerConfig = configurationDataManager.GetProviderTypes();
			if (providerConfig.Contains(ProviderType.GetProviderType("ipocm")))
			{
				computerProvider = sparkProvFactory.CreateProvider();
				//we need to modify the provider type here since we don't know this is
				//ipocm in the model provider
				providerConfig.Remove(ProviderType.GetProviderType("ipocm"));
				// After this swap the list holds cm323 instead of ipocm, so a stored cm323 active
				// type counts as configured in the check below.
				providerConfig.Add(ProviderType.GetProviderType("cm323"));
			}
			if (providerConfig.Contains(ProviderType.GetProviderType("iporest")))
			{
				phoneProvider = ipoRestProvFactory.CreateProvider();
			}

			// Any path that leaves ActiveProvider null is caught below and stops startup,
			// including a default type whose provider was not created.
			if (!providerConfig.Contains(configurationDataManager.ActiveProviderType))
			{
				configurationDataManager.ChangeActiveProviderTypeToDefault();
			}

			if (configurationDataManager.ActiveProviderType == ProviderType.GetProviderType("cm323"))
			{
				ActiveProvider = computerProvider;
			}
			else
			{
				// Every type other than cm323 selects the phone provider, which stays null unless
				// iporest is configured.
				ActiveProvider = phoneProvider;
			}

			if (ActiveProvider == null)
			{
				ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "active provider null.");
				// Startup is aborted with localized display text rather than running with no
				// provider.
				throw (new NullReferenceException(languageManager.GetDisplayText("String_CannotStartDueToError")));
			}
		}

		/// <summary>
		/// Returns true if the service is the active configuration
		/// </summary>
		public bool IsActiveConfig
		{
			get
			{
				IList<ProviderType> providerTypes = configurationDataManager.GetProviderTypes();
				// This reads the configuration on each call and does not depend on which providers
				// were created.
				return providerTypes.Contains(ProviderType.GetProviderType("ipocm")) ||
					providerTypes.Contains(ProviderType.GetProviderType("iporest"));
			}
		}

		/// <summary>
		/// Retuns the service type
		/// </summary>
		public string Type
		{
			get { return "ipo"; }
		}

		/// <summary>
		/// Check that the supported device types include the parameter
		/// </summary>
		/// <param name="deviceType"></param>
		/// <returns></returns>
		public bool SupportsDeviceType(string deviceType)
		{
			// A device type counts as supported only if DefineProviders created its provider, so
			// both answers are false before Initialize.
			return ("phone".Equals(deviceType) && phoneProvider != null) ||
				("computer".Equals(deviceType) && computerProvider != null);
		}

		/// <summary>
		/// Checks if more than 1 mode is available
		/// </summary>
		public bool SupportsMultipleModes
		{
			get
			{
				int numProviders = 0;
				if (computerProvider != null)
				{
					numProviders++;
				}
				if (phoneProvider != null)
				{
					numProviders++;
				}
				return (numProviders > 1);
			}
		}

		/// <summary>
		/// Gets a provider configured by its deviceType
		/// </summary>
		/// <param name="newDeviceType"></param>
		/// <returns></returns>
		private IProvider GetProvider(string newDeviceType)
		{
			// Any value other than "computer", including null, maps to the phone provider.
			if ("computer".Equals(newDeviceType))
			{
				return computerProvider;
			}
			return phoneProvider;
		}

		/// <summary>
		/// Converts a device type into a provider type
		/// </summary>
		/// <param name="newDeviceType"></param>
		/// <returns></returns>
		public ProviderType GetProviderType(string newDeviceType)
		{
			// As in GetProvider, any value other than "computer" maps to iporest.
			if ("computer".Equals(newDeviceType))
			{
				return ProviderType.GetProviderType("cm323");
			}
			return ProviderType.GetProviderType("iporest");
		}

		/// <summary>
		/// Switches the active device and enables it.  If an error occurs, will keep the original device in place
		/// </summary>
		/// <param name="newDeviceType"></param>
		/// <returns></returns>
		public bool SwitchMode(string newDeviceType, Tel telecommuterNumber)
		{
			//disable the active provider
			bool disabled = ActiveProvider.Disable();
			if (!disabled)
			{
				//keep the original provider in place if it could not be disabled
				return false;
			}
			//store the active provider
			IProvider origProvider = ActiveProvider;
			// Provider and type are saved together so a failed enable can restore both.
			ProviderType origProviderType = configurationDataManager.ActiveProviderType;
			//get the new provider
			ActiveProvider = GetProvider(newDeviceType);
			//it logs in as the provider type of its mode (as in ChangeProviderTypeOnEnable)
			configurationDataManager.ActiveProviderType = GetProviderType(newDeviceType);
			//if provider disabled
			if (disabled)
			{
				//set the event handlers
				deviceManager.SetEventHandlers();
			}
			//Enable the new provider
			if (disabled && !ActiveProvider.Enable())
			{
				//disable the new provider and return false if there was a problem enabling it
				ActiveProvider.Disable();
				// When restart or login handling reports the case handled, true is returned with
				// the new, disabled provider still active and the original not re-enabled.
				if (deviceManager.HandleRestartRequired(ActiveProvider))
				{
					return true;
				}

				if (deviceManager.HandleLoginErrors(ActiveProvider))
				{
					return true;
				}

				//set the active provider back to the original if there was a problem enabling the new one
				ActiveProvider = origProvider;
				// The type is restored alongside the provider so the stored type always matches
				// ActiveProvider.
				configurationDataManager.ActiveProviderType = origProviderType;
				//set the event handlers
				deviceManager.SetEventHandlers();
				//re-enable the old provider
				ActiveProvider.Enable();
				// False is returned after rollback whether or not the original provider
				// re-enabled.
				return false;
			}
			return true;
		}

		/// <summary>
		/// If the CM/IPOrest provider fails on enable, changes the device type to the iporest provider
		/// </summary>
		public bool ChangeProviderTypeOnEnable()
		{
			ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "CM/iporest");
			//Only do this for the computer provider
			if (ActiveProvider.DeviceType.Equals("computer") && phoneProvider != null)
			{
				// The fallback only runs from the computer provider to an existing phone provider.
				// Provider and type change together, and handlers are re-registered before
				// enabling.
				ActiveProvider = phoneProvider;
				configurationDataManager.ActiveProviderType = GetProviderType("phone");
				deviceManager.SetEventHandlers();
				if (ActiveProvider.Enable())
				{
					return true;
				}
			}
		
			// False covers both "no fallback possible" and "phone failed to enable". In the latter
			// case the phone provider stays active.
			return false;
		}

		/// <summary>
		/// Gets a specific provider by type
		/// </summary>
		/// <param name="providerType"></param>
		/// <returns></returns>
		public IProvider GetProvider(ProviderType providerType)
		{
			//Does not apply for IPO, which only has one computerprovider
			return null;
		}
	}
}
