/*
 * Tests the configuration manager reading settings from a per-test registry key through
 * RegistryHelper, and the audio and message-waiting managers fed with event arguments as the
 * provider would send them. Each test writes its registry values first and only then constructs
 * ConfigurationDataManager, which reads the key as it stands; Dispose removes the whole key tree
 * afterwards. The managers get a bootstrapper made by Fake<T>, a RealProxy whose every call
 * returns the default of its return type. The service locator is pointed at LoggerLocator once for
 * the class, so the managers' logging resolves to one Logger.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using CommonServiceLocator;
using Framework;
using Galdevia.UCA.Logger;
using Microsoft.Win32;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// ConfigurationDataManager over RegistryHelper (Mono emulates the registry), and the audio and message
    /// waiting managers as the bootstrapper creates them, fed with the provider's events.
    /// </summary>
    public class ConfigurationAndManagersTests : IDisposable
    {
        // A product key of its own, so that other tests' settings under the add-in's key are not touched.
        private readonly string productKey = "SOFTWARE\\Galdevia\\ConfigurationTests-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// A static constructor runs once, before the first instance is made, so the locator
        /// provider is in place before any manager is constructed in any test of the class.
        /// </summary>
        static ConfigurationAndManagersTests()
        {
            ServiceLocator.SetLocatorProvider(() => new LoggerLocator());
        }

        /// <summary>
        /// xUnit calls this after each test; passing false for throwOnMissingSubKey keeps a test
        /// that never created the key from failing during cleanup.
        /// </summary>
        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(productKey, false);
        }

        /// <summary>
        /// nameValues is read as alternating name and value, so ("A","1","B","2") writes A=1 and
        /// B=2 as strings, and the count is expected to be even. Called with no pairs, it only
        /// opens the key and builds a new manager over what earlier calls left there, which is how
        /// a setting's persistence is checked.
        /// </summary>
        private ConfigurationDataManager CreateConfiguration(params string[] nameValues)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(productKey))
            {
                for (int i = 0; i < nameValues.Length; i += 2)
                {
                    key.SetValue(nameValues[i], nameValues[i + 1]);
                }
            }
            // The second RegistryHelper key name is never written by these tests, so every value
            // comes from productKey.
            return new ConfigurationDataManager(new Fake<IBootstrapper>().Object, new RegistryHelper(productKey, productKey + "-x64"));
        }

        [Fact]
        public void IPODialPlanFromRegistry_ReachesDiallingRules_WithPlatformAndProviderType()
        {
            // The IPOREST values go in a subkey of the product key and are written before the
            // manager exists, so they are there when it reads them.
            using (RegistryKey ipo = Registry.CurrentUser.CreateSubKey(productKey + "\\" + Constants.IPOREST_REGISTRY_SUBKEY))
            {
                ipo.SetValue(Constants.IPOREST_REGISTRY_SERVER_IP, "127.0.0.1");
                ipo.SetValue(Constants.IPOREST_REGISTRY_DP_OUTSIDE_CODE, "9");
                ipo.SetValue(Constants.IPOREST_REGISTRY_DP_COUNTRY_CODE, "1");
                ipo.SetValue(Constants.IPOREST_REGISTRY_DP_AREA_CODE, "613");
                ipo.SetValue(Constants.IPOREST_REGISTRY_DP_PBX_PREFIX, "555");
                ipo.SetValue(Constants.IPOREST_REGISTRY_DP_INTERNATIONAL_CODE, "011");
                ipo.SetValue(Constants.IPOREST_REGISTRY_DP_LONG_DISTANCE_CODE, "1");
                ipo.SetValue(Constants.IPOREST_REGISTRY_DP_EXTENSION_LENGTH_LIST, "4");
                ipo.SetValue(Constants.IPOREST_REGISTRY_DP_NATIONAL_PHONE_LENGTH_LIST, "10");
                ipo.SetValue(Constants.IPOREST_REGISTRY_DP_INCLUDE_AREA_CODE, "1");
            }
            // iporest is both supported and active; the asserts that follow tie that to an IPO
            // environment, the phone device type and no video.
            IConfigurationDataManager config = CreateConfiguration(
                Constants.SUPPORTED_PROVIDERS, "ipocm,iporest", Constants.ACTIVE_PROVIDER, "iporest");

            Assert.True(config.IsIPOEnvironment);
            Assert.Equal(ProviderType.GetProviderType("iporest"), config.ActiveProviderType);
            Assert.Equal(Constants.DEVICE_TYPE_PHONE, config.CurrentDeviceType);
            Assert.False(config.IsVideoSupported);

            DiallingRules rules = config.DiallingRules;
            Assert.Equal("9", rules.OutsideLinePrefix);
            Assert.Equal("613", rules.LocalCallPrefix);
            // Worked example from the values above: the four digits 0123 match extension length 4,
            // so the number is built as + country 1, area 613, PBX prefix 555 and 0123, giving
            // +16135550123.
            Assert.Equal("+16135550123", rules.NormalizeUri("0123", true));
            Assert.Equal("127.0.0.1", config.IPORestServerIP);

            // the user's switch to the computer is kept for the next start
            config.ActiveProviderType = ProviderType.GetProviderType("cm323");
            // A new manager over the same key reports cm323, so the setter must have written the
            // choice back to the registry; the device type that follows from cm323 is the
            // computer.
            Assert.Equal(ProviderType.GetProviderType("cm323"), CreateConfiguration().ActiveProviderType);
            Assert.Equal(Constants.DEVICE_TYPE_COMPUTER, CreateConfiguration().CurrentDeviceType);
        }

        [Fact]
        public void ProviderRules_DefaultProviderAndSipEndpoint_AndAbsentValuesTakeDefaults()
        {
            // cm323sc is active with SIP signalling, and the default provider iporest is not in
            // the supported list, which the last part of the test relies on.
            IConfigurationDataManager config = CreateConfiguration(
                Constants.SUPPORTED_PROVIDERS, "cm323,cm323sc", Constants.DEFAULT_PROVIDER, "iporest",
                Constants.ACTIVE_PROVIDER, "cm323sc", Constants.SignalProtocol, "SIP", Constants.ThreadPoolSize, "8");

            Assert.False(config.IsIPOEnvironment);
            Assert.True(config.IsSIPEndPoint);
            // ThreadPoolSize comes from the string "8" in the registry; the two settings never
            // written are expected to equal the defaults in Constants.
            Assert.Equal(8, config.ThreadPoolSize);
            Assert.Equal(Constants.Set_Call_Fwd_Waiting_Timer_DEFAULT, config.OneXSetCallFwdWaitingTimer);
            Assert.Equal(Constants.DefaultDaysToCertExpiration.ToString(), config.CertificateExpiryNotificationTime);

            // a SIP endpoint cannot share control of the desk phone
            Assert.True(config.ResetCM323SCActiveProviderForSipEndpoint());
            Assert.Equal(ProviderType.GetProviderType("cm323"), config.ActiveProviderType);
            // A second call finds the provider already changed to cm323 and returns false, so the
            // reset happens only once.
            Assert.False(config.ResetCM323SCActiveProviderForSipEndpoint());

            // a default provider that is not supported falls back to the first supported one
            config.ActiveProviderType = ProviderType.GetProviderType("cm323sc");
            config.ChangeActiveProviderTypeToDefault();
            Assert.Equal(ProviderType.GetProviderType("cm323"), config.ActiveProviderType);
        }

        [Fact]
        public void AudioDevicesFromProviderEvents_DeviceChosenByEngine_VolumeAndSpeakerMute()
        {
            // Initialize is called on the manager before any event is handed in.
            IAudioManager audio = new AudioManager(new Fake<IBootstrapper>().Object);
            audio.Initialize();

            // The first devices response marks Speakers preferred at volume 40 and Headset not
            // preferred at 60. The test expects the dictionaries to be keyed by device name in
            // list order, and the selected speaker and its volume to be taken from the preferred
            // entry.
            audio.HandleAudioEvent(DevicesResponse("Speakers"));
            Assert.Equal(new[] { "Speakers", "Headset" }, audio.SpeakerDeviceDictionary.Keys);
            Assert.Equal(new[] { "Headset Mic" }, audio.MicrophoneDeviceDictionary.Keys);
            Assert.Equal("Speakers", audio.SelectedSpeakerDevice);
            Assert.Equal("Headset Mic", audio.SelectedMicrophoneDevice);
            Assert.Equal(40, audio.SpeakerVolumeLevel);

            // the engine reports the headset chosen
            audio.HandleAudioEvent(DevicesResponse("Headset"));
            Assert.Equal("Headset", audio.SelectedSpeakerDevice);
            // The speaker volume follows the newly selected device, so it becomes Headset's 60.
            Assert.Equal(60, audio.SpeakerVolumeLevel);

            // A volume response for the playback device sets the speaker level to 20, and the
            // response for the record device with 90 must leave that level at 20.
            audio.HandleAudioEvent(new AudioSettingEventArgs(Constants.GetVolumeResponse, Constants.PlaybackDevice, 20));
            audio.HandleAudioEvent(new AudioSettingEventArgs(Constants.GetVolumeResponse, Constants.RecordDevice, 90));
            Assert.Equal(20, audio.SpeakerVolumeLevel);

            // Mute responses carry a status and a message. Status 0 with null counts as success
            // and sets the flag, status 1 with "failed" must leave the flag unchanged, and only
            // the later successful unmute clears it.
            audio.HandleAudioEvent(new AudioSettingEventArgs(Constants.MuteSpeakerResponse, 0, null));
            Assert.True(audio.SpeakerMuteOnPC);
            audio.HandleAudioEvent(new AudioSettingEventArgs(Constants.UnMuteSpeakerResponse, 1, "failed"));
            Assert.True(audio.SpeakerMuteOnPC);
            audio.HandleAudioEvent(new AudioSettingEventArgs(Constants.UnMuteSpeakerResponse, 0, null));
            Assert.False(audio.SpeakerMuteOnPC);
        }

        [Fact]
        public void MessageWaitingFromProvider_RaisesChangedOncePerChange()
        {
            // The manager is initialized and enabled before the handler is attached; the handler
            // counts how many times the event is raised.
            IMessageWaitingManager manager = new MessageWaitingManager(new Fake<IBootstrapper>().Object);
            manager.Initialize();
            manager.Enable();
            int raised = 0;
            manager.MessageWaitingChanged += (s, e) => raised++;

            // Setting true twice raises the event once, because it is expected only when the value
            // changes; switching back to false raises it again, for a total of 2.
            manager.MessageWaiting = true;
            manager.MessageWaiting = true;
            Assert.Equal(1, raised);
            Assert.True(manager.MessageWaiting);

            manager.MessageWaiting = false;
            Assert.Equal(2, raised);
        }

        #region Helpers

        /// <summary>
        /// Builds a GetAudioDevicesResponse with two playback devices, one microphone and one
        /// ringer. preferredSpeaker chooses which playback entry carries the preferred flag, while
        /// the microphone and ringer are always preferred.
        /// </summary>
        private static AudioSettingEventArgs DevicesResponse(string preferredSpeaker)
        {
            return new AudioSettingEventArgs(Constants.GetAudioDevicesResponse,
                DeviceList(Device("playback", "Speakers", preferredSpeaker == "Speakers", 40), Device("playback", "Headset", preferredSpeaker == "Headset", 60)),
                DeviceList(Device("microphone", "Headset Mic", true, 0)),
                DeviceList(Device("ringer", "Speakers", true, 0)), true);
        }

        private static AudioDeviceInfo Device(string type, string name, bool preferred, int volume)
        {
            // Each device gets a fresh GUID string as its id, so no two calls share one. A volume
            // above zero sets the flag after it to true, which applies to the 40 and 60 playback
            // entries, and a volume of 0 sets it to false.
            return new AudioDeviceInfo(type, Guid.NewGuid().ToString(), name, "active", preferred, volume, volume > 0, true);
        }

        private static AudioDeviceList DeviceList(params AudioDeviceInfo[] devices)
        {
            AudioDeviceList list = new AudioDeviceList();
            list.SetDevices(new List<AudioDeviceInfo>(devices));
            return list;
        }

        /// <summary>The logger of the product behind the service locator.</summary>
        private class LoggerLocator : ServiceLocatorImplBase
        {
            /// <summary>
            /// The field is static, so although the provider lambda creates a new locator for each
            /// request, every locator hands out this same Logger.
            /// </summary>
            private static readonly ILogger logger = new Logger();

            protected override object DoGetInstance(Type serviceType, string key)
            {
                // Only ILogger resolves; a request for any other type gets null.
                return serviceType == typeof(ILogger) ? logger : null;
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                // No instances are listed for any type.
                yield break;
            }
        }

        /// <summary>
        /// Stand-in for the host's bootstrapper (the Lync add-in's, which needs the Lync client): every member answers
        /// with the default value of its type, so the managers find none of the other parts.
        /// </summary>
        private class Fake<T> : RealProxy
        {
            /// <summary>
            /// RealProxy builds the transparent proxy over typeof(T), which needs T to be an
            /// interface or a MarshalByRefObject type; IBootstrapper is used here.
            /// </summary>
            public Fake() : base(typeof(T))
            {
            }

            public T Object
            {
                get { return (T)GetTransparentProxy(); }
            }

            /// <summary>
            /// Answers every call without looking at its arguments. A value-type return gets a new
            /// default instance such as false or 0, reference types and void get null, and no out
            /// arguments are returned (null with count 0).
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                Type result = ((MethodInfo)call.MethodBase).ReturnType;
                object value = result.IsValueType && result != typeof(void) ? Activator.CreateInstance(result) : null;
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        #endregion
    }
}
