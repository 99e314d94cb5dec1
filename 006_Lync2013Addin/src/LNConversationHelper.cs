/*
 * Starts an instant-message conversation through the Lync automation API and hands the resulting
 * native window back to the owning add-in conversation. CreateNativeConversation stores a
 * participant snapshot and starts the conversation asynchronously. The automation callback is
 * reposted to the WPF dispatcher, where HandleConversationCreatedCallback finishes the operation,
 * restores the snapshot on the calling leg, notifies the conversation and then either minimizes it
 * or brings it to the top. A failure on either side calls CreateConversationWindowFailCleanup,
 * with false from the start path and true from the callback. The remaining methods attach or
 * detach the instant-message received handler and recompute the conversation's HasIMSession flag.
 */
using Galdevia.UCA.Logger;
using Framework;
using LyncAddin;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;
using Microsoft.Lync.Model.Extensibility;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;

namespace Lync2013Addin
{

    /// <summary>
    /// Class to help ConversationServices utility class. This class serves 
    /// to maintain dependency between ConversationServices class and
    /// LNConversation class. 
    /// </summary>
    public class LNConversationHelper : ILConversationHelper
    {
        const string LOGTAG = "LNConversationHelper: ";
        private LyncBootstrapper myBootstrapper;
        private LyncAddinConversation myLyncConversation;
        /// <summary>
        /// Set by CreateNativeConversation and read only in the creation callback, so each new
        /// start overwrites the snapshot that a pending callback will use.
        /// </summary>
        private ContactDictionary tempParticipantList = null;
        private PopupManager myPopupManager = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="bootstrapper">bootstrapper of the add-in</param>
        /// <param name="lyncConversation">conversation to which this object is associated.</param>
        public LNConversationHelper(LyncBootstrapper bootstrapper, LyncAddinConversation lyncConversation)
        {
            this.myBootstrapper = bootstrapper;
            this.myLyncConversation = lyncConversation;
        }

