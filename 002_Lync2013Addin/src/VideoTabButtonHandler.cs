/*
 * Provides the device tab of the video popup: a tab button plus a panel with a camera drop-down.
 * The panel is filled from the video manager's camera list, and the drop-down is disabled while
 * video is active. When the user picks a different camera, the manager is asked to store it as the
 * preferred camera and then to refresh the camera info. The panel is exposed through ControlWidget
 * for the owning window to place.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Framework;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Extensibility;
using Microsoft.Lync.Controls;

namespace Lync2013Addin
{
    // lync desktop controller specific -handles My Video tab buttong clicked
    public class VideoTabButtonHandler : CCBButtonHandler
    {
        private VideoControlHandler vcHandler;

        private VideoPanel vp;

        private IVideoManager videoManager;

        public VideoTabButtonHandler(IBootstrapper bootstrapper, VideoControlHandler vc)
            : base(bootstrapper)
        {
            // vcHandler must be set before Init, because loadData reads VideoActive through it.
            vcHandler = vc;
            MyCCBar = vc.CCBar;
            videoManager = MyBootStrapper.VideoManager;
            Init();
        }

        public override void Init()
        {
            base.Init();
            MyButton.Width = 51;
            MyButton.Height = 59;
            MyButton.Margin = new Thickness(5, 0, 0, 0);
            MyButton.Content = myImageStore.CCBVideoPopActiveImage;
            vp = new VideoPanel();
            vp.Margin = new Thickness(0);

            vp.VideoLabel.Text =  MyBootStrapper.LanguageManager.GetDisplayText("String_SelectVideoDevice");
            vp.VideoLabel.FontFamily = GUIConstants.FontFamily;
            vp.VideoLabel.FontStyle = GUIConstants.FontStyle;
            vp.VideoLabel.FontWeight = GUIConstants.TextLabelFontWeight;
            vp.VideoLabel.FontSize = 14;
            vp.VideoDevicesBox.FontFamily = GUIConstants.FontFamily;
            vp.VideoDevicesBox.FontStyle = GUIConstants.FontStyle;
            vp.VideoDevicesBox.FontWeight = GUIConstants.ComboBoxFontWeight;
            vp.VideoDevicesBox.FontSize = 14;
            // The checks are substring tests. For example, "fr-CA" contains "fr" and "es-MX"
            // contains "es", so both get the smaller 11-point font instead of 14.
            string curcult = MyBootStrapper.LanguageManager.CurrentUICultureName;
            if (curcult.Contains("pt-BR") || curcult.Contains("es") || curcult.Contains("fr") || curcult.Contains("it") || curcult.Contains("ru"))
            {
                vp.VideoDevicesBox.FontSize = 11;
            }
            // Subscribing before loadData means that clearing and refilling the list also raises
            // this event. Those calls are filtered out in VideoDeviceChange because the value is
            // either null or already the selected camera.
            vp.VideoDevicesBox.SelectionChanged += VideoDeviceChange;
            loadData();

        }
        public override void CleanUp()
        {
            vp.VideoDevicesBox.SelectionChanged -= VideoDeviceChange;
            vp = null;
            vcHandler = null;
            videoManager = null;
            base.CleanUp();
        }

        public void loadData()
        {
            // Clearing the items empties the selection first, and the change handler ignores that
            // because the value is then null.
            vp.VideoDevicesBox.Items.Clear();
            foreach (string device in videoManager.CameraDeviceDictionary.Keys)
            {
                vp.VideoDevicesBox.Items.Add(device);
            }
            // If the manager's selected camera is not among the keys, the drop-down is left with
            // no selection.
            vp.VideoDevicesBox.SelectedValue = videoManager.SelectedCameraDevice;
            // The user can change the camera only while no video is running.
            vp.VideoDevicesBox.IsEnabled = !vcHandler.MyVideoButtonHandler.VideoActive;
        }

        private void VideoDeviceChange(object sender, SelectionChangedEventArgs e)
        {
            string camera = (string)vp.VideoDevicesBox.SelectedValue;
            // Sends a request only for a real change. For example, with "Cam A" selected, picking
            // "Cam B" sends one request, while re-selecting "Cam A" or clearing the list sends
            // nothing.
            if (camera != null && !camera.Equals(videoManager.SelectedCameraDevice))
            {
                StringStringDictionary paramList = new StringStringDictionary();
                paramList.Add("VideoPreferredCamera", camera);
                videoManager.RequestSetVideoSettings(paramList);

                // Camera info is requested right after the preferred-camera setting is sent.
                videoManager.RequestGetVideoCameraInfo();
            }
        }

        public void Enabled(bool act)
        {
            // Does nothing after CleanUp, which sets vp to null.
            if (vp != null)
            {
                vp.VideoDevicesBox.IsEnabled = act;
            }
        }

        public UserControl ControlWidget
        {
            // Returns null after CleanUp.
            get { return vp; }
        }
    }

}
