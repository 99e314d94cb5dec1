/*
 * An incoming-call toast window that binds its XAML to its own properties (DataContext is itself),
 * and each setter raises PropertyChanged through Set. The constructor fills texts from the
 * language manager and images from the image store. It shows the bridge text when there is more
 * than one participant, and shows the redirect button only when redirect is enabled and a
 * voicemail number is configured. It then lets the incoming toast handler adjust the toast for the
 * first participant, and on Loaded it adds presence. The button handlers pass the conversation to
 * the conversation manager. After ResetFields they do nothing, because each one first checks the
 * conversation for null.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Galdevia.UCA.Logger;
using Framework;
using Microsoft.Practices.ServiceLocation;

namespace LyncAddin
{
    /// <summary>
    /// The toast of an incoming call: who calls, and the buttons to accept, decline, redirect (to voicemail) or reply with an IM.
    /// Its texts and look are set by the incoming toast handler of the Lync version (InitializeToast, AddPresence).
    /// </summary>
    public partial class LyncIncomingToast : Window, INotifyPropertyChanged
    {
        private const string LOGTAG = "LyncIncomingToast: ";

        /// <summary>
        /// Set to null by ResetFields, and each click handler and the Loaded handler check it, so a
        /// click after the reset is ignored.
        /// </summary>
        private ILyncAddinConversation myConversation;
        private IConversationManager myConversationManager;
        private IClientManager myClientManager;
        private IConfigurationDataManager myConfigurationDataManager;
        private PreferredDeviceManager myPreferredDeviceManager;
        private ILanguageManager myLanguageManager;
        private IImageStore myImageStore;
        /// <summary>
        /// May be null, in which case InitializeToast and AddPresence are both skipped.
        /// </summary>
        private IIncomingToastHandler myIncomingToastHandler;

        private string callingID;
        private string isCallingText;
        private string incomingText;
        private string acceptButtonText;
        private string declineButtonText;
        private string redirectButtonText;
        private string optionsButtonText;
        private string replyWithIMText;
        private string callOnBridgeText;
        private ImageSource galdeviaImage;
        private ImageSource acceptButtonImage;
        /// <summary>
        /// AcceptButton_Click checks this as well as the conversation, so a false value makes the
        /// accept button do nothing even while it is visible.
        /// </summary>
        private bool acceptFunctionEnabled = true;
        /// <summary>
        /// The accept text, redirect button and bridge text start hidden, while the accept button
        /// starts visible.
        /// </summary>
        private Visibility acceptTextVisibility = Visibility.Collapsed;
        private Visibility acceptButtonVisibility = Visibility.Visible;
        private Visibility redirectButtonVisibility = Visibility.Collapsed;
        private Visibility callOnBridgeVisibility = Visibility.Collapsed;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creates the toast of an incoming call
        /// </summary>
        public LyncIncomingToast(string contactName, ILyncAddinConversation conversation, IConversationManager conversationManager, IClientManager clientManager,
            IConfigurationDataManager configurationDataManager, PreferredDeviceManager preferredDeviceManager, ILanguageManager languageManager,
            IImageStore imageStore, IIncomingToastHandler incomingToastHandler)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Create toast for " + contactName);

            myConversation = conversation;
            myConversationManager = conversationManager;
            myClientManager = clientManager;
            myConfigurationDataManager = configurationDataManager;
            myPreferredDeviceManager = preferredDeviceManager;
            myLanguageManager = languageManager;
            myImageStore = imageStore;
            myIncomingToastHandler = incomingToastHandler;

            // InitializeComponent must run before the properties are set below so that the
            // bindings exist. The decline button is a resource, so its Click is wired here in code
            // and unwired in ResetFields.
            InitializeComponent();
            DataContext = this;
            ((Button)FindResource("DeclineButton")).Click += DeclineButton_Click;

            // A key with no text comes back unchanged, so a missing resource shows the key on the
            // toast instead of a blank.
            IncomingText = myLanguageManager.GetDisplayText("String_IncomingText");
            AcceptButtonText = myLanguageManager.GetDisplayText("String_AcceptLabel");
            DeclineButtonText = myLanguageManager.GetDisplayText("String_IgnoreCall");
            RedirectButtonText = myLanguageManager.GetDisplayText("String_RedirectLabel");
            ReplyWithIMText = myLanguageManager.GetDisplayText("String_ReplyWithIM");
            OptionsButtonText = myLanguageManager.GetDisplayText("String_Options");
            GaldeviaImage = myImageStore.GaldeviaLogImage;
            AcceptButtonImage = myImageStore.ToastPhoneImage;
            // A null name is shown as an empty string.
            CallingID = contactName ?? string.Empty;
            // Two or more participants, for example a call that arrives through a bridge with two
            // callers, switch on the bridge text.
            if (conversation.Participants.Count > 1)
            {
                CallOnBridgeText = myLanguageManager.GetDisplayText("String_CallToMultipleUser");
                CallOnBridgeVisibility = Visibility.Visible;
            }
            string enableRedirect = myConfigurationDataManager.EnableRedirect;
            // Accepts "1", or "true" in any letter case, so "True" shows the button but "yes" does
            // not. The configured voicemail number must also be non-empty.
            if (("1".Equals(enableRedirect) || "true".Equals(enableRedirect, StringComparison.OrdinalIgnoreCase)) && !AddinURI.IsNullOrEmpty(myConfigurationDataManager.VoicemailDN))
            {
                RedirectButtonVisibility = Visibility.Visible;
            }

            // The first value in the participants dictionary's enumeration order; it is null when
            // there are no participants, and the handler is then not called.
            IContact contact = conversation.Participants.Values.FirstOrDefault();
            if (myIncomingToastHandler != null && contact != null)
            {
                // Runs after the defaults above are set, so the handler can override any of the
                // texts, images or visibilities.
                myIncomingToastHandler.InitializeToast(contactName, contact, this);
            }
            // Presence is added only once the window has loaded.
            Loaded += LyncIncomingToast_Loaded;
        }

        #region Properties

        public string CallingID { get { return callingID; } set { Set(ref callingID, value); } }

        public string IsCallingText { get { return isCallingText; } set { Set(ref isCallingText, value); } }

        public string IncomingText { get { return incomingText; } set { Set(ref incomingText, value); } }

        public string AcceptButtonText { get { return acceptButtonText; } set { Set(ref acceptButtonText, value); } }

        public string DeclineButtonText { get { return declineButtonText; } set { Set(ref declineButtonText, value); } }

        public string RedirectButtonText { get { return redirectButtonText; } set { Set(ref redirectButtonText, value); } }

        public string OptionsButtonText { get { return optionsButtonText; } set { Set(ref optionsButtonText, value); } }

        public string ReplyWithIMText { get { return replyWithIMText; } set { Set(ref replyWithIMText, value); } }

        public string CallOnBridgeText { get { return callOnBridgeText; } set { Set(ref callOnBridgeText, value); } }

        public ImageSource GaldeviaImage { get { return galdeviaImage; } set { Set(ref galdeviaImage, value); } }

        public ImageSource AcceptButtonImage { get { return acceptButtonImage; } set { Set(ref acceptButtonImage, value); } }

        public bool AcceptFunctionEnabled { get { return acceptFunctionEnabled; } set { Set(ref acceptFunctionEnabled, value); } }

        public Visibility AcceptTextVisibility { get { return acceptTextVisibility; } set { Set(ref acceptTextVisibility, value); } }

        public Visibility AcceptButtonVisibility { get { return acceptButtonVisibility; } set { Set(ref acceptButtonVisibility, value); } }

        public Visibility RedirectButtonVisibility { get { return redirectButtonVisibility; } set { Set(ref redirectButtonVisibility, value); } }

        /// <summary>
        /// Shown when the call comes from a conference bridge (more than one caller)
        /// </summary>
        public Visibility CallOnBridgeVisibility { get { return callOnBridgeVisibility; } set { Set(ref callOnBridgeVisibility, value); } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Whether the call cannot be answered from here (the provider offers no answer for it)
        /// </summary>
        public bool disableAnswer()
        {
            // True when the toast is already reset or the conversation offers no "answer"
            // connection URI.
            return myConversation == null || !myConversation.HasConnectionURI("answer");
        }

        /// <summary>
        /// Shows who is called (outgoing number or new name)
        /// </summary>
        public void UpdateCallingName(string contactName)
        {
            // Unlike the constructor, a null name is passed through as it is.
            CallingID = contactName;
        }

        /// <summary>
        /// Lets go of the call before the toast closes
        /// </summary>
        public void ResetFields()
        {
            ((Button)FindResource("DeclineButton")).Click -= DeclineButton_Click;
            // After these two lines, every handler and the Loaded presence step see null and do
            // nothing.
            myConversation = null;
            myIncomingToastHandler = null;
        }

        #endregion

        #region Events

        private void LyncIncomingToast_Loaded(object sender, RoutedEventArgs e)
        {
            // Presence needs at least one participant.
            if (myIncomingToastHandler != null && myConversation != null && myConversation.Participants.Count > 0)
            {
                try
                {
                    // A failure here is logged, and the toast still shows without presence.
                    myIncomingToastHandler.AddPresence(myConversation, this);
                }
                catch (Exception ex)
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, LOGTAG + "AddPresence: ");
                }
            }
        }

        private void AcceptButton_Click(object sender, RoutedEventArgs e)
        {
            if (myConversation != null && AcceptFunctionEnabled)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Accept");
                myConversationManager.AnswerCall(myConversation);
            }
        }

        private void DeclineButton_Click(object sender, RoutedEventArgs e)
        {
            if (myConversation != null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Decline");
                // The call is declined through the conversation manager, with 0 as the second
                // argument.
                myConversationManager.IgnoreCall(myConversation, 0);
            }
        }

        private void RedirectButton_Click(object sender, RoutedEventArgs e)
        {
            if (myConversation != null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Redirect to " + myConfigurationDataManager.VoicemailDN);
                // Redirects to the configured voicemail number, which the constructor required to
                // be non-empty before showing this button.
                myConversationManager.RedirectCall(myConversation, myConfigurationDataManager.VoicemailDN);
            }
        }

        private void ReplyWithIMButton_Click(object sender, RoutedEventArgs e)
        {
            if (myConversation != null)
            {
                // Only brings the IM window forward and leaves the incoming call itself alone.
                myConversation.BringIMConversationWindowToFront();
            }
        }

        #endregion

        /// <summary>
        /// The property name comes from CallerMemberName, so a setter such as CallingID raises
        /// "CallingID". The event fires on every set, even when the value is the same as before.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            // Without a subscriber, such as before the bindings attach, the change is stored
            // silently.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
