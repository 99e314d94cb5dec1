using System.Collections.Generic;
using System.Windows;

namespace Framework
{
    /// <summary>
    /// View-model of the Audio settings page (computer mode): microphone, speaker and playback volume.
    /// </summary>
    public class AudioSetting : SettingBase
    {
        #region Private Members

        private const string LOGTAG = "AudioSetting: ";

        private PreferredDeviceManager myPreferredDeviceManager;

        private IAudioManager myAudioManager;

        private bool isEditable;

        private string selectedMicrophoneDevice;

        private string selectedSpeakerDevice;

        private int desiredPlaybackVolume;

        private Visibility alertingDeviceGroupBoxVisibility = Visibility.Visible;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the Audio setting page
        /// </summary>
        /// <param name="editable">false while a call is up</param>
        public AudioSetting(ILanguageManager languageManager, PreferredDeviceManager preferredDeviceManager, bool editable, IAudioManager audioManager)
            : base(languageManager, "String_AudioSetting")
        {
            myPreferredDeviceManager = preferredDeviceManager;
            myAudioManager = audioManager;
            isEditable = editable;
            UndoChanges();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether the devices can be changed
        /// </summary>
        public bool IsEditable
        {
            get { return isEditable; }
        }

        /// <summary>
        /// Gets the names of the microphones
        /// </summary>
        public IEnumerable<string> MicrophoneDevices
        {
            get { return myAudioManager.MicrophoneDeviceDictionary != null ? myAudioManager.MicrophoneDeviceDictionary.Keys : null; }
        }

        /// <summary>
        /// Gets the names of the speakers
        /// </summary>
        public IEnumerable<string> SpeakerDevices
        {
            get { return myAudioManager.SpeakerDeviceDictionary != null ? myAudioManager.SpeakerDeviceDictionary.Keys : null; }
        }

        public string SelectedMicrophoneDevice
        {
            get { return selectedMicrophoneDevice; }
            set { selectedMicrophoneDevice = value; OnPropertyChanged("SelectedMicrophoneDevice"); }
        }

        public string SelectedSpeakerDevice
        {
            get { return selectedSpeakerDevice; }
            set { selectedSpeakerDevice = value; OnPropertyChanged("SelectedSpeakerDevice"); }
        }

        /// <summary>
        /// Gets or sets the playback volume (0..100); the call control bar's volume slider sets it as well
        /// </summary>
        public int DesiredPlaybackVolume
        {
            get { return desiredPlaybackVolume; }
            set { desiredPlaybackVolume = value; OnPropertyChanged("DesiredPlaybackVolume"); }
        }

        /// <summary>
        /// Gets or sets the visibility of the alerting device group (hidden on CS1000)
        /// </summary>
        public Visibility AlertingDeviceGroupBoxVisibility
        {
            get { return alertingDeviceGroupBoxVisibility; }
            set { alertingDeviceGroupBoxVisibility = value; OnPropertyChanged("AlertingDeviceGroupBoxVisibility"); }
        }

        #endregion

        #region ISetting

        public override bool SaveChanges()
        {
            if (!string.IsNullOrEmpty(selectedMicrophoneDevice) && selectedMicrophoneDevice != myAudioManager.SelectedMicrophoneDevice)
            {
                Log(LOGTAG, "Microphone " + selectedMicrophoneDevice);
                myAudioManager.SetMicrophoneDevice(selectedMicrophoneDevice);
            }
            if (!string.IsNullOrEmpty(selectedSpeakerDevice) && selectedSpeakerDevice != myAudioManager.SelectedSpeakerDevice)
            {
                Log(LOGTAG, "Speaker " + selectedSpeakerDevice);
                myAudioManager.SetSpeakerDevice(selectedSpeakerDevice);
            }
            AudioDeviceInfo speaker;
            if (desiredPlaybackVolume != myAudioManager.SpeakerVolumeLevel && !string.IsNullOrEmpty(selectedSpeakerDevice) &&
                myAudioManager.SpeakerDeviceDictionary != null && myAudioManager.SpeakerDeviceDictionary.TryGetValue(selectedSpeakerDevice, out speaker))
            {
                Log(LOGTAG, "Playback volume " + desiredPlaybackVolume);
                myAudioManager.SetAudioDeviceVolume("playback", selectedSpeakerDevice, desiredPlaybackVolume, speaker.Guid);
            }
            return true;
        }

        public override void UndoChanges()
        {
            SelectedMicrophoneDevice = myAudioManager.SelectedMicrophoneDevice;
            SelectedSpeakerDevice = myAudioManager.SelectedSpeakerDevice;
            DesiredPlaybackVolume = myAudioManager.SpeakerVolumeLevel;
        }

        /// <summary>
        /// The device lists were requested when the window opened: show what came back
        /// </summary>
        public override void PerformPostDisplayOperations()
        {
            OnPropertyChanged("MicrophoneDevices");
            OnPropertyChanged("SpeakerDevices");
            UndoChanges();
        }

        protected override object CreateView()
        {
            return new AudioSettingView(this);
        }

        #endregion
    }
}
