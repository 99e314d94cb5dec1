/*
 * Sets and refreshes the tooltip on the video control of a VideoControlModel. InitDecorator
 * subscribes to the model's PropertyChanged and sets the first tooltip. Only "State" changes redo
 * the tooltip, and a change raised off the UI thread is queued to the application dispatcher.
 * Cleanup unsubscribes, clears the tooltip and drops every reference. After that, any queued
 * update returns early at UpdateToolTip's null guard.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using Framework;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    /// <summary>
    /// Dresses the call's video control in the full screen window: the tooltip tells what a click on the video does, and
    /// follows the video state.
    /// </summary>
    public class VideoUserControlDecorator
    {
        private const string LOGTAG = "VideoUserControlDecorator: ";

        private VideoControlModel videoControlModel;
        private ILanguageManager languageManager;
        private IConversationManager conversationManager;
        private IConfigurationDataManager configurationDataManager;

        public VideoUserControlDecorator(VideoControlModel model, ILanguageManager languageManager, IConversationManager conversationManager, IConfigurationDataManager configurationDataManager)
        {
            this.videoControlModel = model;
            this.languageManager = languageManager;
            this.conversationManager = conversationManager;
            this.configurationDataManager = configurationDataManager;
        }

        public void InitDecorator()
        {
            // Without a model there is no subscription, so the tooltip is never set.
            if (videoControlModel == null)
            {
                return;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "InitDecorator");
            videoControlModel.PropertyChanged += VideoControlModel_PropertyChanged;
            UpdateToolTip();
        }

        public void Cleanup()
        {
            if (videoControlModel != null)
            {
                videoControlModel.PropertyChanged -= VideoControlModel_PropertyChanged;
                if (videoControlModel.VideoControl != null)
                {
                    videoControlModel.VideoControl.ToolTip = null;
                }
            }
            // With the model and language manager set to null, an UpdateToolTip still queued by
            // BeginInvoke finds nothing to do.
            videoControlModel = null;
            languageManager = null;
            conversationManager = null;
            configurationDataManager = null;
        }

        private void VideoControlModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "State")
            {
                Application application = Application.Current;
                // BeginInvoke runs the update later, not inline, so it can land after Cleanup;
                // when there is no Application, the update runs on the calling thread.
                if (application != null && !application.Dispatcher.CheckAccess())
                {
                    application.Dispatcher.BeginInvoke(new System.Action(UpdateToolTip));
                }
                else
                {
                    UpdateToolTip();
                }
            }
        }

        private void UpdateToolTip()
        {
            if (videoControlModel == null || videoControlModel.VideoControl == null || languageManager == null)
            {
                return;
            }
            // An enabled video offers to exit full screen; otherwise the model supplies the call
            // control bar's inactive video button text.
            videoControlModel.VideoControl.ToolTip = videoControlModel.VideoEnabled
                ? languageManager.GetDisplayText("String_ExitFullScreen")
                : videoControlModel.CCBarInactiveVideoButtonToolTip();
        }
    }
}
