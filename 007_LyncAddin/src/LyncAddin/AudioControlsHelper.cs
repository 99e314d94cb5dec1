using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Galdevia.UCA.Logger;
using Framework;
using Microsoft.Practices.ServiceLocation;

namespace LyncAddin
{
    /// <summary>
    /// The speaker mute button and the speaker volume popup of the call control bar, over the audio manager:
    /// the selected speaker device of the computer is muted, unmuted and its volume set.
    /// </summary>
    public class AudioControlsHelper
    {
        private const string LOGTAG = "AudioControlsHelper: ";

        private IAudioManager myAudioManager;
        private ILanguageManager myLanguageManager;
        private bool volumePopupOpen = false;
        private int volumeBeforeMute = 50;

        public AudioControlsHelper(IBootstrapper bootstrapper)
        {
            myAudioManager = bootstrapper.AudioManager;
            myLanguageManager = bootstrapper.LanguageManager;
        }

        /// <summary>
        /// Whether the volume popup is open
        /// </summary>
        public bool IsVolumePopupOpen
        {
            get { return volumePopupOpen; }
        }

        /// <summary>
        /// Shows the speaker mute button and the volume button as the speaker is now
        /// </summary>
        public void BuildSpeakerControlButton(Button speakerMuteButton, ToggleButton volumeControlButton)
        {
            speakerMuteButton.Width = 22;
            volumeControlButton.Width = 12;
            volumeControlButton.Content = "\u25BE";
            CheckSpeakerMuteStatusOnPC(speakerMuteButton);
        }

        /// <summary>
        /// Shows on the button whether the speaker is muted on the computer
        /// </summary>
        public void CheckSpeakerMuteStatusOnPC(Button speakerMuteButton)
        {
            bool muted = myAudioManager.SpeakerMuteOnPC;
            speakerMuteButton.Content = muted ? "\U0001F507" : "\U0001F50A";
            speakerMuteButton.ToolTip = myLanguageManager.GetDisplayText(muted ? "String_SpeakerUnmute" : "String_SpeakerMute");
        }

        /// <summary>
        /// Mutes the speaker, or unmutes it to the volume it had
        /// </summary>
        public void speakerMuteButton_Click(object sender, RoutedEventArgs e)
        {
            AudioDeviceInfo speaker = SelectedSpeaker();
            if (speaker == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "no speaker device selected");
                return;
            }
            int volume;
            if (myAudioManager.SpeakerMuteOnPC)
            {
                volume = volumeBeforeMute;
            }
            else
            {
                volumeBeforeMute = myAudioManager.SpeakerVolumeLevel;
                volume = 0;
            }
            myAudioManager.MuteUnmuteSpeaker(speaker.Type, speaker.Name, volume, speaker.Guid);
            if (sender is Button)
            {
                CheckSpeakerMuteStatusOnPC((Button)sender);
            }
        }

        /// <summary>
        /// The slider moved: the speaker takes its volume
        /// </summary>
        public void PlayBackDeviceVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!volumePopupOpen)
            {
                return;
            }
            AudioDeviceInfo speaker = SelectedSpeaker();
            if (speaker != null)
            {
                myAudioManager.SetAudioDeviceVolume(speaker.Type, speaker.Name, (int)e.NewValue, speaker.Guid);
            }
        }

        public void volumeControlPopup(bool open)
        {
            volumePopupOpen = open;
        }

        /// <summary>
        /// The popup opens: the slider shows the speaker's volume
        /// </summary>
        public void volumeControlPopup_Opened(object sender, EventArgs e, Slider slider)
        {
            myAudioManager.CheckPlayBackDeviceVolume();
            slider.Value = myAudioManager.SpeakerVolumeLevel;
        }

        public void PlayBackDeviceVolumeSlider_Loaded(object sender, RoutedEventArgs e, Slider slider)
        {
            slider.Minimum = 0;
            slider.Maximum = 100;
            slider.Orientation = Orientation.Vertical;
            slider.Height = 100;
            slider.Value = myAudioManager.SpeakerVolumeLevel;
        }

        private AudioDeviceInfo SelectedSpeaker()
        {
            AudioDeviceInfo speaker = null;
            string name = myAudioManager.SelectedSpeakerDevice;
            if (name != null && myAudioManager.SpeakerDeviceDictionary != null)
            {
                myAudioManager.SpeakerDeviceDictionary.TryGetValue(name, out speaker);
            }
            return speaker;
        }
    }
}
