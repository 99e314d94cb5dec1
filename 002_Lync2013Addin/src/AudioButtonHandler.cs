/*
 * Drives an audio button on a bar together with an AudioPanel of microphone and speaker pickers
 * and a speaker volume slider, which ControlWidget exposes. The constructor takes the audio
 * manager and current audio settings from the bootstrapper, then Init builds the button and panel
 * and wires the panel's events. SetActive(true) fills the panel from the manager, and the panel's
 * handlers then write the user's choices back to the manager and ask it for device status. A
 * supported flag gates Enabled, and CleanUp unhooks the handlers and drops the references.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Framework;
using System.Windows;

namespace Lync2013Addin
{
    public class AudioButtonHandler : CCBButtonHandler, IPhoneControlWidget
    {
        PhoneControlHandler pcHandler;
        bool active = false;
        private AudioPanel ap;
        private IAudioManager audioManager;
        private AudioSetting audioSetting;


        public AudioButtonHandler(IBootstrapper bootstrapper, PhoneControlHandler pc)
            : base(bootstrapper)
        {
            pcHandler = pc;
            MyCCBar = pc.CCBar;
            audioManager = MyBootStrapper.AudioManager;
            // This is a direct cast, so a settings object of another type throws here, while null
            // is kept and later skipped when the volume changes.
            audioSetting = (AudioSetting)MyBootStrapper.SettingsManager.GetCurrentAudioSettings();
            // Init runs last so that the handler and audio references already exist when the
            // panel's event handlers are wired.
            Init();
        }

        public override void Init()
        {
            base.Init();
            MyButton.Width = 43;
            MyButton.Height = 43;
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

            /* Set the font for the ContentControl inside the comboBox */
            ap.MicrophoneDevicesBox.FontFamily = GUIConstants.FontFamily;
            ap.MicrophoneDevicesBox.FontStyle = GUIConstants.FontStyle;
            ap.MicrophoneDevicesBox.FontWeight = GUIConstants.ComboBoxFontWeight;
            ap.MicrophoneDevicesBox.FontSize = 14;

            ap.SpeakerDevicesBox.FontFamily = GUIConstants.FontFamily;
            ap.SpeakerDevicesBox.FontStyle = GUIConstants.FontStyle;
            ap.SpeakerDevicesBox.FontWeight = GUIConstants.ComboBoxFontWeight;
            ap.SpeakerDevicesBox.FontSize = 14;
            /* Audio panel event handlers registration */
            ap.SpeakerVolume.ValueChanged += new RoutedPropertyChangedEventHandler<double>(SetPlayBackVolume);
            ap.MicrophoneDevicesBox.SelectionChanged += MicrophoneDeviceChange;
            ap.SpeakerDevicesBox.SelectionChanged += SpeakerDeviceChange;
        }


        public override void CleanUp()
        {
            MyButton.Content = null;
            // A new delegate for the same method and target compares equal, so this removes the
            // one added in Init.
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
        /// Rebuilds both pickers from the device dictionaries' keys, so each list item is a device
        /// name that can be used as a dictionary key. Clearing the items or setting SelectedValue
        /// can raise SelectionChanged, but the change handlers ignore a null selection and one
        /// equal to the manager's current device, so syncing here sends no change back.
        /// </summary>
        public void loadData()
        {
            /* Display and load microphone devices data */
            ap.MicrophoneDevicesBox.Items.Clear();
            foreach (var key in audioManager.MicrophoneDeviceDictionary.Keys)
            {
                ap.MicrophoneDevicesBox.Items.Add(key);
            }
            ap.MicrophoneDevicesBox.SelectedValue = audioManager.SelectedMicrophoneDevice;

            /* Display and load speaker devices data */
            ap.SpeakerDevicesBox.Items.Clear();
            foreach (var key in audioManager.SpeakerDeviceDictionary.Keys)
            {
                ap.SpeakerDevicesBox.Items.Add(key);
            }
            ap.SpeakerDevicesBox.SelectedValue = audioManager.SelectedSpeakerDevice;

            /* Display speaker devices volume data */
            ap.SpeakerVolume.Value = audioManager.SpeakerVolumeLevel;
        }

        private void SetPlayBackVolume(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            // Skips the update when the slider already matches the manager's level, which is the
            // case after loadData copies that level into the slider.
            if (e.NewValue != audioManager.SpeakerVolumeLevel)
            {
                if ((null == audioManager) || (null == audioManager.SpeakerDeviceDictionary) ||
                    (0 == audioManager.SpeakerDeviceDictionary.Count))
                {
                    return;
                }

                string currentSpeakerDeviceName = (string)ap.SpeakerDevicesBox.SelectedValue;
                if (null == currentSpeakerDeviceName)
                {
                    return;
                }
                // The slider value is truncated to int, so 42.7 becomes 42, and the device's Guid
                // is looked up in the speaker dictionary by the selected name.
                audioManager.SetAudioDeviceVolume("playback",
                                       currentSpeakerDeviceName,
                                       (int)e.NewValue,
                                       audioManager.SpeakerDeviceDictionary[currentSpeakerDeviceName].Guid);
                audioManager.GetAudioDevicesStatus();
                if (null != audioSetting)
                {
                    audioSetting.DesiredPlaybackVolume = (int)e.NewValue;
                }
            }
        }

        private void MicrophoneDeviceChange(object sender, SelectionChangedEventArgs e)
        {
            string desiredDeviceName = (string)ap.MicrophoneDevicesBox.SelectedValue;

            if ((null != desiredDeviceName) &&
                (!desiredDeviceName.Equals(audioManager.SelectedMicrophoneDevice)))
            {
                audioManager.SetMicrophoneDevice(desiredDeviceName);
                audioManager.GetAudioDevicesStatus();
            }
        }

        private void SpeakerDeviceChange(object sender, SelectionChangedEventArgs e)
        {
            string desiredDeviceName = (string)ap.SpeakerDevicesBox.SelectedValue;

            if ((null != desiredDeviceName) &&
                (!desiredDeviceName.Equals(audioManager.SelectedSpeakerDevice)))
            {
                audioManager.SetSpeakerDevice(desiredDeviceName);
                audioManager.GetAudioDevicesStatus();
            }
        }

        /// <summary>
        /// Activating shows the active image, disables the button so it cannot be pressed again,
        /// and reloads the panel from the manager. Deactivating restores the idle image and
        /// re-enables the button.
        /// </summary>
        public void SetActive(bool act)
        {
            if (act)
            {
                MyButton.Content = myImageStore.CCBAudioActiveImage;
                active = true;
                MyButton.IsEnabled = false;
                loadData();
            }
            else
            {
                MyButton.Content = myImageStore.CCBAudioIdleImage;
                active = false;
                MyButton.IsEnabled = true;
            }
        }

        bool supported = true;
        /// <summary>
        /// Does nothing while unsupported, so outside calls cannot re-enable an unsupported button.
        /// Disabling also resets the image to idle.
        /// </summary>
        public void Enabled(bool act)
        {
            if (MyButton != null && supported)
            {
                if (!act)
                    MyButton.Content = myImageStore.CCBAudioIdleImage;
                MyButton.IsEnabled = act;
            }
        }

        /// <summary>
        /// Order matters here. supported is set before Enabled(true) so the call is not ignored,
        /// and it is cleared only after Enabled(false) so the button is still disabled and reset.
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
            get { return ap; }
        }

        /// <summary>
        /// Hover images apply only while inactive, so the active image stays shown.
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
