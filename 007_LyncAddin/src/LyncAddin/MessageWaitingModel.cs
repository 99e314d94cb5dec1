/*
 * Keeps a voicemail button's image and tooltip in step with the message waiting state, the
 * voicemail number and the mouse, and calls that number on command. Setup must run on the button's
 * thread before any change event arrives: it captures that thread's dispatcher, subscribes to both
 * managers and draws once. Cleanup unsubscribes and drops the managers, after which Update does
 * nothing and the command cannot run. Each change recomputes ContentImage and ToolTipContent, and
 * each of these raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Threading;
using Galdevia.UCA.Logger;
using Framework;
using Microsoft.Practices.ServiceLocation;

namespace LyncAddin
{
    /// <summary>
    /// View model of the message waiting (voicemail) button: its image follows the waiting messages and the mouse,
    /// its command calls the voicemail number of the configuration.
    /// </summary>
    public class MessageWaitingViewModel : INotifyPropertyChanged
    {
        private const string LOGTAG = "MessageWaitingViewModel: ";

        private IBootstrapper myBootstrapper;
        private IMessageWaitingManager myMessageWaitingManager;
        private IConfigurationDataManager myConfigurationDataManager;
        private Dispatcher myDispatcher;
        /// <summary>
        /// Set by MouseInputChanged; it changes the image only while a voicemail number is
        /// configured.
        /// </summary>
        private MouseEventInput mouseInput = MouseEventInput.Idle;
        /// <summary>
        /// Shows the disabled image until the first Update in Setup.
        /// </summary>
        private MessageWaitingImageType contentImage = MessageWaitingImageType.MessageWaitingDisabled;
        private string toolTipContent;

        public event PropertyChangedEventHandler PropertyChanged;

        public MessageWaitingViewModel(IBootstrapper bootstrapper)
        {
            myBootstrapper = bootstrapper;
            CallVoicemailCommand = new CallVoicemailCommand(this);
        }

        public CallVoicemailCommand CallVoicemailCommand { get; private set; }

        public MessageWaitingImageType ContentImage
        {
            get { return contentImage; }
            private set
            {
                contentImage = value;
                OnPropertyChanged("ContentImage");
            }
        }

        public string ToolTipContent
        {
            get { return toolTipContent; }
            private set
            {
                toolTipContent = value;
                OnPropertyChanged("ToolTipContent");
            }
        }

        /// <summary>
        /// Follows the message waiting manager and the voicemail number, on the thread that sets the binding up
        /// </summary>
        public void Setup()
        {
            // Captured here so that MessageWaitingChanged can marshal back onto this thread; Setup
            // must therefore run on the button's UI thread.
            myDispatcher = Dispatcher.CurrentDispatcher;
            myMessageWaitingManager = myBootstrapper.MessageWaitingManager;
            myConfigurationDataManager = myBootstrapper.ConfigurationDataManager;
            myMessageWaitingManager.MessageWaitingChanged += MessageWaitingChanged;
            // A changed voicemail number takes the same path, since it decides whether the button
            // can call.
            myConfigurationDataManager.VoicemailDNChanged += MessageWaitingChanged;
            Update();
        }

        public void Cleanup()
        {
            if (myMessageWaitingManager != null)
            {
                myMessageWaitingManager.MessageWaitingChanged -= MessageWaitingChanged;
            }
            if (myConfigurationDataManager != null)
            {
                myConfigurationDataManager.VoicemailDNChanged -= MessageWaitingChanged;
            }
            // With the managers null, Update returns early and CanCallVoicemail returns false.
            myMessageWaitingManager = null;
            myConfigurationDataManager = null;
        }

        public void MouseInputChanged(MouseEventInput input)
        {
            mouseInput = input;
            Update();
        }

        public bool CanCallVoicemail()
        {
            // False before Setup and after Cleanup, because the configuration manager is null
            // then.
            return myConfigurationDataManager != null && !AddinURI.IsNullOrEmpty(myConfigurationDataManager.VoicemailDN);
        }

        /// <summary>
        /// Calls the voicemail number
        /// </summary>
        public void CallVoicemail()
        {
            if (!CanCallVoicemail())
            {
                return;
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "CallVoicemail " + myConfigurationDataManager.VoicemailDN);
            // Calls the number's Uri.
            myBootstrapper.ConversationManager.MakeCallWithContext(myConfigurationDataManager.VoicemailDN.Uri, false, true);
        }

        private void MessageWaitingChanged(object sender, EventArgs e)
        {
            // the provider reports on its event thread; the button's command is asked again on the button's thread
            if (!myDispatcher.CheckAccess())
            {
                // Runs this handler again on the dispatcher's thread with the same arguments.
                myDispatcher.BeginInvoke((Action)(() => MessageWaitingChanged(sender, e)));
                return;
            }
            Update();
            // Makes the command ask CanCallVoicemail again, since the voicemail number may have
            // changed.
            CallVoicemailCommand.InvokeCanExecuteChangedHandlers();
        }

        private void Update()
        {
            if (myMessageWaitingManager == null)
            {
                return;
            }
            bool waiting = myMessageWaitingManager.MessageWaiting;
            // Without a voicemail number the mouse is ignored: the idle image shows when messages
            // wait, the disabled one otherwise. For example, waiting with the mouse over gives
            // MessageWaitingMouseOver only when a number exists.
            if (!CanCallVoicemail())
            {
                ContentImage = waiting ? MessageWaitingImageType.MessageWaitingIdle : MessageWaitingImageType.MessageWaitingDisabled;
            }
            else if (mouseInput == MouseEventInput.MouseOver)
            {
                ContentImage = waiting ? MessageWaitingImageType.MessageWaitingMouseOver : MessageWaitingImageType.NoMessageWaitingMouseOver;
            }
            else if (mouseInput == MouseEventInput.MousePressed)
            {
                ContentImage = waiting ? MessageWaitingImageType.MessageWaitingMouseDown : MessageWaitingImageType.NoMessageWaitingMouseDown;
            }
            else
            {
                ContentImage = waiting ? MessageWaitingImageType.MessageWaitingIdle : MessageWaitingImageType.NoMessageWaitingIdle;
            }
            // The tooltip depends only on whether messages are waiting.
            ToolTipContent = myBootstrapper.LanguageManager.GetDisplayText(waiting ? "String_MessageWaiting" : "String_NoMessageWaiting");
        }

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
