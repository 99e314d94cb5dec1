/*
 * Drives the audio button on the call control bar and the audio panel it exposes, where the user
 * picks microphone and speaker devices and sets the speaker volume. The constructor takes the
 * audio manager and current audio settings from the bootstrapper, then runs Init, which builds the
 * panel and subscribes to its slider and combo boxes. SetActive(true) fills the panel from the
 * audio manager through loadData. The change handlers push user choices back to the audio manager
 * and refresh its device status. CleanUp removes the same subscriptions before dropping its
 * references.
 */
using Framework;

using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


using LyncAddin;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;

namespace Lync2013Addin 
{
    public class AudioButtonHandler : CCBButtonHandler, IPhoneControlWidget
    {
        PhoneControlHandler pcHandler;
        AudioPanel ap;

        private bool active;
        IAudioManager audioManager;
        /// <summary>
        /// Cast from the settings manager's current audio settings; SetPlayBackVolume records the
        /// chosen volume here when it is not null.
        /// </summary>
        AudioSetting audioSetting;

        public AudioButtonHandler(IBootstrapper bootstrapper, PhoneControlHandler pc)
               : base(bootstrapper)
        {
            pcHandler = pc;
            MyCCBar = pc.CCBar;
            audioManager = this.MyBootStrapper.AudioManager;
            audioSetting = (AudioSetting)(MyBootStrapper.SettingsManager.GetCurrentAudioSettings());
            Init();
        }

        /// <summary>
        /// Styles the button and builds a new AudioPanel with localized labels and shared fonts. It
        /// then subscribes the three change handlers that CleanUp later removes.
        /// </summary>
        public override void Init()
        {
            base.Init();
            MyButton.Width = 51;
            MyButton.Height = 51;
            MyButton.Margin = new Thickness(0, 5, 0, 0);
            MyButton.Content = myImageStore.CCBAudioIdleImage;

            ap = new AudioPanel();
            ap.MicrophoneLabel.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_Microphone");
            ap.MicrophoneLabel.FontFamily = GUIConstants.FontFamily;
            ap.MicrophoneLabel.FontStyle = GUIConstants.FontStyle;
            ap.MicrophoneLabel.FontWeight = GUIConstants.TextLabelFontWeight;
            ap.MicrophoneLabel.FontSize = 14;

            ap.SpeakerLabel.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_Speakers");
            ap.SpeakerLabel.FontFamily = GUIConstants.FontFamily;
            ap.SpeakerLabel.FontStyle = GUIConstants.FontStyle;
            ap.SpeakerLabel.FontWeight = GUIConstants.TextLabelFontWeight;
            ap.SpeakerLabel.FontSize = 14;

            ap.MicrophoneDevicesBox.FontFamily = GUIConstants.FontFamily;
            ap.MicrophoneDevicesBox.FontStyle = GUIConstants.FontStyle;
            ap.MicrophoneDevicesBox.FontWeight = GUIConstants.ComboBoxFontWeight;
            ap.MicrophoneDevicesBox.FontSize = 14;

            ap.SpeakerDevicesBox.FontFamily = GUIConstants.FontFamily;
            ap.SpeakerDevicesBox.FontStyle = GUIConstants.FontStyle;
            ap.SpeakerDevicesBox.FontWeight = GUIConstants.ComboBoxFontWeight;
            ap.SpeakerDevicesBox.FontSize = 14;

            ap.SpeakerVolume.ValueChanged +=new RoutedPropertyChangedEventHandler<double>(SetPlayBackVolume);

            ap.MicrophoneDevicesBox.SelectionChanged += MicrophoneDeviceChange;
            ap.SpeakerDevicesBox.SelectionChanged += SpeakerDeviceChange;
        }
        public override void CleanUp()
        {
            this.MyButton.Content = null;
            // Unsubscribing with a new delegate built on the same method still removes the handler
            // added in Init, because delegate equality compares target and method.
            ap.SpeakerVolume.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(SetPlayBackVolume);
            ap.MicrophoneDevicesBox.SelectionChanged -= MicrophoneDeviceChange;
            ap.SpeakerDevicesBox.SelectionChanged -= SpeakerDeviceChange;
            ap = null;
            pcHandler = null;
            audioManager = null;
            audioSetting = null;
            base.CleanUp();
        }

