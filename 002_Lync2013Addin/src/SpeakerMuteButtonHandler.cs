/*
 * Keeps the button's image and tooltip in step with AudioManager.SpeakerMuteOnPC and turns a click
 * into a mute or unmute of the selected speaker device. Init sizes the button and calls SetState,
 * which picks the active or idle image from that flag. A click hides the phone popup through the
 * PhoneControlHandler, then asks the audio manager for the opposite of the current flag. Hovering
 * shows a mouse-over image, and leaving restores the plain one through SetState.
 */
using System.Diagnostics;
using System.Windows;
using Framework;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    /// <summary>
    /// The speaker mute button of the phone popup: mutes the computer's selected speaker, or unmutes it to the volume it had.
    /// </summary>
    public class SpeakerMuteButtonHandler : CCBButtonHandler
    {
        private const string LOGTAG = "SpeakerMuteButtonHandler: ";

        private PhoneControlHandler pcHandler;

        public SpeakerMuteButtonHandler(IBootstrapper bootstrapper, PhoneControlHandler pc) : base(bootstrapper)
        {
            // HandleClick calls pcHandler.Hide, so this must be set before any click; CleanUp
            // later sets it back to null.
            pcHandler = pc;
            MyCCBar = pc.CCBar;
            Init();
        }

        public override void Init()
        {
            base.Init();
            MyButton.Width = 31;
            MyButton.Height = 31;
            MyButton.Margin = new Thickness(11, 5, 5, 10);
            // The first image and tooltip match whatever mute state the computer already has.
            SetState();
        }

        public override void CleanUp()
        {
            MyButton.Content = null;
            pcHandler = null;
            base.CleanUp();
        }

        /// <summary>
        /// Shows whether the speaker is muted on the computer
        /// </summary>
        public void SetState()
        {
            if (MyBootStrapper.AudioManager.SpeakerMuteOnPC)
            {
                MyButton.Content = myImageStore.CCBSpeakerMuteActiveImage;
                MyButton.ToolTip = MyBootStrapper.LanguageManager.GetDisplayText("String_SpeakerUnmute");
            }
            else
            {
                MyButton.Content = myImageStore.CCBSpeakerMuteIdleImage;
                MyButton.ToolTip = MyBootStrapper.LanguageManager.GetDisplayText("String_SpeakerMute");
            }
        }

        /// <summary>
        /// Unmutes the computer's speaker if it is muted
        /// </summary>
        public void SetSpeakerUnMute()
        {
            if (MyBootStrapper.AudioManager.SpeakerMuteOnPC)
            {
                MuteUnmuteSpeaker(false);
            }
        }

        public void Enabled(bool act)
        {
            if (MyButton != null)
            {
                MyButton.IsEnabled = act;
            }
        }

        /// <summary>
        /// Mutes (volume 0) or unmutes (the speaker's volume) the selected speaker device
        /// </summary>
        private void MuteUnmuteSpeaker(bool mute)
        {
            IAudioManager audioManager = MyBootStrapper.AudioManager;
            AudioDeviceInfo speaker = null;
            // Both the selected device name and the dictionary must exist; TryGetValue leaves
            // speaker null when the name is not a key.
            if (audioManager.SelectedSpeakerDevice != null && audioManager.SpeakerDeviceDictionary != null)
            {
                audioManager.SpeakerDeviceDictionary.TryGetValue(audioManager.SelectedSpeakerDevice, out speaker);
            }
            if (speaker == null)
            {
                // Without a matching device nothing is muted or unmuted; only a log line is
                // written.
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "No speaker device selected");
                return;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + (mute ? "Mute " : "Unmute ") + speaker.Name);
            // Muting sends a level of 0, and unmuting sends the stored SpeakerVolumeLevel; with a
            // level of 50, unmuting sets the speaker back to 50.
            audioManager.MuteUnmuteSpeaker(speaker.Type, speaker.Name, mute ? 0 : audioManager.SpeakerVolumeLevel, speaker.Guid);
        }

        protected override void HandleClick(object sender, RoutedEventArgs e)
        {
            // The direction comes from the current flag: if it is muted, MuteUnmuteSpeaker(false)
            // unmutes it, and otherwise it mutes.
            pcHandler.Hide();
            MuteUnmuteSpeaker(!MyBootStrapper.AudioManager.SpeakerMuteOnPC);
        }

        protected override void HandleMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The mouse-over image still shows the current state: the active mouse-over image
            // while muted, the plain mouse-over image while not.
            MyButton.Content = MyBootStrapper.AudioManager.SpeakerMuteOnPC ? myImageStore.CCBSpeakerMuteActiveMOImage : myImageStore.CCBSpeakerMuteMOImage;
        }

        protected override void HandleMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetState();
        }
    }
}
