/*
 * Contract for the audio component: it reacts to audio setting events and mutes or unmutes the
 * microphone, the remote client and the speaker. It also selects microphone and speaker devices
 * and reads or sets their volumes. Devices are addressed by type, name and GUID strings, and the
 * current choices come back through get-only properties.
 */
using System;
using System.Collections.Generic;
using AudioInterface;

namespace Framework
{
    public interface IAudioManager : IManageable
    {
        void HandleAudioEvent(AudioSettingEventArgs e);
        void UpdateAudioSettings();

        bool AudioMuted { get; set; }
        bool AudioVolumCheck { get; set; }
        void MuteMicrophone();
        void UnmuteMicrophone();

        void MuteRemoteClient();
        void UnMuteRemoteClient();

        /// <summary>
        /// Returns void, so it hands no device status back to the caller directly.
        /// </summary>
        void GetAudioDevicesStatus();

        /// <summary>
        /// Takes devices keyed by AudioInterface.Type, while the two device dictionaries below are
        /// keyed by string.
        /// </summary>
        void SetAudioDevices(Dictionary<AudioInterface.Type, AudioDeviceInfo> audioDevices, bool alertEnabled, bool alertSecondaryDeviceEnabled);
        void SetMicrophoneDevice( string device );
        void SetSpeakerDevice( string device );
        void SetAudioDeviceVolume(String deviceType, string deviceName, int volume, string deviceGUID);
        void GetAudioDeviceVolume(string deviceType, string deviceName, string deviceGUID);
        void MuteUnmuteSpeaker(string deviceType, string deviceName, int volume, string deviceGUID);
        void CheckPlayBackDeviceVolume();

        Dictionary<string, AudioDeviceInfo> SpeakerDeviceDictionary { get; }
        Dictionary<string, AudioDeviceInfo> MicrophoneDeviceDictionary { get; }

        string SelectedMicrophoneDevice { get; }
        string SelectedSpeakerDevice { get; }
        int SpeakerVolumeLevel { get; }
        bool SpeakerMuteOnPC { get; }
        bool UserWarnedForSpeakerVolume { get; set; }
    }
}
