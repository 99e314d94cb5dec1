/*
 * Keeps the provider's last device report in three dictionaries keyed by device name (speakers,
 * microphones, ringers), along with the selected name for each role. Device, volume and mute
 * requests go to whichever provider is active when the call is made. HandleAudioEvent rebuilds the
 * dictionaries and selections from each device-list response, and updates the volume and
 * speaker-mute fields from the other responses. The request methods read the same fields through
 * CurrentDevices, so they can resend the full device set with one role replaced. The volume
 * warning needs Initialize to have run, because Initialize fetches the popup and language
 * managers.
 */
namespace Framework
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows;
    using Galdevia.UCA.Logger;
    using Microsoft.Practices.ServiceLocation;

    #region AudioManager

    /// <summary>
    /// The computer's audio devices as the active provider reports them (GetAudioDevicesResponse):
    /// the speakers, microphones and ringers, the ones in use and the speaker volume; and the requests
    /// that change them (device choice, volume, mute) sent through the active provider.
    /// </summary>
    public class AudioManager : IAudioManager
    {
        #region Member Variables

        private const string LOGTAG = "AudioManager: ";

        /// <summary>
        /// Kept so the popup and language managers can be taken in Initialize and the provider can
        /// be looked up on each request.
        /// </summary>
        private IBootstrapper myBootstrapper;
        private IPopupManager myPopupManager;
        private ILanguageManager myLanguageManager;

        /// <summary>
        /// Keyed by device Name. FillDictionary lets a later device with the same name replace an
        /// earlier one.
        /// </summary>
        private Dictionary<string, AudioDeviceInfo> speakerDeviceDictionary = new Dictionary<string, AudioDeviceInfo>();
        private Dictionary<string, AudioDeviceInfo> microphoneDeviceDictionary = new Dictionary<string, AudioDeviceInfo>();
        private Dictionary<string, AudioDeviceInfo> ringerDeviceDictionary = new Dictionary<string, AudioDeviceInfo>();

        /// <summary>
        /// Each holds the name of the preferred device from the last report. It is empty when the
        /// report had no preferred device of that kind, and the setter methods replace it when they
        /// send a choice.
        /// </summary>
        private string selectedMicrophoneDevice = String.Empty;
        private string selectedSpeakerDevice = String.Empty;
        private string selectedRingerDevice = String.Empty;
        private bool ringerEnabled = false;
        private bool secondaryRingerEnabled = false;
        /// <summary>
        /// Starts at the default until a device report, a GetVolumeResponse or SetAudioDeviceVolume
        /// replaces it.
        /// </summary>
        private int speakerVolumeLevel = Constants.DefaultPlaybackVolume;
        private bool speakerMuteOnPC = false;

        #endregion

        #region Constructor

        public AudioManager(IBootstrapper bootstrapper)
        {
            this.myBootstrapper = bootstrapper;
        }

        #endregion

        #region IManageable interface implementation

        public void Initialize()
        {
            // Needs a ServiceLocator already set up with an ILogger.
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Initializing");
            myPopupManager = myBootstrapper.PopupManager;
            myLanguageManager = myBootstrapper.LanguageManager;
        }

        public bool Enable()
        {
            return true;
        }

        public bool Disable()
        {
            // Only the dictionaries are emptied. The selected names, the volume and the mute flag
            // stay until the next report replaces them.
            speakerDeviceDictionary.Clear();
            microphoneDeviceDictionary.Clear();
            ringerDeviceDictionary.Clear();
            return true;
        }

        #endregion

        #region Provider events

        /// <summary>
        /// Takes an audio event of the provider: the device lists, the answer to a request or a device's volume.
        /// </summary>
        public void HandleAudioEvent(AudioSettingEventArgs e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "HandleAudioEvent " + e.EventType);

            switch (e.EventType)
            {
                case Constants.GetAudioDevicesResponse:
                    // Each report replaces the whole device set. The preferred device of each list
                    // becomes the selected one, and a missing list leaves its dictionary empty.
                    selectedSpeakerDevice = FillDictionary(speakerDeviceDictionary, e.Playback);
                    selectedMicrophoneDevice = FillDictionary(microphoneDeviceDictionary, e.Recording);
                    selectedRingerDevice = FillDictionary(ringerDeviceDictionary, e.Alerting);
                    ringerEnabled = e.RingerEnabled;
                    // False when the report carries no alerting list.
                    secondaryRingerEnabled = e.Alerting != null && e.Alerting.IsSecondaryRingingDeviceEnabled;

                    AudioDeviceInfo speaker;
                    // For example, a selected speaker "Headset" with Volume 40 and VolumeSpecified
                    // true sets the level to 40. With VolumeSpecified false, the earlier level
                    // stays.
                    if (speakerDeviceDictionary.TryGetValue(selectedSpeakerDevice, out speaker) && speaker.VolumeSpecified)
                    {
                        speakerVolumeLevel = speaker.Volume;
                    }
                    // When callers have set this flag, every device report re-runs the
                    // speaker-volume warning check.
                    if (AudioVolumCheck)
                    {
                        CheckPlayBackDeviceVolume();
                    }
                    break;

                case Constants.MuteSpeakerResponse:
                    // The mute flag changes only on status 0; any other code leaves it as it was.
                    if (e.StatusCode == 0)
                    {
                        speakerMuteOnPC = true;
                    }
                    break;

                case Constants.UnMuteSpeakerResponse:
                    if (e.StatusCode == 0)
                    {
                        speakerMuteOnPC = false;
                    }
                    break;

                case Constants.GetVolumeResponse:
                    // Only the playback volume is kept; responses for other device types are
                    // ignored.
                    if (Constants.PlaybackDevice.Equals(e.DeviceType, StringComparison.OrdinalIgnoreCase))
                    {
                        speakerVolumeLevel = e.Volume;
                    }
                    break;

                case Constants.SetAudioDevicesResponse:
                case Constants.SetVolumeResponse:
                    // A failure is only logged. The selection and volume that the request methods
                    // already stored locally are left as they are.
                    if (e.StatusCode != 0)
                    {
                        ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + e.EventType + " failed: " + e.StatusCode + " " + e.Reason);
                    }
                    break;
            }
        }

        /// <summary>
        /// Puts the devices of the list into the dictionary by name and returns the name of the preferred one.
        /// </summary>
        private static string FillDictionary(Dictionary<string, AudioDeviceInfo> dictionary, AudioDeviceList list)
        {
            // Cleared first so that devices missing from the new report do not remain.
            dictionary.Clear();
            if (list == null)
            {
                return String.Empty;
            }
            foreach (AudioDeviceInfo device in list.Devices)
            {
                dictionary[device.Name] = device;
            }
            // The first device flagged preferred, or null when there is none.
            AudioDeviceInfo preferred = list.GetPreferredDevice();
            return preferred == null ? String.Empty : preferred.Name;
        }

        #endregion

        #region Requests to the provider

        /// <summary>
        /// The provider in use, looked up when needed (the preferred device manager switches it).
        /// </summary>
        private IProvider ActiveProvider
        {
            // Looked up on each access. It is null when the bootstrapper has no preferred device
            // manager, and the request methods then send nothing.
            get { return myBootstrapper.PreferredDeviceManager == null ? null : myBootstrapper.PreferredDeviceManager.ActiveProvider; }
        }

        public void GetAudioDevicesStatus()
        {
            if (ActiveProvider != null)
            {
                ActiveProvider.GetAudioDevices();
            }
        }

        /// <summary>
        /// Sends the devices in use again (after a settings change).
        /// </summary>
        public void UpdateAudioSettings()
        {
            // Resends the current devices together with the ringer flags stored from the last
            // report or request.
            SetAudioDevices(CurrentDevices(), ringerEnabled, secondaryRingerEnabled);
        }

        public void SetAudioDevices(Dictionary<AudioInterface.Type, AudioDeviceInfo> audioDevices, bool alertEnabled, bool alertSecondaryDeviceEnabled)
        {
            // Stored even when there is no provider, so a later UpdateAudioSettings sends them.
            ringerEnabled = alertEnabled;
            secondaryRingerEnabled = alertSecondaryDeviceEnabled;
            if (ActiveProvider != null)
            {
                ActiveProvider.SetAudioDevices(audioDevices, alertEnabled, alertSecondaryDeviceEnabled);
            }
        }

        public void SetMicrophoneDevice(string device)
        {
            AudioDeviceInfo info;
            // A name that is not in the last report's microphones is ignored: neither the
            // selection nor the provider changes.
            if (device != null && microphoneDeviceDictionary.TryGetValue(device, out info))
            {
                // Starts from the full current set and replaces only the microphone, so the
                // provider receives the other roles unchanged.
                Dictionary<AudioInterface.Type, AudioDeviceInfo> devices = CurrentDevices();
                devices[AudioInterface.Type.RECORDING] = info;
                selectedMicrophoneDevice = device;
                SetAudioDevices(devices, ringerEnabled, secondaryRingerEnabled);
            }
        }

        public void SetSpeakerDevice(string device)
        {
            AudioDeviceInfo info;
            if (device != null && speakerDeviceDictionary.TryGetValue(device, out info))
            {
                Dictionary<AudioInterface.Type, AudioDeviceInfo> devices = CurrentDevices();
                devices[AudioInterface.Type.PLAYBACK] = info;
                selectedSpeakerDevice = device;
                SetAudioDevices(devices, ringerEnabled, secondaryRingerEnabled);
            }
        }

        /// <summary>
        /// The devices in use, by role.
        /// </summary>
        private Dictionary<AudioInterface.Type, AudioDeviceInfo> CurrentDevices()
        {
            // A new dictionary on every call, so callers can change it freely. A role is left out
            // when its selected name has no entry in its dictionary.
            Dictionary<AudioInterface.Type, AudioDeviceInfo> devices = new Dictionary<AudioInterface.Type, AudioDeviceInfo>();
            AudioDeviceInfo info;
            if (speakerDeviceDictionary.TryGetValue(selectedSpeakerDevice, out info))
            {
                devices[AudioInterface.Type.PLAYBACK] = info;
            }
            if (microphoneDeviceDictionary.TryGetValue(selectedMicrophoneDevice, out info))
            {
                devices[AudioInterface.Type.RECORDING] = info;
            }
            if (ringerDeviceDictionary.TryGetValue(selectedRingerDevice, out info))
            {
                devices[AudioInterface.Type.ALERTING] = info;
            }
            return devices;
        }

        public void SetAudioDeviceVolume(String deviceType, string deviceName, int volume, string deviceGUID)
        {
            // The local level is updated before the request and whether or not a provider exists.
            // A later GetVolumeResponse overwrites it.
            if (Constants.PlaybackDevice.Equals(deviceType, StringComparison.OrdinalIgnoreCase))
            {
                speakerVolumeLevel = volume;
            }
            if (ActiveProvider != null)
            {
                ActiveProvider.SetAudioDeviceVolume(deviceType, deviceName, volume, deviceGUID);
            }
        }

        public void GetAudioDeviceVolume(string deviceType, string deviceName, string deviceGUID)
        {
            if (ActiveProvider != null)
            {
                ActiveProvider.GetAudioDeviceVolume(deviceType, deviceName, deviceGUID);
            }
        }

        public void MuteUnmuteSpeaker(string deviceType, string deviceName, int volume, string deviceGUID)
        {
            if (ActiveProvider != null)
            {
                ActiveProvider.MuteUnmuteSpeaker(deviceType, deviceName, volume, deviceGUID);
            }
        }

        public void MuteMicrophone()
        {
            if (ActiveProvider != null)
            {
                ActiveProvider.MuteMicrophone();
                // Set at once, without waiting for any response, and only when a provider took the
                // request.
                AudioMuted = true;
            }
        }

        public void UnmuteMicrophone()
        {
            if (ActiveProvider != null)
            {
                ActiveProvider.UnmuteMicrophone();
                AudioMuted = false;
            }
        }

        public void MuteRemoteClient()
        {
            if (ActiveProvider != null)
            {
                ActiveProvider.MuteRemoteClient();
            }
        }

        public void UnMuteRemoteClient()
        {
            if (ActiveProvider != null)
            {
                ActiveProvider.UnMuteRemoteClient();
            }
        }

        /// <summary>
        /// Warns the user once when the speaker is muted or its volume is off.
        /// </summary>
        public void CheckPlayBackDeviceVolume()
        {
            // Shows the warning when the level is 0 or the speaker is muted. Because
            // UserWarnedForSpeakerVolume is set, it shows only once until someone clears that
            // flag, and it never shows before Initialize.
            if ((speakerVolumeLevel == 0 || speakerMuteOnPC) && !UserWarnedForSpeakerVolume && myPopupManager != null && myLanguageManager != null)
            {
                UserWarnedForSpeakerVolume = true;
                // The main window owns the message when a WPF application is running; otherwise
                // the owner is null.
                myPopupManager.ShowWarningMsg(Application.Current != null ? Application.Current.MainWindow : null,
                    myLanguageManager.GetDisplayText("String_SpeakerVolumeMuted"));
            }
        }

        #endregion

        #region State

        public bool AudioMuted { get; set; }

        public bool AudioVolumCheck { get; set; }

        public bool UserWarnedForSpeakerVolume { get; set; }

        public Dictionary<string, AudioDeviceInfo> SpeakerDeviceDictionary
        {
            get { return speakerDeviceDictionary; }
        }

        public Dictionary<string, AudioDeviceInfo> MicrophoneDeviceDictionary
        {
            get { return microphoneDeviceDictionary; }
        }

        public string SelectedMicrophoneDevice
        {
            get { return selectedMicrophoneDevice; }
        }

        public string SelectedSpeakerDevice
        {
            get { return selectedSpeakerDevice; }
        }

        public int SpeakerVolumeLevel
        {
            get { return speakerVolumeLevel; }
        }

        /// <summary>
        /// Reflects the last mute or unmute response that returned status 0.
        /// </summary>
        public bool SpeakerMuteOnPC
        {
            get { return speakerMuteOnPC; }
        }

        #endregion
    }

    #endregion
}