        /// <summary>
        /// Returns before the window exists; the window arrives later through
        /// ConversationWindowCreatedCallback. ptcpts are the participant URIs, and contextData
        /// becomes the first instant message. A null contextData throws at StartsWith, and the
        /// general handler below deals with it.
        /// </summary>
        public void CreateNativeConversation(string[] ptcpts, string contextData)
        {
            try
            {
                // The cast throws InvalidCastException if Participants is not a
                // Dictionary<AddinURI, IContact>; that exception is handled by the catch block
                // below like any other start failure.
                tempParticipantList = new ContactDictionary(
                    (Dictionary<AddinURI, IContact>)((AddinConversation)this.myLyncConversation).Participants);
                Microsoft.Lync.Model.Extensibility.Automation autom = Microsoft.Lync.Model.LyncClient.GetAutomation();

                // Only a leading prefix is removed, for example
                // "AutomationModalities=InstantMessageHello" becomes "Hello"; text without the
                // prefix is passed through unchanged.
                if (contextData.StartsWith("AutomationModalities=InstantMessage"))
                    contextData = contextData.Substring("AutomationModalities=InstantMessage".Length);

                Dictionary<AutomationModalitySettings, object> initialContext = new Dictionary<AutomationModalitySettings, object>();
                // The remaining context text is supplied as the conversation's first instant
                // message.
                initialContext.Add(AutomationModalitySettings.FirstInstantMessage, contextData);
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "LyncClient.GetAutomation().BeginStartConversation" + " starting.");
                // No async state is passed; the callback relies on this object's fields instead,
                // including tempParticipantList.
                IAsyncResult temp = LyncClient.GetAutomation().BeginStartConversation(
                    AutomationModalities.InstantMessage,
                    ptcpts,
                    initialContext,   
                    new AsyncCallback(ConversationWindowCreatedCallback),
                    null
                    );
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "LyncClient.GetAutomation().BeginStartConversation completed?  " + temp.IsCompleted);

            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown so the catch-all below does not swallow it.
                throw;
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, LOGTAG + "Could not create native conversation window: ");
                if (this.myLyncConversation != null)
                {
                    // The false argument marks a failure while starting the conversation; the
                    // callback path passes true instead.
                    this.myLyncConversation.CreateConversationWindowFailCleanup(false);
                }

            
                // The error popup is shown only when the bootstrapper, language manager and popup
                // manager all exist; the cleanup above runs regardless.
                if ((myBootstrapper != null) && (myBootstrapper.LanguageManager != null) && (myBootstrapper.PopupManager != null))
                {
                    Action showWarningPopup = () => { myBootstrapper.PopupManager.ShowErrorMsg(Application.Current.MainWindow, myBootstrapper.LanguageManager.GetDisplayText("String_MakeCallFailed")); };
                    // Posted at Send priority to the application dispatcher, so the popup is
                    // created on the UI thread whichever thread failed.
                    Application.Current.Dispatcher.BeginInvoke(showWarningPopup, DispatcherPriority.Send);
                }
            }
        }

        /// <summary>
        /// The automation callback can arrive off the UI thread, so all window handling is reposted
        /// to the application dispatcher with the IAsyncResult captured.
        /// </summary>
        private void ConversationWindowCreatedCallback(IAsyncResult ar)
        {
            Application.Current.Dispatcher.BeginInvoke((Action)(() => { this.HandleConversationCreatedCallback(ar); }), DispatcherPriority.Send);
        }

        private void HandleConversationCreatedCallback(IAsyncResult ar)
        {
            try
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "ConversationWindowCreatedCallBack: " + 
                    "Automation Callback called. Operation completed?  " +
                    ar.IsCompleted);

                // EndStartConversation either returns the window or throws OperationException,
                // which is the only exception this method catches; any other exception escapes the
                // dispatcher callback.
                ConversationWindow nativeConvWindow = Microsoft.Lync.Model.LyncClient.GetAutomation().EndStartConversation(ar);
                if (((AddinConversation)this.myLyncConversation).Called == null)
                {
                    //if we are on the calling leg, participants should be populated in LNConversation class
                   ((AddinConversation)this.myLyncConversation).Participants = this.tempParticipantList;
                }
                // The wrapped window is handed to the conversation only after participants are
                // set, so the conversation sees the final participant list.
                this.myLyncConversation.NativeConversationCreated(new LNConversationWindow(nativeConvWindow));

                // MinimizeBossConversation is a one-shot flag: it is cleared after use, so later
                // windows are brought to the top instead.
                if (myLyncConversation.MinimizeBossConversation)
                {
                    myLyncConversation.MinimizeConversation();
                    // Focus is restored after minimizing, so the newly created window does not
                    // keep focus.
                    myLyncConversation.RestoreFocus();
                    myLyncConversation.MinimizeBossConversation = false;
                }
                else
                {
                    myLyncConversation.BringConversationToTop();
                }
            }
            //This exception handling is necessary because this callback is being called before 
            //exception that is happening in creation of conversation is captured. Only one
            //exception that can occur from the EndStartConversation is OperationException which
            //we are capturing here.
            catch (OperationException ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, LOGTAG + "ConversationWindowCreatedCallback: Could not create native conversation window oe: ");
                if (this.myLyncConversation != null)
                {
                    this.myLyncConversation.CreateConversationWindowFailCleanup(true);
                }
            }
        }


        /// <summary>
        /// Requires NativeConversation to be set and to wrap a Lync Conversation, because there is
        /// no null check here. If there is no instant-message modality, nothing is attached. Each
        /// call adds another handler, so calls must pair with UnsubscribeForInstantMessageEvents.
        /// </summary>
        public void SubscribeForInstantMessageEvents()
        {
            Microsoft.Lync.Model.Conversation.Conversation convObject =
                (this.myLyncConversation.NativeConversation.NativeObject as Microsoft.Lync.Model.Conversation.Conversation);
            Modality imModality;
            if (convObject.Modalities.TryGetValue(ModalityTypes.InstantMessage, out imModality))
            {
                (imModality as InstantMessageModality).InstantMessageReceived += new EventHandler<MessageSentEventArgs>(InstantMessageReceived);
            }

        }

        /// <summary>
        /// Passes only the message text on to the add-in conversation.
        /// </summary>
        private void InstantMessageReceived(object sender, MessageSentEventArgs e)
        {
            this.myLyncConversation.InstantMessageReceived(e.Text);

        }

        /// <summary>
        /// A new delegate instance still removes the earlier one, because delegates compare equal
        /// by target and method. Only OperationException is logged; other failures propagate.
        /// </summary>
        public void UnsubscribeForInstantMessageEvents()
        {
            try
            {
                Microsoft.Lync.Model.Conversation.Conversation convObject =
                    (this.myLyncConversation.NativeConversation.NativeObject as Microsoft.Lync.Model.Conversation.Conversation);
                Modality imModality;
                if (convObject.Modalities.TryGetValue(ModalityTypes.InstantMessage, out imModality))
                {
                    (imModality as InstantMessageModality).InstantMessageReceived -= new EventHandler<MessageSentEventArgs>(InstantMessageReceived);
                }
            }
            catch (OperationException ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, LOGTAG + "Could not unsubscribe for Instant Message events ");
            }
        }

        /// <summary>
        /// HasIMSession is reset first, so the result reflects only the current state. It becomes
        /// true if the IM modality's FirstMessage property or the conversation's IMText is
        /// non-empty; for example, a null FirstMessage with IMText "hi" gives true. A missing
        /// window, conversation, modality collection or IM modality gives false.
        /// </summary>
        public Boolean CheckIMSession()
        {
            this.myLyncConversation.HasIMSession = false;

            Modality imModality;
            if (this.myLyncConversation.NativeConversationWindow != null
            && this.myLyncConversation.NativeConversation != null
            && ((Microsoft.Lync.Model.Conversation.Conversation)this.myLyncConversation.NativeConversation.NativeObject).Modalities != null    // CSFB reports null here
            && ((Microsoft.Lync.Model.Conversation.Conversation)this.myLyncConversation.NativeConversation.NativeObject).Modalities.TryGetValue(ModalityTypes.InstantMessage, out imModality)
            )
            {
                object value;
                // A missing property leaves value null, which IsNullOrEmpty treats as empty.
                imModality.Properties.TryGetValue(ModalityProperty.FirstMessage, out value);
                if (!String.IsNullOrEmpty((string)value))
                {
                    this.myLyncConversation.HasIMSession = true;
                }
                if (!String.IsNullOrEmpty(this.myLyncConversation.IMText))
                {
                    this.myLyncConversation.HasIMSession = true;
                }
            }
            
            return this.myLyncConversation.HasIMSession;
        }
    }
}