        /// <summary>
        /// Fills both combo boxes with the device dictionary keys and selects the audio manager's
        /// current devices, then sets the slider to the current volume. Setting these values raises
        /// SelectionChanged and ValueChanged. The handlers return early when the new value equals
        /// what the audio manager already holds, so loading does not re-apply the same settings.
        /// </summary>
        public void loadData()
        {
            ap.MicrophoneDevicesBox.Items.Clear();
            Dictionary<string, AudioManager.AudioDevice>.KeyCollection microphoneKeyCol = audioManager.MicrophoneDeviceDictionary.Keys;
            foreach(string key in microphoneKeyCol)
            {
                ap.MicrophoneDevicesBox.Items.Add(key);
            }
            ap.MicrophoneDevicesBox.SelectedValue = audioManager.SelectedMicrophoneDevice;

            ap.SpeakerDevicesBox.Items.Clear();
            Dictionary<string, AudioManager.AudioDevice>.KeyCollection speakerKeyCol = audioManager.SpeakerDeviceDictionary.Keys;
            foreach (string key in speakerKeyCol)
            {
                ap.SpeakerDevicesBox.Items.Add(key);
            }
            ap.SpeakerDevicesBox.SelectedValue = audioManager.SelectedSpeakerDevice;

            ap.SpeakerVolume.Value = audioManager.SpeakerVolumeLevel;
        }

        /// <summary>
        /// Runs only when the slider value differs from the manager's level, and only if there is
        /// at least one speaker device. The speaker's Guid is looked up by the name selected in the
        /// combo box. The volume is passed as an int, so a slider value of 37.8 is sent as 37.
        /// Device status is then refreshed.
        /// </summary>
        private void SetPlayBackVolume(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (e.NewValue != audioManager.SpeakerVolumeLevel)
            {
                if (audioManager == null ||
                    audioManager.SpeakerDeviceDictionary == null ||
                    audioManager.SpeakerDeviceDictionary.Count == 0)
                {
                    return;
                }
                string speakerNMe = (string)ap.SpeakerDevicesBox.SelectedValue;
                audioManager.SetAudioDeviceVolume("playback", speakerNMe,
                                                 (int)e.NewValue, audioManager.SpeakerDeviceDictionary[speakerNMe].Guid);
                audioManager.GetAudioDevicesStatus();
                if (audioSetting != null)
                {
                    audioSetting.DesiredPlaybackVolume = (int)e.NewValue;
                }
            }
        }

        /// <summary>
        /// A null selection, such as while Items.Clear runs in loadData, and re-selecting the
        /// current device are both ignored. Otherwise the microphone is switched and status
        /// refreshed.
        /// </summary>
        private void MicrophoneDeviceChange(object sender, SelectionChangedEventArgs e)
        {
            string microphoneDev = (string)ap.MicrophoneDevicesBox.SelectedValue;
            if (microphoneDev != null)
            {
                if (microphoneDev.Equals(audioManager.SelectedMicrophoneDevice))
                {
                    return;
                }

                audioManager.SetMicrophoneDevice(microphoneDev);
                audioManager.GetAudioDevicesStatus();
            }
        }

        /// <summary>
        /// Same rules as MicrophoneDeviceChange, applied to the speaker device.
        /// </summary>
        private void SpeakerDeviceChange(object sender, SelectionChangedEventArgs e)
        {
            string speakerDev = (string)ap.SpeakerDevicesBox.SelectedValue;
            if (speakerDev != null)
            {
                if (speakerDev.Equals(audioManager.SelectedSpeakerDevice))
                {
                    return;
                }
                audioManager.SetSpeakerDevice(speakerDev);
                audioManager.GetAudioDevicesStatus();
            }
        }

        /// <summary>
        /// While active, the button is disabled and shows its active image, and the panel is
        /// reloaded so it reflects the current devices and volume.
        /// </summary>
        public void SetActive(bool act)
        {
            if (act)
            {
                MyButton.Content = myImageStore.CCBAudioActiveImage;
                active = true;
                this.MyButton.IsEnabled = false;
                loadData();
            }
            else
            {
                MyButton.Content = myImageStore.CCBAudioIdleImage;
                active = false;
                this.MyButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Does nothing while the button is marked unsupported. Disabling also resets the button to
        /// the idle image.
        /// </summary>
        public void Enabled(bool act)
        {
            if (MyButton != null && supported)
            {
                if (!act)
                {
                    MyButton.Content = myImageStore.CCBAudioIdleImage;
                }
                MyButton.IsEnabled = act;
            }
        }
        private bool supported = true;
        /// <summary>
        /// The order matters because Enabled acts only while supported is true. When enabling, the
        /// flag is set first so Enabled(true) takes effect. When disabling, Enabled(false) runs
        /// before the flag is cleared so the button really gets disabled.
        /// </summary>
        public void SetSupported(bool sup)
        {
            if (sup)
            {
                supported = true;
                Enabled(true);
            }
            else
            {
                Enabled(false);
                supported = false;
            }
        }

        public UserControl ControlWidget
        {
            get
            {
                return ap;
            }
        }

        /// <summary>
        /// The hover image is applied only when inactive, so the active image stays while the panel
        /// is in use.
        /// </summary>
        protected override void HandleMouseEnter(object sender, MouseEventArgs e)
        {
            if (!active)
            {
                MyButton.Content = myImageStore.CCBAudioMOImage;
            }

        }

        protected override void HandleMouseLeave(object sender, MouseEventArgs e)
        {
            if (!active)
            {
                MyButton.Content = myImageStore.CCBAudioIdleImage;
            }
        }


    }
}
